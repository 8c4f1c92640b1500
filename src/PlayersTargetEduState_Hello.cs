/*
 * Opening tutorial step. It can always be activated, counts as done once its greeting has been
 * shown, completes when the player closes that message and then activates the first-machine step.
 */
using Assets.Scripts.UI._2D;
using UnityEngine;

[System.Serializable]
public class PlayersTargetEduState_Hello : PlayersTargetEduState {

	protected bool messageIsShown = false;

	public PlayersTargetEduState_Hello( string _itemId ) : base( _itemId ) {
		type = TargetType.EduHello;
	}

	public override bool ValidateActivate() {
		return true;
	}

	public override bool ValidateDone() {
		return messageIsShown;
	}

	public override void ShowMessage( MessageType _messageType ) {

		base.ShowMessage( _messageType );
		// The flag is set after the base call and is all that ValidateDone checks; SetDone in
		// CloseMessageAction then moves the chain on.
		messageIsShown = true;
	}

	public override string ActivateTxt() {
		return "Приветствуем вас на вашем заводе. \r\nЯ главный инженер, я буду помогать вам управлять этим заводом. Предыдущее руководство довело его до банкротства. Все оборудование забрали судебные приставы, в счет погашения долгов. Но у нас еще осталось немного денег на счетах. Этого должно хватить для того чтобы купить несколько станков и нанять рабочих для выполнения первых заказов.";
	}

	public override void SetDone( bool _showMessage = true, bool _activateIfEmpty = true )
	{
		base.SetDone( _showMessage, _activateIfEmpty );
		
		ActivateTarget( TargetType.EduFirstMachine );
	}
	
	public override void CloseMessageAction() {
		base.CloseMessageAction();
		
		SetDone();
	}
}
