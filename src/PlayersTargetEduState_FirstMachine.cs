/*
 * Tutorial step for buying the first machine, available after the greeting step. It is done once
 * the workshop holds a machine of type CT16k20, and on completion it redraws and activates the
 * first-hire step. While active it only points an arrow at the shop button; in other statuses it
 * removes that arrow and stops the blink on CT16k20 rows.
 */
using Assets.Scripts.UI._2D;
using UnityEngine;

[System.Serializable]
public class PlayersTargetEduState_FirstMachine : PlayersTargetEduState {

	public PlayersTargetEduState_FirstMachine( string _itemId ) : base( _itemId ) {
		type = TargetType.EduFirstMachine;
	}

	public override bool ValidateActivate() {
		return TargetIsDone( TargetType.EduHello );
	}

	public override bool ValidateDone() {
		// Any CT16k20 already inside the workshop counts, so a machine that is present satisfies
		// the step at once.
		return Singleton.Instance.workshopState.machinesInsideList.Exists( x => x.typeOfMachine == MachineDescription.TypeOfMachine.CT16k20 );
	}

	public override void SetDone( bool _showMessage = true, bool _activateIfEmpty = true ) {
		base.SetDone( _showMessage, _activateIfEmpty );
		
		// Runs after base.SetDone, so the arrow removal sees the status that call leaves.
		InitView();
		
		ActivateTarget( TargetType.EduFirstEmpl );
	}

	public override void CloseMessageAction() {
		base.CloseMessageAction();
		InitView();
	}

	public override string ActivateTxt() {
		return "У нас еще остались связи с нашими клиентами и сейчас есть один заказ, который мы можем взять в производство. Для этого нам будет достаточно одного токарного станка СТ 16к20. Его можно купить в магазине, в разделе оборудования. Давайте сделаем это.";
	}

	public override void InitView() {

		base.InitView();
	
		switch ( status ) {
			case TargetStatus.Active: {
	
				// стрелка у кнопки Магазин
				UIArrowController shopButtonArrowUIController = Singleton.Instance.uiManager.shopButton.GetComponentInChildren<UIArrowController>();
				// Creates the arrow only when none is under the shop button yet.
				if ( ! shopButtonArrowUIController ) {
					shopButtonArrowUIController = UIArrowController.CreateArrow( Singleton.Instance.uiManager.shopButton, Singleton.Instance.uiManager.prefabArrowRightUI );
				}
				shopButtonArrowUIController.gameObject.SetActive( true );
				
				break;
			}
	
			default:
				
				// выключаем стрелку у кнопки Магазин
				foreach ( UIArrowController uIArrowController in Resources.FindObjectsOfTypeAll<UIArrowController>() ) {
					// Only arrows directly parented to the shop button are removed.
					if ( uIArrowController.transform.parent == Singleton.Instance.uiManager.shopButton.transform ) {
						Singleton.Instance.gameManager.DestroyGOUI( uIArrowController.gameObject );
					}
				}
				
				// убираем подсветку у строчки СТ 16к20 в списке
				foreach ( WindowTileIniterBuyItem windowTileIniterBuyItem in Resources.FindObjectsOfTypeAll<WindowTileIniterBuyItem>() ) {
					// Rows without an item description are skipped before IsMachine16k20 is called
					// on them.
					if ( ( windowTileIniterBuyItem.itemDescription != null ) && ( windowTileIniterBuyItem.IsMachine16k20() ) ) {
						ColorBlink.Activate4Object( windowTileIniterBuyItem.gameObject, false );
					}
				}
				
				break;
		}
	}
}
