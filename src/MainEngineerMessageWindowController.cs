/*
 * One window hosts several content panels, one per kind of message. Each public ShowMessage
 * overload picks its panel and calls the protected ShowMessage. That method clears the order and
 * material context, sets up the panel's MEMessageContentController, sets the header, bottom button
 * text and canvas order, records the panel as current and shows it. Order-done and players-target
 * messages are queued in gameDataManager while the window is open. ShowMessageFromQueue shows at
 * most one queued message once it is closed, order-done first. CloseWindow hides the current
 * panel, calls its CloseWindowAction and clears the context.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;
using System.Resources;


public class MainEngineerMessageWindowController : WindowController {

	/// <summary>
	/// These three scales are applied only on small screens, through SetScale.
	/// </summary>
	public const float CLOSE_BUTTON_SCALE = 0.75f;
	public const float CLOSE_BUTTON_BOTTOM_SCALE = 0.8f;
	public const float SMALL_SCREEN_SCALE = 1.3f;
	/// <summary>
	/// Order-done and players-target messages use CANVAS_SORTING_OVER_ALL, so they sort above
	/// canvases with order 9 or lower.
	/// </summary>
	public const int CANVAS_SORTING = 9;
	public const int CANVAS_SORTING_OVER_ALL = 11;
	public const string CLOSE_TXT = "Закрыть";

	public GameObject machineInfoPanel;
	public GameObject materialInfoPanel;
	public GameObject researchInfoPanel;
	public GameObject emplInfoPanel;
	public GameObject workshopInfoPanel;
	public GameObject payableServiceInfoPanel;
	public GameObject orderDoneInfoPanel;
	public GameObject playersTargetInfoPanel;

	public GameObject backgroundImage;
	public GameObject closeButton;
	public GameObject closeBottomButton;
	public Text windowHeaderText;
	public Text closeBottomButtonText;

	/// <summary>
	/// Stays set after closing. CloseWindow and MaterialPanelIsActive read it to find the panel's
	/// controller.
	/// </summary>
	protected GameObject currentContentPanel;
	/// <summary>
	/// Order and material context. It is set by PostShowInitMaterialFromOrder and cleared by
	/// ResetWindow on every show and close.
	/// </summary>
	protected OrderDescription currentOrderDescription = null;
	protected MaterialDescription currentMaterialDescription = null;

	private static MainEngineerMessageWindowController instance;

	public static MainEngineerMessageWindowController Instance
	{
		get
		{
			if (!instance)
			{
				MainEngineerMessageWindowController[] activeWindowControllers = 
					Resources.FindObjectsOfTypeAll<MainEngineerMessageWindowController>();

				// When no controller exists, this logs an error and returns null instead of
				// indexing an empty array.
				if (activeWindowControllers.Length > 0)
				{
					instance = activeWindowControllers[0];
				}
				else
				{
					Debug.LogError("MainEngineerMessageWindowController не найден");
				}
			}
			
			return instance;
		}
	}

	protected void SetScale()
	{
		if (!UIManager.IsBigScreen())
		{
			Vector3 backgroundScale = new Vector3(SMALL_SCREEN_SCALE, SMALL_SCREEN_SCALE, SMALL_SCREEN_SCALE);
			Vector3 closeButtonScale = new Vector3(CLOSE_BUTTON_SCALE, CLOSE_BUTTON_SCALE, CLOSE_BUTTON_SCALE);
			Vector3 closeBottomButtonScale = new Vector3(CLOSE_BUTTON_BOTTOM_SCALE, CLOSE_BUTTON_BOTTOM_SCALE, CLOSE_BUTTON_BOTTOM_SCALE);

			backgroundImage.transform.localScale = backgroundScale;
			closeButton.transform.localScale = closeButtonScale;
			closeBottomButton.transform.localScale = closeBottomButtonScale;
		}
	}

	public override void CloseWindow()
	{
		base.CloseWindow();

		if (currentContentPanel)
		{
			currentContentPanel.SetActive(false);
			// Each panel can react to closing here; for example, the players-target panel calls
			// CloseMessageAction on its state.
			currentContentPanel.GetComponent<MEMessageContentController>().CloseWindowAction();
		}

		ResetWindow();
	}

	protected override void ShowWindow(int _activeTabNum = 0)
	{
		SetScale();

		// The panel is activated before the base show, so the window opens with its content
		// visible.
		currentContentPanel.SetActive(true);

		base.ShowWindow(_activeTabNum);
	}

	protected void ShowMessage(ItemDescription _itemDescription
		, GameObject _contentPanel
		, bool _visibleBuyButtons = true
		,SceneObjectState _sceneObjectState = null
		,string _headerText = "Информация"
	    ,int _canvasSortingOrder = CANVAS_SORTING
		,string _bottomButtonText = CLOSE_TXT
		,int _messageNum = 0)
	{
		// A null panel shows nothing and leaves the previous state untouched.
		if (_contentPanel)
		{
			// The reset runs before init, so order context from an earlier message cannot carry
			// over. PostShowInitMaterialFromOrder must therefore be called after this show.
			ResetWindow();

			MEMessageContentController contentPanelController = _contentPanel.GetComponent<MEMessageContentController>();
			contentPanelController.parentWindow = this;
			contentPanelController.messageNum = _messageNum;
			// parentWindow and messageNum are set before InitView because InitView uses them. The
			// players-target panel reads messageNum, and the payable service panel passes
			// parentWindow to its button listener.
			contentPanelController.InitView(_itemDescription, _visibleBuyButtons,_sceneObjectState);

			windowHeaderText.text = _headerText;
			closeBottomButtonText.text = _bottomButtonText;

			this.gameObject.GetComponent<Canvas>().sortingOrder = _canvasSortingOrder;

			currentContentPanel = _contentPanel;
			
			ShowWindow(0);
		}
	}

	public bool MaterialPanelIsActive()
	{
		// Gives false when the window is inactive and true when it is active with no current
		// panel. Otherwise the result is whether the current panel has a material controller.
		bool retVal = this.gameObject.activeSelf;

		if (retVal && currentContentPanel)
		{
			MEMessageMaterialController controller = currentContentPanel.GetComponent<MEMessageMaterialController>();
			retVal = (controller != null);
		}

		return retVal;
	}

	public bool MaterialPanelFromOrderInfoIsActive()
	{
		return MaterialPanelIsActive() && currentOrderDescription != null && currentMaterialDescription != null;
	}

	/// <summary>
	/// Example: 5 needed with 2 available gives 3. 2 needed with 4 available gives -2, which is
	/// raised to 1. Without order context the result is 1.
	/// </summary>
	public int GetMaterialNeed4Order()
	{
		int retVal = 1;


		if (currentMaterialDescription != null && currentOrderDescription != null)
		{

			//количество нужных учитываем с учетом отданных
			int neededQty = currentOrderDescription.GetNeededQtyItem(currentMaterialDescription, false);

			//в СГ доступных учитываем отданные
			int countAvailableInSkladGP = currentOrderDescription.CountItemAvailable(currentMaterialDescription, false);


			//количество недостающих за вычетом отданных
			retVal = neededQty - countAvailableInSkladGP;

			if (retVal < 1)
			{
				retVal = 1;
			}
		}


		return retVal;
	}

	public void PostShowInitMaterialFromOrder(OrderDescription _orderDescription, MaterialDescription _materialDescription)
	{
		currentOrderDescription = _orderDescription;
		currentMaterialDescription = _materialDescription;
	}

	protected void ResetWindow()
	{
		currentMaterialDescription = null;
		currentOrderDescription = null;
	}

	public void ShowMessage(MachineDescription _machineDescription
		,bool _visibleBuyButtons = true)
	{
		ShowMessage(_machineDescription
		            ,machineInfoPanel
		            ,_visibleBuyButtons
		            );
	}

	public void ShowMessage(MaterialDescription _materialDescription
		,bool _visibleBuyButtons = true)
	{
		ShowMessage(_materialDescription
		            ,materialInfoPanel
		            ,_visibleBuyButtons
		            );
	}

	public void ShowMessage(ResearchDescription _researchDescription
		                    ,ResearchState _researchState
	                        ,bool _visibleBuyButtons = true)
	{
		ShowMessage(_researchDescription
		            ,researchInfoPanel
		            ,_visibleBuyButtons
		            ,_researchState
		            );
	}

	public void ShowMessage(ManDescription _manDescription
		,bool _visibleBuyButtons = true)
	{
		ShowMessage(_manDescription
		            ,emplInfoPanel
		            ,_visibleBuyButtons
		            );
	}

	public void ShowMessage(WorkshopDescription _workshopDescription
		,bool _visibleBuyButtons = true)
	{
		ShowMessage(_workshopDescription
		            ,workshopInfoPanel
		            ,_visibleBuyButtons
		            );
	}

	public void ShowMessage(PayableServiceItemDescription _payableServiceItemDescription
		                        ,SceneObjectState _sceneObjectState
	                        ,bool _visibleBuyButtons = true)
	{
		ShowMessage(_payableServiceItemDescription
		            ,payableServiceInfoPanel
		            ,_visibleBuyButtons
		            ,_sceneObjectState
		            );
	}

	public void ShowMessage(OrderDoneState _orderDoneState)
	{
		if (this.gameObject.activeSelf)
		{
			// While a message is open, order-done states are appended without a duplicate check.
			Singleton.Instance.gameDataManager.orderDoneMessageQueue.Add(_orderDoneState);
		}
		else
		{
			// No item description is passed; the order state travels as the scene-object state.
			ShowMessage(
				null
				, orderDoneInfoPanel
				, true
				, _orderDoneState
				, "Заказ выполнен"
				, CANVAS_SORTING_OVER_ALL
			);
		}
	}

	public void ShowMessage(PlayersTargetState _playersTargetState, PlayersTargetState.MessageType _messageType)
	{
		if (this.gameObject.activeSelf)
		{
			// The queue is keyed by state, so a second message for a state already waiting is
			// dropped and the first type is kept.
			if (!Singleton.Instance.gameDataManager.playersTargetMessageQueue.ContainsKey(_playersTargetState))
			{
				Singleton.Instance.gameDataManager.playersTargetMessageQueue.Add(_playersTargetState, _messageType);
			}
		}
		else
		{
			ShowMessage(
				null
				, playersTargetInfoPanel
				, false
				, _playersTargetState
				, _playersTargetState.TitleTxt()
				, CANVAS_SORTING_OVER_ALL
				, _playersTargetState.OkButtonText()
				, (int)_messageType
				);
		}
	}

	/// <summary>
	/// Shows at most one queued message and only while the window is closed, so the method can be
	/// called repeatedly to drain the queues.
	/// </summary>
	public void ShowMessageFromQueue()
	{
		bool showFromQueueIsOccured = false;

		if (!this.gameObject.activeSelf
		    && Singleton.Instance.gameDataManager != null
		    && Singleton.Instance.gameDataManager.orderDoneMessageQueue != null
		    && Singleton.Instance.gameDataManager.orderDoneMessageQueue.Count > 0
		    )
		{
			// First plus RemoveAt(0) takes order-done states in the order they were added.
			OrderDoneState nextOrderDoneState = Singleton.Instance.gameDataManager.orderDoneMessageQueue.First();

			Singleton.Instance.gameDataManager.orderDoneMessageQueue.RemoveAt(0);
			ShowMessage(nextOrderDoneState);

			showFromQueueIsOccured = true;
		}

		// The flag stops a players-target message from opening in the same call that already
		// showed an order-done one.
		if (!showFromQueueIsOccured
		    && !this.gameObject.activeSelf
		    && Singleton.Instance.gameDataManager != null
		    && Singleton.Instance.gameDataManager.playersTargetMessageQueue != null
		    && Singleton.Instance.gameDataManager.playersTargetMessageQueue.Count > 0
		    )
		{
			// Dictionary does not define key order, so which waiting target comes first is not
			// tied to insertion order.
			PlayersTargetState nextPlayersTargetState = Singleton.Instance.gameDataManager.playersTargetMessageQueue.Keys.First();
			PlayersTargetState.MessageType messageType = Singleton.Instance.gameDataManager.playersTargetMessageQueue[nextPlayersTargetState];

			Singleton.Instance.gameDataManager.playersTargetMessageQueue.Remove(nextPlayersTargetState);

			ShowMessage(nextPlayersTargetState, messageType);

			showFromQueueIsOccured = true;
		}
	}
}
