/*
 * Message-only tutorial step that follows the first-hire step. It closes all windows before
 * activating, counts as done once its message has been shown, completes when that message is
 * closed and then activates the buy-material step.
 */
using Assets.Scripts.UI._2D;
using UnityEngine;

[System.Serializable]
public class PlayersTargetEduState_EngineerInfo : PlayersTargetEduState {

	protected bool messageIsShown = false;

	public PlayersTargetEduState_EngineerInfo( string _itemId ) : base( _itemId ) {
		type = TargetType.EduEngineerInfo;
	}

	public override bool ValidateActivate() {
		return TargetIsDone( TargetType.EduFirstEmpl );
	}

	public override bool ValidateDone() {
		return messageIsShown;
	}

	public override void ShowMessage( MessageType _messageType ) {

		base.ShowMessage( _messageType );
		// The flag is set after the base call, and it is all that ValidateDone checks.
		messageIsShown = true;
	}

	public override void Activate( bool _activateOtherIfEmpty = true ) {
		
		UIManager.CloseAllWindows();
		
		base.Activate( _activateOtherIfEmpty );
	}

	public override void SetDone( bool _showMessage = true, bool _activateIfEmpty = true ) {
		base.SetDone( _showMessage, _activateIfEmpty );
		
		ActivateTarget( TargetType.EduBuyMaterial );
	}

	public override void CloseMessageAction() {
		base.CloseMessageAction();
		
		SetDone();
	}

	public override string ActivateTxt() {
		return "Обратите внимание, что один инженер может обслуживать до 3-х станков, находящихся в одном цехе.";
	}
}
