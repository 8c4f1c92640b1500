/*
 * Runs the game session as a scene component. Start sets up the shared singleton, loads saved data
 * through InitGame, then prepares the UI, purchases and notifications, and Update ticks every
 * manager once per frame. Objects it creates are tracked in two lists, so that LoadWorkshop can
 * clear the scene through ClearDynamicGOList before building the next workshop. The pause, focus
 * and quit callbacks save the data and schedule or clear notifications. StartNewGame deletes every
 * save set and then repeats the same initialisation path.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using UnityEngine.EventSystems;
using UnityEngine.Purchasing;

public class GameManager : MonoBehaviour
{
	public const string CANVAS_MAINBUTTON_UINAME = "CanvasMainButtons";
	public const string TAG_IGNORE_CAM_CANVAS = "IgnoreCamCanvas";
	public const int CURRENT_VERSION = -1000;

	/// <summary>
	/// Holds scene objects made by either InstantiateSceneObject overload; every workshop load
	/// destroys all of them.
	/// </summary>
	public List<GameObject> dynamicGOList = new List<GameObject>();
	public List<GameObject> uiGOList = new List<GameObject>();

	public static bool canSave = true;

	public GameManager ()
	{
	}

	public void DestroyGOScene(GameObject _go)
	{
		// Removing the entry before Destroy is what makes the loop in ClearDynamicGOList shrink
		// the list on each pass.
		this.dynamicGOList.Remove (_go);

		Destroy (_go);
	}


	public void DestroyGOUI(GameObject _go)
	{
		this.uiGOList.Remove (_go);
		// An object with a PoolObject goes back to the pool, where InstantiateUIObject can fetch
		// it again, instead of being destroyed.
		if (_go.GetComponent<PoolObject> ())
			_go.GetComponent<PoolObject> ().ReturnToPool ();
		else
			Destroy(_go);
	}

	public void ClearDynamicGOList(){
		// Always takes index 0, because DestroyGOScene removes that entry; the loop ends when the
		// list is empty.
		while (this.dynamicGOList.Count > 0) 
		{
			GameObject go = this.dynamicGOList[0];
			DestroyGOScene (go);
		}
		// Arrows are found in the scene rather than in uiGOList, so arrows are removed however
		// they were created.
		foreach (UIArrowController arrow in FindObjectsOfType<UIArrowController>()) {
			DestroyGOUI (arrow.gameObject);
		}
	}

	public void LoadWorkshop(string _workshopId){
		// The old scene is cleared before the lookup, so an unknown id leaves an empty scene and
		// then throws.
		ClearDynamicGOList ();
		if (Singleton.Instance.gameDataManager.workshopList.Exists (x => x.WorkshopId == _workshopId)) 
		{
			Singleton.Instance.workshopState = Singleton.Instance.gameDataManager.workshopList.Find (x => x.WorkshopId == _workshopId);
		} else 
		{
			Debug.LogError (string.Format ("Не найден цех {0}", _workshopId));
			throw new System.SystemException ();
		}
		// The id is stored before the state loads itself, and the panel and the view are built
		// only after that.
		Singleton.Instance.gameDataManager.curWorkshopId = _workshopId;
		Singleton.Instance.workshopState.LoadWorkshop ();
		InfoPanelController.Instance().InitWorkshopPanel();
		WorkshopAnimator.Instance.InitWorkshopView ();
	}

	public void InitGame(){
		// Each call creates fresh data, which StartNewGame relies on; InitDefault runs after Load.
		Singleton.Instance.gameDataManager = new GameDataManager ();
		Singleton.Instance.gameDataManager.Load ();
		Singleton.Instance.gameDataManager.InitDefault ();
		// Resources load once per run; a second InitGame skips this step.
		if (!ResourceManager.Instance.isInited) 
		{
			ResourceManager.Instance.LoadResources ();
		}
		Singleton.Instance.researchManager.InitDefault ();

		// The id comes from the data that was just loaded and must name an existing workshop, or
		// LoadWorkshop throws.
		LoadWorkshop (Singleton.Instance.gameDataManager.curWorkshopId);
		PlayersTargetState.LoadPlayersTargets ();

		Singleton.Instance.gameDataManager.specOfferManager.InitStage (true);
	}

    /// <summary>
    /// Both checks always run and each logs its own error. A name fails if it is already an id in
    /// the list or already names a live GameObject.
    /// </summary>
    public static bool ValidateObjectName(string _sceneObjectName, List<SceneObjectState> _list)
    {
        bool result = true;

        if (_list.Exists(x => x.SceneObjectId == _sceneObjectName))
        {
            Debug.LogError(string.Format("Массив уже содержит объект {0}", _sceneObjectName));
            result = false;
        }

        if (GameObject.Find(_sceneObjectName) != null) 
        {
            Debug.LogError (string.Format("Объект с именем {0} уже существует", _sceneObjectName));
			result = false;
        }

        return result;
    }

     
	public GameObject InstantiateUIObject(GameObject _gameObject)
	{
		GameObject result = null;

		// A pooled prefab is fetched by its name at its own position; any other prefab is cloned.
		if (_gameObject.GetComponent<PoolObject> ()) {
			result = PoolManager.GetObject (_gameObject.name, _gameObject.transform.position);
		} else {
			result = Instantiate (_gameObject);
		}

		uiGOList.Add (result);
		return result;
	}




	public GameObject InstantiateSceneObject(GameObject _gameObject, SceneObjectState _sceneObjectState)
	{
		GameObject result = null;
         
        result = Instantiate(_gameObject);
        // Naming the object after its state id lets HRManager get objects back from their states
        // through GameObject.Find.
        result.name = _sceneObjectState.SceneObjectId;

        IsoObject isoObject = result.GetComponent<IsoObject>();
        if(isoObject != null)
            isoObject.InitFromObjectState(_sceneObjectState);
        else
        {
            Destroy(result);
            Debug.LogError(string.Format("Объект на сцене должен содержать компонент унаследованный от IsoObject"));
        }

        if (result != null)
        {
            dynamicGOList.Add(result);
        }

		return result;
	}

	public GameObject InstantiateSceneObject(GameObject _gameObject)
	{
		GameObject result = null;

		result = Instantiate(_gameObject);

		if (result != null)
		{
			dynamicGOList.Add (result);
		}

		return result;
	}

	public void StartInit()
	{
		if (Singleton.Instance.gameDataManager != null) 
		{
			// Each kind is added only if missing, so repeated calls leave no duplicates.
			if (!Singleton.Instance.gameDataManager.availableKindsOfMachine.Exists(x => x == MachineDescription.KindOfMachine.CrankPress)) 
			{
				Singleton.Instance.gameDataManager.availableKindsOfMachine.Add (MachineDescription.KindOfMachine.CrankPress);
			}
		}
		
		if (Singleton.Instance.gameDataManager != null) 
		{
			if (!Singleton.Instance.gameDataManager.availableKindsOfMachine.Exists(x => x == MachineDescription.KindOfMachine.BandSawMachine)) 
			{
				Singleton.Instance.gameDataManager.availableKindsOfMachine.Add (MachineDescription.KindOfMachine.BandSawMachine);
			}
		}

		// With this raycaster, the EventSystem can send pointer events to 2D colliders seen by the
		// main camera.
		Camera.main.gameObject.AddComponent<Physics2DRaycaster>();
	}

	void Start ()
	{
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        // The singleton is set up and given this manager before InitGame, which reads its
        // managers.
        Singleton.Instance.Init();
        Singleton.Instance.gameManager = this;

		UIManager.SetActiveAllButtons (true);

		InitGame ();
		UIManager.SetActiveAllColliders (true);

		// The store is initialised only if some network is reachable at startup.
		if (Application.internetReachability != NetworkReachability.NotReachable)
		{
			IAPButton.IAPButtonStoreManager.Instance.Init();
		}

		PlayersTargetState.RefrashTargetsAlarmCircle();
		OrderManager.RefrashOrdersAlarmCircle();

		FeedbackController.Instance.ShowDialog();

        EveryDayRewardState.ActivateIfLoaded();

        // The flag is cleared right after the event, so the event is sent once per data set.
        if (Singleton.Instance.gameDataManager.isFirstRun)
        {
            AnalyticsController.Instance.LvlUpCustomEvent();
            Singleton.Instance.gameDataManager.isFirstRun = false;
        }
        
        Singleton.IsFirstRunGame = false;

		StartInit ();
		// The stream is thrown away; the call serialises the whole game data once at startup, so a
		// type that cannot be serialised throws here.
		AbstractDataSaveManager.ConstructBinaryFormatter ().Serialize (new MemoryStream (), Singleton.Instance.gameDataManager);

		// Clear push notifications
		NotifController.Instance.ClearNotifList();

    }
	/// <summary>
	/// Runs in a fixed order each frame: the time-based managers first, then the UI, and last the
	/// queued dialogs and engineer messages.
	/// </summary>
	void Update(){
		Singleton.Instance.orderManager.UpdateStates ();
		Singleton.Instance.hrManager.UpdateStates ();
		Singleton.Instance.researchManager.UpdateStates ();
		WorkshopState.UpdateStates ();
		Singleton.Instance.uiManager.UpdateStates ();
		Singleton.Instance.machineManager.UpdateRepairedMachines ();
		InfoActionDialogController.Instance ().ShowMessageFromQueue ();
		MainEngineerMessageWindowController.Instance.ShowMessageFromQueue ();
	}

	public void SaveGame()
	{
		// Skips saving while no data exists yet.
		if (Singleton.Instance.gameDataManager != null) 
		{
			Singleton.Instance.gameDataManager.Save ();
		}
	}

	void OnApplicationQuit()
	{
		SaveGame ();
        NotifController.Instance.AddAllNotifs();
    }

    void OnApplicationFocus(bool _focusStatus)
    {
        // Losing focus schedules notifications. Regaining it clears them and checks the feedback
        // dialog and the daily reward again.
        if (!_focusStatus)
        {
			NotifController.Instance.ResetAppBadgeIcon();
			NotifController.Instance.AddAllNotifs();
        } else
        {
			NotifController.Instance.ClearNotifList();
			FeedbackController.Instance.ShowDialog();
			EveryDayRewardState.ActivateIfLoaded();
		}
    }

    void OnApplicationPause(bool _pauseStatus)
    {
        // Unlike losing focus, pausing also saves the game.
        if (_pauseStatus)
        {
            SaveGame();
			NotifController.Instance.ResetAppBadgeIcon();
			NotifController.Instance.AddAllNotifs();
			EveryDayRewardState.ActivateIfLoaded();
		}
		else
		{
			NotifController.Instance.ClearNotifList();
			FeedbackController.Instance.ShowDialog();
		}
    }

    public void StartNewGame()
    {
		AnalyticsController.Instance.StartNewGameEvent();

        ClearDynamicGOList();
        // All three save sets are deleted before InitGame loads the data again.
        Singleton.Instance.gameDataManager.DeleteSaves();
		Singleton.Instance.gameDataManager.DeleteSavesBkp();
		Singleton.Instance.gameDataManager.DeleteSavesDubleBkp();
		
		InitGame ();
		// The new data is marked as not first run and saved at once.
		Singleton.Instance.gameDataManager.isFirstRun = false;

		Singleton.Instance.gameDataManager.Save ();


		Singleton.Instance.uiManager.ClearGOWindowList ();
		PlayerStatusManager.Instance.Reset();

		InfoPanelController.Instance().InitPanels();
		InfoPanelController.Instance().PlayerStatusTextAnimationEnable(false);
		PlayersTargetState.RefrashTargetsAlarmCircle();
		OrderManager.RefrashOrdersAlarmCircle();
		MoneyPanelController.Instance.InitDefault();
		Singleton.Instance.gameDataManager.specOfferManager.InitStage(true);

        BotButtonsController.Instance.DoUpdate(false);
        BotButtonsController.Instance.HideFast();

        AnalyticsController.Instance.LvlUpCustomEvent();
	}

	public bool ValidateBuy(ItemDescription _itemDescription, Singleton.Currency _currency, string _massage = "Недостаточно денег")
	{
		// Fails only when the price is strictly greater, so a price of 100 against exactly 100
		// money passes.
		if (_itemDescription.PriceValue (_currency) > Singleton.Instance.gameDataManager.playerState.GetMoneyValue(_currency)) {
			InfoActionDialogController.Instance().ShowDialogAddMoney(_massage);
			return false;
		}

		return true;
	}

	/// <summary>
	/// Перемещение между цехами, без грузоподъемника
	/// </summary>
	/// <param name="_workshopId">Идентификатор цеха</param>
	public void GoToWorkshop(string _workshopId, bool _closeAllWindows = true)
	{
		// Three outcomes leave the player where they are: the same workshop shows a dialog, an
		// unknown id only logs, and an unbuilt workshop shows a dialog.
		if (Singleton.Instance.workshopState.WorkshopId != _workshopId) 
		{
			WorkshopState workshopState = Singleton.Instance.gameDataManager.workshopList.Find (x => x.WorkshopId == _workshopId);
			if (workshopState != null) 
			{	
				if (workshopState.isConstructed) 
				{
					if (_closeAllWindows)
						UIManager.CloseAllWindows ();

					// Workers of the workshop being left lose their in-transit flag before the new
					// workshop loads.
					if (Singleton.Instance.workshopState != null && Singleton.Instance.workshopState.workersInsideList != null) {
						foreach (ManState man in Singleton.Instance.workshopState.workersInsideList.FindAll (x => x.inTransit))
							man.inTransit = false;
					}

					LoadWorkshop (_workshopId);
				} else {
					InfoActionDialogController.Instance().ShowDialog("Выбранный цех еще не построен!", InfoActionDialogController.LEFT_BUTTON_OK_TXT);
				}
			} else 
			{
				Debug.LogError (string.Format ("Не найден цех {0}!", _workshopId));
			}
		} else 
		{
			InfoActionDialogController.Instance().ShowDialog($"Вы уже находитесь в цехе № {_workshopId}!", InfoActionDialogController.LEFT_BUTTON_OK_TXT);
		}
	}
}
