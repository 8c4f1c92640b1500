// Stand-in of the game's Unity scenes "Preloader" and "Main", built by the Player for running the game here:
// the objects, the inspector's wiring and values; the fields nobody wired are filled by SceneFill.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.Internal;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public static class Scenes
{
	public const string Preloader = "Preloader";
	public const string Main = "Main";

	// Seconds the preloader shows before it loads the main scene.
	public const float PreloaderDelay = 0.5f;

	public const string DefaultFtpHost = "ftp://127.0.0.1:2121";
	public const string DefaultFtpUser = "game";
	public const string DefaultFtpPassword = "game";

	// Engine.SceneLoader: creates the objects of the named scene.
	public static void Load(string _sceneName)
	{
		switch (_sceneName)
		{
			case Preloader:
				LoadPreloader();
				break;
			case Main:
				LoadMain();
				break;
			default:
				Debug.LogError("Scene '" + _sceneName + "' couldn't be loaded: it is not one of the Player's scenes.");
				break;
		}
	}

	// ---- Preloader ----

	private static void LoadPreloader()
	{
		List<GameObject> roots = new List<GameObject>();

		GameObject eventSystem = new GameObject("EventSystem");
		eventSystem.AddComponent<EventSystem>();
		roots.Add(eventSystem);

		GameObject canvas = CanvasRoot("Canvas");
		roots.Add(canvas);
		Image loadingBar = SceneFill.Image(Ui("LoadingBar", canvas.transform), "LoadingBar");
		loadingBar.fillAmount = 0;
		Text percentage = Label("Percentage", canvas.transform, "0%");

		GameObject preloader = new GameObject("Preloader");
		roots.Add(preloader);
		PreloaderController controller = preloader.AddComponent<PreloaderController>();
		controller.sceneName = Main;
		controller.delayTime = PreloaderDelay;
		controller.loadingBar = loadingBar;
		controller.textPourcentage = percentage;

		GameObject preloadIniter = new GameObject("PreloadIniter");
		preloadIniter.AddComponent<PreloadIniter>();
		roots.Add(preloadIniter);

		// What the player sees while it loads: the percentage, printed as it changes.
		preloader.AddComponent<SceneScreenEcho>().text = percentage;

		foreach (GameObject root in roots)
			SceneFill.Tree(root);
	}

	// ---- Main ----

	private static void LoadMain()
	{
		// The prefabs come first, as the repositories and UIManager below are handed their
		// objects. Get reuses the set built for an earlier load.
		ScenePrefabs prefabs = ScenePrefabs.Get();
		List<GameObject> roots = new List<GameObject>();

		// Start runs in creation order: the camera, the catalogues, UIManager and SoundManager come before
		// GameManager, the panels that read the loaded game after it.
		GameObject cameraGO = new GameObject("Main Camera");
		cameraGO.tag = "MainCamera";
		cameraGO.transform.position = new Vector3(0, 0, -10);
		Camera camera = cameraGO.AddComponent<Camera>();
		camera.orthographicSize = CamController.MAX_CAM_SIZE;
		cameraGO.AddComponent<CamController>().mainCam = camera;
		cameraGO.AddComponent<CamControllerMouse>();
		roots.Add(cameraGO);

		GameObject eventSystem = new GameObject("EventSystem");
		eventSystem.AddComponent<EventSystem>();
		roots.Add(eventSystem);

		GameObject emplRepository = new GameObject("EmplRepository");
		EmplRepositoryIniter empl = emplRepository.AddComponent<EmplRepositoryIniter>();
		empl.worker0 = prefabs.staff["worker0"];
		empl.worker1 = prefabs.staff["worker1"];
		empl.worker2 = prefabs.staff["worker2"];
		empl.worker3 = prefabs.staff["worker3"];
		empl.engineer0 = prefabs.staff["engineer0"];
		empl.engineer1 = prefabs.staff["engineer1"];
		empl.engineer2 = prefabs.staff["engineer2"];
		empl.engineer3 = prefabs.staff["engineer3"];
		empl.repairer0 = prefabs.staff["repairer0"];
		empl.repairer1 = prefabs.staff["repairer1"];
		empl.repairer2 = prefabs.staff["repairer2"];
		empl.repairer3 = prefabs.staff["repairer3"];
		roots.Add(emplRepository);

		GameObject machineRepository = new GameObject("MachineRepository");
		MachineRepositoryIniter machineIniter = machineRepository.AddComponent<MachineRepositoryIniter>();
		foreach (KeyValuePair<string, GameObject> machine in prefabs.machines)
			typeof(MachineRepositoryIniter).GetField("Machine_" + machine.Key).SetValue(machineIniter, machine.Value);
		roots.Add(machineRepository);

		GameObject uiManagerGO = new GameObject("UIManager");
		UIManager ui = uiManagerGO.AddComponent<UIManager>();
		ui.prefabDefaultWindow = prefabs.defaultWindow;
		ui.prefabWindowContent = prefabs.content;
		ui.prefabWindowContentScrollH = prefabs.contentScrollH;
		ui.prefabWindowContentScrollHLow = prefabs.contentScrollHLow;
		ui.prefabWindowContentScrollV = prefabs.contentScrollV;
		ui.prefabEmplInfoWindowTab = prefabs.emplInfoWindowTab;
		ui.prefabEmplInfoContentPanel = prefabs.emplInfoContentPanel;
		ui.prefabWindowTileBuyItem = prefabs.tileBuyItem;
		ui.prefabWindowTileRecruitMan = prefabs.tileRecruitMan;
		ui.prefabWindowTileStoreMaterial = prefabs.tileStoreMaterial;
		ui.prefabWindowTileStoreMachine = prefabs.tileStoreMachine;
		ui.prefabEnlargerWindowTile = prefabs.tileEnlarger;
		ui.prefabWindowTileOrderListAll = prefabs.tileOrderListAll;
		ui.prefabWindowTileOrderListActive = prefabs.tileOrderListActive;
		ui.prefabWindowTileOrderInfoItem = prefabs.tileOrderInfoItem;
		ui.prefabWindowTileResearchDefault = prefabs.tileResearchDefault;
		ui.prefabWindowTileResearchPremium = prefabs.tileResearchPremium;
		ui.prefabWindowTileEmplList = prefabs.tileEmplList;
		ui.prefabWindowTileWorkdhopGoTo = prefabs.tileWorkshopGoTo;
		ui.prefabWindowTilePlayersTarget = prefabs.tilePlayersTarget;
		ui.prefabWindowTilePlayerStatus = prefabs.tilePlayerStatus;
		ui.prefabWindowTileMachineList = prefabs.tileMachineList;
		ui.prefabSceneProgressBar = prefabs.sceneProgressBar;
		ui.prefabMachineReward = prefabs.machineReward;
		ui.prefabArrowRightUI = prefabs.arrowRight;
		ui.prefabArrowLeftUI = prefabs.arrowLeft;
		ui.prefabArrowSmallDownUI = prefabs.arrowSmallDown;
		roots.Add(uiManagerGO);

		GameObject soundManager = new GameObject("SoundManager");
		SoundManager sound = soundManager.AddComponent<SoundManager>();
		sound.audioSourceMachinesSound = soundManager.AddComponent<AudioSource>();
		GameObject backTrack = new GameObject("BackTrack");
		backTrack.transform.SetParent(soundManager.transform, false);
		sound.audioSourceBackTrack = backTrack.AddComponent<AudioSource>();
		roots.Add(soundManager);

		GameObject gameManager = new GameObject("GameManager");
		gameManager.AddComponent<GameManager>();
		roots.Add(gameManager);

		GameObject preloadIniter = new GameObject("PreloadIniter");
		preloadIniter.AddComponent<PreloadIniter>();
		roots.Add(preloadIniter);

		GameObject workshop = new GameObject("Workshop");
		workshop.AddComponent<WorkshopAnimator>();
		roots.Add(workshop);

		GameObject services = new GameObject("Services");
		services.AddComponent<AnalyticsController>();
		services.AddComponent<NotifController>();
		FTPController ftp = services.AddComponent<FTPController>();
		ftp.FTPHost = Env("GAME_FTP_HOST", DefaultFtpHost);
		ftp.FTPUserName = Env("GAME_FTP_USER", DefaultFtpUser);
		ftp.FTPPassword = Env("GAME_FTP_PASSWORD", DefaultFtpPassword);
		roots.Add(services);

		roots.Add(Hud(ui, ftp));

		// The windows: each on its own canvas, hidden until the game shows it.
		WindowOrdersInfoController ordersInfo;
		roots.Add(OrdersInfoWindow(out ordersInfo));
		// takeOrderButton is the orders window's accept button itself, so UIManager and the window
		// act on the same object.
		ui.takeOrderButton = ordersInfo.acceptButton.gameObject;
		roots.Add(MainEngineerMessageWindow());
		roots.Add(InfoActionDialog());
		roots.Add(Window<OkCancelGlobalDialogController>("OkCancelDialog", false));
		roots.Add(InfoCloud());
		roots.Add(FeedbackWindow());
		roots.Add(Window<MEMessageEveryDayRewardController>("EveryDayRewardWindow", true));
		roots.Add(NewLevelWindow());
		roots.Add(Window<PlayerStatusWindowController>("PlayerStatusWindow", true));
		roots.Add(MachineStateWindow());
		roots.Add(DonateWindow());
		roots.Add(Hidden<SaveDataPreloader>("SaveDataPreloader"));
		roots.Add(Hidden<DonateStoreResponsePreloader>("DonateStoreResponsePreloader"));

		foreach (GameObject root in roots)
		{
			// Windows left without a tab button prefab get the shared one before SceneFill runs.
			// Otherwise SceneFill would give that field a blank child object instead of the
			// prefab.
			foreach (WindowController window in root.GetComponentsInChildren<WindowController>(true))
				if (window.prefabTabButton == null)
					window.prefabTabButton = prefabs.tabButton;
			SceneFill.Tree(root);
		}
	}

	// The main screen: the menu buttons, the player's info panel, the balances, the automation panel, the settings.
	private static GameObject Hud(UIManager _ui, FTPController _ftp)
	{
		GameObject canvas = CanvasRoot(GameManager.CANVAS_MAINBUTTON_UINAME);
		Transform root = canvas.transform;

		GameObject mainButtons = Ui("MainButtons", root);
		_ui.mainButtonsPanel = mainButtons;
		Transform buttons = mainButtons.transform;
		_ui.shopButton = WindowButton("ShopButton", buttons, _ui, WindowDefaultController.DefaultWindowType.Shop);
		_ui.emplShopButton = WindowButton("StaffShopButton", buttons, _ui, WindowDefaultController.DefaultWindowType.EmployeeShop);
		WindowButton("StoreButton", buttons, _ui, WindowDefaultController.DefaultWindowType.Store);
		_ui.ordersButton = WindowButton("OrdersButton", buttons, _ui, WindowDefaultController.DefaultWindowType.OrderList);
		_ui.researchButton = WindowButton("ResearchButton", buttons, _ui, WindowDefaultController.DefaultWindowType.Research);
		GameObject staffList = WindowButton("StaffListButton", buttons, _ui, WindowDefaultController.DefaultWindowType.EmplList);
		_ui.colorBlinkEmplInfo = staffList.AddComponent<ColorBlink>();
		WindowButton("WorkshopsButton", buttons, _ui, WindowDefaultController.DefaultWindowType.WorkshopGoToList);
		GameObject targets = WindowButton("TargetsButton", buttons, _ui, WindowDefaultController.DefaultWindowType.PlayersTarget);
		WindowButton("MachineListButton", buttons, _ui, WindowDefaultController.DefaultWindowType.MachineList);
		_ui.orderAlarmCircle = Ui("OrderAlarmCircle", _ui.ordersButton.transform);
		_ui.orderAlarmText = Label("OrderAlarmText", _ui.orderAlarmCircle.transform);
		_ui.targetAlarmCircle = Ui("TargetAlarmCircle", targets.transform);
		_ui.targetAlarmText = Label("TargetAlarmText", _ui.targetAlarmCircle.transform);

		GameObject infoPanel = Ui("InfoPanel", root);
		InfoPanelController info = infoPanel.AddComponent<InfoPanelController>();
		Button("PlayerStatusButton", infoPanel.transform, info.ShowPlayerStatusWindow);

		GameObject moneyPanel = Ui("MoneyPanel", root);
		moneyPanel.AddComponent<MoneyPanelController>();
		Button("AddRubButton", moneyPanel.transform, () => _ui.ShowBuyPlayMoneyWindow(false));
		Button("AddGoldButton", moneyPanel.transform, () => _ui.ShowBuyPlayMoneyWindow(false));

		GameObject botButtons = Ui("BotButtons", root);
		((RectTransform)botButtons.transform).sizeDelta = new Vector2(400, 100);
		BotButtonsController bot = botButtons.AddComponent<BotButtonsController>();
		bot.clearAllBoxesButton = Button("ClearAllBoxesButton", botButtons.transform, bot.ClearAllBoxes);
		bot.repaireAllMachinesButton = Button("RepairAllMachinesButton", botButtons.transform, bot.RepairAllMachines);
		bot.payAllSalaryButton = Button("PayAllSalaryButton", botButtons.transform, bot.PayAllSalary);
		bot.mainEngineerPremiumButton = Button("MainEngineerPremiumButton", botButtons.transform, bot.MainEngineerPremium);
		bot.boxCounterBackground = SceneFill.Image(Ui("BoxCounter", bot.clearAllBoxesButton.transform), "BoxCounter");
		bot.boxCounterText = Label("BoxCounterText", bot.boxCounterBackground.transform);
		bot.machineCounterBackground = SceneFill.Image(Ui("MachineCounter", bot.repaireAllMachinesButton.transform), "MachineCounter");
		bot.machinesCounterText = Label("MachineCounterText", bot.machineCounterBackground.transform);

		GameObject settings = Ui("Settings", root);
		SettingController setting = settings.AddComponent<SettingController>();
		Button("SettingsButton", settings.transform, setting.ShowSettings);
		setting.settingPanel = Ui("SettingPanel", settings.transform);
		Transform panel = setting.settingPanel.transform;
		setting.backTrackButton = Button("BackTrackButton", panel, setting.BackTrackButtonOnClick);
		setting.otherSoundsButton = Button("OtherSoundsButton", panel, setting.OtherSoundsButtonOnClick);
		setting.startNewGameButton = Button("NewGameButton", panel, setting.StartNewGameButtonOnClick);
		setting.quitButton = Button("QuitButton", panel, setting.QuitGame);
		Button("SendReportButton", panel, _ftp.SendSaveFile);
		setting.settingPanel.SetActive(false);
		return canvas;
	}

	private static GameObject WindowButton(string _name, Transform _parent, UIManager _ui, WindowDefaultController.DefaultWindowType _type)
	{
		return Button(_name, _parent, () => _ui.ShowDefaultWindow((int)_type)).gameObject;
	}

	private static GameObject OrdersInfoWindow(out WindowOrdersInfoController _window)
	{
		WindowOrdersInfoController window;
		GameObject root = Window("OrderInfoWindow", true, out window);
		_window = window;
		window.acceptButton = Button("AcceptButton", root.transform, window.TakeOrder);
		window.acceptButton.gameObject.AddComponent<ColorBlink>();
		window.cancelOrderButton = Button("CancelOrderButton", root.transform, window.CancelOrder);
		window.buyAllButton = Button("BuyAllButton", root.transform, window.BuyAll4Order);
		Button("GoToWorkshopButton", root.transform, window.GoToWorkshop);
		// The code hides the parent of each production time text.
		window.productionTimeText = Label("productionTimeText", Ui("ProductionTime", root.transform).transform);
		window.productionTimeActiveText = Label("productionTimeActiveText", Ui("ProductionTimeActive", root.transform).transform);
		window.redColorStatusText = Color.red;
		return root;
	}

	private static GameObject MainEngineerMessageWindow()
	{
		MainEngineerMessageWindowController window;
		GameObject root = Window("MainEngineerMessageWindow", false, out window);
		window.machineInfoPanel = Panel<MEMessageMachineController>("MachineInfoPanel", root, window);
		window.materialInfoPanel = Panel<MEMessageMaterialController>("MaterialInfoPanel", root, window);
		window.researchInfoPanel = Panel<MEMessageResearchController>("ResearchInfoPanel", root, window);
		window.emplInfoPanel = Panel<MEMessageEmplController>("EmplInfoPanel", root, window);
		window.workshopInfoPanel = Panel<MEMessageWorkshopController>("WorkshopInfoPanel", root, window);
		window.payableServiceInfoPanel = Panel<MEMessagePayableServiceController>("PayableServiceInfoPanel", root, window);
		window.orderDoneInfoPanel = Panel<MEMessageDoneOrderController>("OrderDoneInfoPanel", root, window);
		window.playersTargetInfoPanel = Panel<MEMessagePlayersTargetController>("PlayersTargetInfoPanel", root, window);
		window.closeButton = CloseButton(root.transform, window.CloseWindow).gameObject;
		// The label is empty rather than null, so the child Text exists for the lines below to
		// find. The dialog's left and right buttons and the buy buttons further down need it for
		// the same reason.
		Button bottom = Button("CloseBottomButton", root.transform, window.CloseWindow, "");
		window.closeBottomButton = bottom.gameObject;
		window.closeBottomButtonText = bottom.transform.Find(WindowTileIniter.TEXT_UINAME).GetComponent<Text>();
		return root;
	}

	// A content panel of the main engineer's window, hidden until a message uses it.
	private static GameObject Panel<T>(string _name, GameObject _window, WindowController _parent) where T : MEMessageContentController
	{
		GameObject panel = Ui(_name, _window.transform);
		panel.AddComponent<T>().parentWindow = _parent;
		panel.SetActive(false);
		return panel;
	}

	private static GameObject InfoActionDialog()
	{
		InfoActionDialogController dialog;
		// A message without buttons (a damaged save, a sent report) is closed with its close button.
		GameObject root = Window("InfoActionDialog", true, out dialog);
		dialog.leftButton = Button("LeftButton", root.transform, null, "");
		dialog.leftButtonTxt = dialog.leftButton.transform.Find(WindowTileIniter.TEXT_UINAME).GetComponent<Text>();
		dialog.rightButton = Button("RightButton", root.transform, null, "");
		dialog.rightButtonTxt = dialog.rightButton.transform.Find(WindowTileIniter.TEXT_UINAME).GetComponent<Text>();

		// The amount slider (materials): its text and the buttons that step it.
		GameObject sliderGO = Ui("Slider", root.transform);
		dialog.slider = sliderGO.AddComponent<Slider>();
		SliderController stepper = sliderGO.AddComponent<SliderController>();
		stepper.slider = dialog.slider;
		stepper.sliderText = dialog.sliderText = Label("SliderText", sliderGO.transform);
		Engine.AddPersistentListener(dialog.slider.onValueChanged, _value => stepper.ValueChanged());
		stepper.minusButton = Button("MinusButton", sliderGO.transform, () => stepper.SliderButtonDown(-1));
		stepper.plusButton = Button("PlusButton", sliderGO.transform, () => stepper.SliderButtonDown(1));
		return root;
	}

	private static GameObject InfoCloud()
	{
		GameObject root = Hidden<InfoCloudDialog>("InfoCloudDialog");
		// The scaler is the one that CanvasRoot added to this root.
		root.GetComponent<InfoCloudDialog>().canvasScaller = root.GetComponent<CanvasScaler>();
		return root;
	}

	private static GameObject FeedbackWindow()
	{
		FeedbackController feedback;
		GameObject root = Window("FeedbackWindow", false, out feedback);
		Transform t = root.transform;
		feedback.starButton_1 = Button("StarButton1", t, () => feedback.PressStar(1));
		feedback.starButton_2 = Button("StarButton2", t, () => feedback.PressStar(2));
		feedback.starButton_3 = Button("StarButton3", t, () => feedback.PressStar(3));
		feedback.starButton_4 = Button("StarButton4", t, () => feedback.PressStar(4));
		feedback.starButton_5 = Button("StarButton5", t, () => feedback.PressStar(5));
		feedback.starImage_1 = feedback.starButton_1.GetComponent<Image>();
		feedback.starImage_2 = feedback.starButton_2.GetComponent<Image>();
		feedback.starImage_3 = feedback.starButton_3.GetComponent<Image>();
		feedback.starImage_4 = feedback.starButton_4.GetComponent<Image>();
		feedback.starImage_5 = feedback.starButton_5.GetComponent<Image>();
		// Yes and no appear once the player has rated.
		feedback.yesButton = Button("YesButton", t, feedback.YesAction);
		feedback.yesButton.gameObject.SetActive(false);
		feedback.noButton = Button("NoButton", t, feedback.NoAction);
		feedback.noButton.gameObject.SetActive(false);
		Button("LaterButton", t, feedback.LaterAction);
		return root;
	}

	private static GameObject NewLevelWindow()
	{
		NewLevelInfoController window;
		GameObject root = Window("NewLevelInfoWindow", false, out window);
		Button("OkButton", root.transform, window.OkOnClick);
		window.addButtonX2SmallWindow = Button("AddX2SmallButton", root.transform, window.ShowAdvert);
		window.addButtonX2BigWindow = Button("AddX2BigButton", root.transform, window.ShowAdvert);
		return root;
	}

	private static GameObject MachineStateWindow()
	{
		WindowMachineStateController window;
		GameObject root = Window("MachineStateWindow", true, out window);
		Transform t = root.transform;
		window.moveMachineButton = Button("MoveButton", t, window.MoveMachine);
		window.sellMachineButton = Button("SellButton", t, window.SellMachine);
		window.toStoreMachineButton = Button("ToStoreButton", t, window.ToStoreMachine);
		window.repairMachineButton = Button("RepairButton", t, window.RepairMachine);
		// Recovery sells the worn-out machine for what it is still worth.
		window.recoveryButton = Button("RecoveryButton", t, window.SellMachine);
		window.fastRepaiMachineButton = Button("FastRepairButton", t, window.FastRepairMachine);
		window.overhaulMachineButton = Button("OverhaulButton", t, window.OverhaulMachine);
		Button("ClearProductBoxButton", t, () => window.ClearMachineBox((int)MachineController.BoxType.Product));
		Button("ClearTrashBoxButton", t, () => window.ClearMachineBox((int)MachineController.BoxType.Trash));
		return root;
	}

	private static GameObject DonateWindow()
	{
		DonateWindowController window;
		GameObject root = Window("DonateWindow", true, out window);
		Transform t = root.transform;
		window.advertRubButton_400 = Button("AdvertRubButton", t, window.ShowRubRewardedAdvert);
		window.buttonInterIniterAdvertRub = window.advertRubButton_400.gameObject.AddComponent<ButtonInteractionIniter>();
		window.advertGoldButton_1 = Button("AdvertGoldButton", t, window.ShowGoldRewardedAdvert);
		window.buttonInterIniterAdvertGold = window.advertGoldButton_1.gameObject.AddComponent<ButtonInteractionIniter>();
		// The advert buttons' outline is the look that follows their state.
		window.advertRubButton_400.gameObject.AddComponent<Outline>();
		window.advertGoldButton_1.gameObject.AddComponent<Outline>();
		foreach (string productId in new[] { DonateManager.GOLD50, DonateManager.GOLD110, DonateManager.GOLD300, DonateManager.GOLD500, DonateManager.GOLD1000,
			DonateManager.RUB20000, DonateManager.RUB45000, DonateManager.RUB120000, DonateManager.RUB200000, DonateManager.RUB400000 })
		{
			// The button's own click goes to ValidateStoreConnection. Each product id's IAPButton
			// sends its purchase events to the window's completion and failure handlers.
			Button button = Button("Buy_" + productId, t, window.ValidateStoreConnection, "");
			IAPButton iap = button.gameObject.AddComponent<IAPButton>();
			iap.productId = productId;
			iap.priceText = button.transform.Find(WindowTileIniter.TEXT_UINAME).GetComponent<Text>();
			Engine.AddPersistentListener<Product>(iap.onPurchaseComplete, window.DonateCopmlete);
			Engine.AddPersistentListener<Product, PurchaseFailureReason>(iap.onPurchaseFailed, window.DonateFailed);
		}
		return root;
	}

	// ---- building blocks ----

	private static GameObject Window<T>(string _name, bool _closeButton) where T : WindowController
	{
		T window;
		return Window(_name, _closeButton, out window);
	}

	// A window on its own canvas, hidden; with a close button when the player closes it himself.
	private static GameObject Window<T>(string _name, bool _closeButton, out T _window) where T : WindowController
	{
		GameObject root = CanvasRoot(_name);
		_window = root.AddComponent<T>();
		if (_closeButton)
			CloseButton(root.transform, _window.CloseWindow);
		root.SetActive(false);
		return root;
	}

	// A panel on its own canvas, hidden until the game shows it.
	private static GameObject Hidden<T>(string _name) where T : MonoBehaviour
	{
		GameObject root = CanvasRoot(_name);
		root.AddComponent<T>();
		root.SetActive(false);
		return root;
	}

	private static GameObject CanvasRoot(string _name)
	{
		GameObject root = new GameObject(_name);
		root.AddComponent<Canvas>();
		RectTransform rect = (RectTransform)root.transform;
		rect.sizeDelta = new Vector2(UIManager.DEFAULT_WIDTH, UIManager.DEFAULT_HEIGHT);
		root.AddComponent<CanvasScaler>();
		return root;
	}

	public static GameObject Ui(string _name, Transform _parent)
	{
		GameObject go = new GameObject(_name);
		go.AddComponent<RectTransform>();
		go.transform.SetParent(_parent, false);
		return go;
	}

	public static Text Label(string _name, Transform _parent, string _text = "")
	{
		Text text = Ui(_name, _parent).AddComponent<Text>();
		text.text = _text;
		return text;
	}

	// A button with its Image and its child "Text", its click wired as the inspector does (a method of a
	// component inside a prefab stays pointed at the clone's).
	// The child "Text" is made when the button has a label (an icon button has none).
	public static Button Button(string _name, Transform _parent, UnityAction _onClick, string _text = null)
	{
		GameObject go = Ui(_name, _parent);
		SceneFill.Image(go, _name);
		Button button = go.AddComponent<Button>();
		if (_text != null)
			Label(WindowTileIniter.TEXT_UINAME, go.transform, _text);
		if (_onClick != null)
			Engine.AddPersistentListener(button.onClick, _onClick);
		return button;
	}

	public static Button CloseButton(Transform _window, UnityAction _close)
	{
		return Button("CloseButton", _window, _close);
	}

	private static string Env(string _name, string _default)
	{
		string value = Environment.GetEnvironmentVariable(_name);
		// An empty variable counts as unset, so setting GAME_FTP_HOST to nothing still falls back
		// to the default.
		return string.IsNullOrEmpty(value) ? _default : value;
	}
}

// Stand-in of the player's look at the preloader screen: prints its Text, in the form of `screen`, each time it changes.
public class SceneScreenEcho : MonoBehaviour
{
	public Text text;
	private string shown;

	private void Update()
	{
		// Text is printed only when it changes, so a text that stays the same across frames is
		// shown once; a null text field is skipped.
		if (text != null && text.text != shown)
		{
			shown = text.text;
			Console.WriteLine("Text  " + Commands.PathOf(text.gameObject) + ": " + shown);
		}
	}
}
