/*
 * Tutorial step for hiring the first staff, available after the first-machine step. It counts as
 * done once HRManager reports at least one worker and one engineer, and RecruitMan re-checks this
 * after each hire. While the step is active, InitView points at the labour exchange button and
 * blinks whichever starter rows are still needed. In other statuses it removes those hints, and on
 * completion the engineer-info step is activated.
 */
using Assets.Scripts.UI._2D;
using UnityEngine;

[System.Serializable]
public class PlayersTargetEduState_FirstEmpl : PlayersTargetEduState {

	public PlayersTargetEduState_FirstEmpl( string _itemId ) : base( _itemId ) {
		type = TargetType.EduFirstEmpl;
	}

	public override bool ValidateActivate() {
		return TargetIsDone( TargetType.EduFirstMachine );
	}

	public bool HasWorker() {
		return HRManager.HasEmpl( ManState.ManType.Worker );
	}

	public bool HasEngineer() {
		return HRManager.HasEmpl( ManState.ManType.Engineer );
	}
	
	public override bool ValidateDone() {
		return HasWorker() && HasEngineer();
	}
	
	public override void SetDone( bool _showMessage = true, bool _activateIfEmpty = true ) {
		base.SetDone( _showMessage, _activateIfEmpty );
		
		// Runs after base.SetDone so the hints follow the status it leaves, before the next step
		// takes over.
		InitView();
		
		ActivateTarget( TargetType.EduEngineerInfo );
	}

	public override void CloseMessageAction() {
		base.CloseMessageAction();
		InitView();
	}

	public override string ActivateTxt() {
		return "Отлично! Станок у нас есть. Но все квалифицированные кадры уволились. Придется искать новых сотрудников. Их можно найти в разделе биржи труда. Давайте пройдем туда и наймем одного рабочего и одного инженера. Этого хватит чтобы выполнить первый заказ.";
	}

	public override void InitView() {

		base.InitView();
	
		switch ( status ) {
			case TargetStatus.Active: {
	
				// стрелка у кнопки Биржа труда
				UIArrowController shopButtonArrowUIController = Singleton.Instance.uiManager.emplShopButton.GetComponentInChildren<UIArrowController>();
				// Reuses an existing arrow under the button so repeated calls don't add another
				// one.
				if ( ! shopButtonArrowUIController ) {
					shopButtonArrowUIController = UIArrowController.CreateArrow( Singleton.Instance.uiManager.emplShopButton, Singleton.Instance.uiManager.prefabArrowRightUI );
				}
				shopButtonArrowUIController.gameObject.SetActive( true );

				// подсвечиваем закладку у биржи труда, инженеры
				if ( ( HasWorker() ) && ( ! HasEngineer() ) ) {
					foreach ( TabButtonIniter tabButtonIniter in Object.FindObjectsOfType<TabButtonIniter>() ) {
						if ( tabButtonIniter.IsEngineerShopTab() ) {
							tabButtonIniter.ActivateArrow(true);
							break;
						}
					}
				}

				// подсвечиваем строчку инженер
				foreach ( WindowTileIniterRecruitMan windowTileIniterRecruitMan in Resources.FindObjectsOfTypeAll<WindowTileIniterRecruitMan>() ) {
					// Each row's blink follows its own need. For example, one worker and no
					// engineer leaves only the engineer row blinking.
					if ( windowTileIniterRecruitMan.IsWorker0() ) {
						ColorBlink.Activate4Object( windowTileIniterRecruitMan.gameObject, ! HasWorker() );
					}
					if ( windowTileIniterRecruitMan.IsEngineer0() ) {
						ColorBlink.Activate4Object( windowTileIniterRecruitMan.gameObject, ! HasEngineer() );
					}
				}
				
				break;
			}
	
			default:
				
				// выключаем стрелку у кнопки Биржа труда
				foreach ( UIArrowController uIArrowController in Resources.FindObjectsOfTypeAll<UIArrowController>() ) {
					if ( uIArrowController.transform.parent == Singleton.Instance.uiManager.emplShopButton.transform ) {
						Singleton.Instance.gameManager.DestroyGOUI( uIArrowController.gameObject );
					}
				}
				
				// убираем подсветку у строчки инженер в списке
				foreach ( WindowTileIniterRecruitMan windowTileIniterRecruitMan in Resources.FindObjectsOfTypeAll<WindowTileIniterRecruitMan>() ) {
					// Clears the blink on every row for which NeedAlarm4Edu returns true, whatever
					// the current staff.
					if ( windowTileIniterRecruitMan.NeedAlarm4Edu() ) {
						ColorBlink.Activate4Object( windowTileIniterRecruitMan.gameObject, false );
					}
				}
				
				// убираем подсветку у закладки Инженеры
				foreach ( TabButtonIniter tabButtonIniter in Resources.FindObjectsOfTypeAll<TabButtonIniter>() ) {
					if ( tabButtonIniter.IsEngineerShopTab() ) {
						tabButtonIniter.ActivateArrow( false );
					}
				}
				
				break;
		}
	}

	public void RecruitMan( ManDescription _manDescription ) {

		// If the hire completes the step, SetDone also redraws. The InitView below still runs, so
		// the blinks are refreshed after a partial hire too.
		if ( ValidateDone() ) {
			SetDone();
		}

		InitView();
	}
}
