/*
 * Shows a players-target message. InitView keeps the passed SceneObjectState as a
 * PlayersTargetState and shows the text returned for messageNum, read as a MessageType. Closing
 * forwards to CloseMessageAction on that same state.
 */
using UnityEngine;
using UnityEngine.UI;

public class MEMessagePlayersTargetController : MEMessageContentController
{
	//Компоненты 
	public Text messageText;

	protected PlayersTargetState playersTargetState;

	public PlayersTargetState PlayersTargetState {
		get {
			return this.playersTargetState;
		}
	}

	public override void InitView(
		ItemDescription _itemDescription
		,bool _visibleBuyButtons = true
		,SceneObjectState _sceneObjectState = null)
	{
		base.InitView(_itemDescription, _visibleBuyButtons, _sceneObjectState);

		this.playersTargetState = (PlayersTargetState)_sceneObjectState;

		// messageNum is set by the parent window just before InitView, so it holds the message
		// type that was requested.
		messageText.text = this.playersTargetState.GetMessageByType((PlayersTargetState.MessageType)messageNum, true);
	}

	public override void CloseWindowAction()
	{
		base.CloseWindowAction();
		this.playersTargetState.CloseMessageAction();
	}
}
