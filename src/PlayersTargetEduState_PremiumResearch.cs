/*
 * Hint that introduces premium payments for staff, offered after at least three orders are done.
 * It is registered as an ordinary target rather than a tutorial one and cannot be activated early.
 * It counts as done only once premiumResearchIsOpend is set. While active, InitView points at the
 * research button and the premium research tab; in other statuses it removes both.
 */
using Assets.Scripts.UI._2D;
using UnityEngine;

[System.Serializable]
public class PlayersTargetEduState_PremiumResearch : PlayersTargetEduState {

	/// <summary>
	/// Public, so other code can set it. SetDone also sets it, so a completed step stays done.
	/// </summary>
	public bool premiumResearchIsOpend = false;

	public PlayersTargetEduState_PremiumResearch( string _itemId ) : base( _itemId ) {
		type = TargetType.EduPremiumResearch;
		// Replaces the Education kind set by the base constructor, so DoneEducation skips this
		// target.
		kind = TargetKind.Target;
	}

	public override bool CanBeActivatedEarly() {
		return false;
	}

	public override bool ValidateActivate() {
		// Needs three or more completed orders; for example, a counter of 3 passes and 2 does not.
		return ( Singleton.Instance.gameDataManager.doneOrderCounter >= 3 );
	}

	public override bool ValidateDone() {
		return premiumResearchIsOpend;
	}

	public override string ActivateTxt() {
		return "Я пообщался с нашими сотрудниками и у меня для вас отличная новость! Вы можете выполнять заказы гораздо быстрее, мотивируя сотрудников дополнительным вознаграждением. Например, выплатив премию инженерам, вы ускорите производство на 20% сроком на 5 дней.";
	}

	public override void SetDone( bool _showMessage = true, bool _activateIfEmpty = true )
	{
		base.SetDone( _showMessage, _activateIfEmpty );
		
		// The flag is set after base.SetDone, and then the hints are redrawn.
		premiumResearchIsOpend = true;
		
		InitView();
	}
	
	public override void CloseMessageAction() {
		base.CloseMessageAction();
		InitView();
	}

	public override string TitleTxt() {
		// Returns the base class constant INFO_TXT_TITLE as the title.
		return INFO_TXT_TITLE;
	}
	
	public override void InitView() {
	
		base.InitView();
	
		switch ( status ) {
			case TargetStatus.Active: {
	
				// стрелка у кнопки Исследования
				UIArrowController researchButtonArrowUIController = Singleton.Instance.uiManager.researchButton.GetComponentInChildren<UIArrowController>();
				// Creates the research-button arrow only when none is under it yet.
				if ( ! researchButtonArrowUIController ) {
					researchButtonArrowUIController = UIArrowController.CreateArrow( Singleton.Instance.uiManager.researchButton, Singleton.Instance.uiManager.prefabArrowRightUI );
				}
				researchButtonArrowUIController.gameObject.SetActive( true );

				// подсвечиваем закладку у исследований
				foreach ( TabButtonIniter tabButtonIniter in Resources.FindObjectsOfTypeAll<TabButtonIniter>() ) {
					// FindObjectsOfTypeAll includes inactive tabs; the first premium research tab
					// found gets the arrow.
					if ( tabButtonIniter.IsPremiumResearchTab() ) {
						tabButtonIniter.ActivateArrow(true);
						break;
					}
				}
				
				break;
			}
	
			default:
				
				// выключаем стрелку у кнопки Исследования
				foreach ( UIArrowController uIArrowController in Resources.FindObjectsOfTypeAll<UIArrowController>() ) {
					if ( uIArrowController.transform.parent == Singleton.Instance.uiManager.researchButton.transform ) {
						Singleton.Instance.gameManager.DestroyGOUI( uIArrowController.gameObject );
					}
				}
				
				// убираем подсветку у закладки премиум исследования
				foreach ( TabButtonIniter tabButtonIniter in Resources.FindObjectsOfTypeAll<TabButtonIniter>() ) {
					if ( tabButtonIniter.IsPremiumResearchTab() ) {
						tabButtonIniter.ActivateArrow( false );
					}
				}
				
				break;
		}
	}
}
