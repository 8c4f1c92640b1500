// Stand-in of the game's Unity prefabs, built by the Player for running the game here: one template (an inactive
// GameObject outside the scene, Engine.MakeTemplate) for every prefab field of the main scene.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Internal;
using UnityEngine.UI;

public class ScenePrefabs
{
	// Prefabs outlive the scenes, as assets do; they are built again only after Engine.Reset.
	private static ScenePrefabs built;

	private readonly List<GameObject> roots = new List<GameObject>();

	public readonly Dictionary<string, GameObject> machines = new Dictionary<string, GameObject>();
	public readonly Dictionary<string, GameObject> staff = new Dictionary<string, GameObject>();

	public GameObject tabButton;
	public GameObject defaultWindow;
	public GameObject content;
	public GameObject contentScrollH;
	public GameObject contentScrollHLow;
	public GameObject contentScrollV;
	public GameObject emplInfoWindowTab;
	public GameObject emplInfoContentPanel;
	public GameObject tileBuyItem;
	public GameObject tileRecruitMan;
	public GameObject tileStoreMaterial;
	public GameObject tileStoreMachine;
	public GameObject tileEnlarger;
	public GameObject tileOrderListAll;
	public GameObject tileOrderListActive;
	public GameObject tileOrderInfoItem;
	public GameObject tileResearchDefault;
	public GameObject tileResearchPremium;
	public GameObject tileEmplList;
	public GameObject tileWorkshopGoTo;
	public GameObject tilePlayersTarget;
	public GameObject tilePlayerStatus;
	public GameObject tileMachineList;
	public GameObject sceneProgressBar;
	public GameObject machineReward;
	public GameObject arrowRight;
	public GameObject arrowLeft;
	public GameObject arrowSmallDown;

	public static ScenePrefabs Get()
	{
		// A destroyed template compares equal to null under Unity's Object equality, so losing any
		// one root rebuilds every template as new objects. A cached set whose roots all survive is
		// returned as it is.
		if (built == null || !built.roots.TrueForAll(r => r != null))
		{
			built = new ScenePrefabs();
			built.Build();
		}
		return built;
	}

	private void Build()
	{
		// Each name here must match a public field Machine_ plus that name on
		// MachineRepositoryIniter, which Scenes.LoadMain sets by reflection.
		foreach (string type in new[] { "CT16k20", "STM_V", "CT16k25", "STM_H", "SMECPL1600", "CT6180", "PSH7140", "STD30", "KSH1432", "STD40",
			"SMECPL25", "STM_T", "VTM3L", "CT61100", "SMECPL45", "VTM9L", "STD50", "CT61160", "KTM25", "VTM15L",
			"SMECPL80", "TK611C", "LG67", "LCV500", "V300", "V700", "LM50", "KP30", "LP350" })
			machines[type] = Machine("Machine_" + type);
		// Levels 0 to 3 give twelve keys, worker0 through repairer3. Scenes.LoadMain looks up each
		// of these keys by name, so a change here must match there, or that dictionary lookup
		// throws.
		for (int lvl = 0; lvl < 4; lvl++)
		{
			staff["worker" + lvl] = Man<WorkerController>("Worker" + lvl);
			staff["engineer" + lvl] = Man<EngineerController>("Engineer" + lvl);
			staff["repairer" + lvl] = Man<RepairerController>("Repairer" + lvl);
		}

		tabButton = Ui("TabButton");
		SceneFill.Image(tabButton, "TabButton");
		tabButton.AddComponent<Button>();
		tabButton.AddComponent<TabButtonIniter>();

		defaultWindow = Ui("WindowDefault");
		defaultWindow.AddComponent<Canvas>();
		WindowDefaultController window = defaultWindow.AddComponent<WindowDefaultController>();
		window.prefabTabButton = tabButton;
		Scenes.CloseButton(defaultWindow.transform, window.CloseWindow);

		content = Ui("WindowContent");
		content.AddComponent<WindowContentMEngineerTxtController>();
		contentScrollH = Ui("WindowContentScrollH");
		contentScrollH.AddComponent<WindowContentScrollHController>();
		contentScrollHLow = Ui("WindowContentScrollHLow");
		contentScrollHLow.AddComponent<WindowContentScrollHController>();
		contentScrollV = Ui("WindowContentScrollV");
		contentScrollV.AddComponent<WindowContentScrollVController>();
		emplInfoWindowTab = Ui("EmplInfoWindowTab");
		emplInfoWindowTab.AddComponent<WindowContentEmplInfoController>();
		emplInfoContentPanel = Ui("EmplInfoContentPanel");
		emplInfoContentPanel.AddComponent<EmplInfoContentPanelController>();

		tileBuyItem = Tile<WindowTileIniterBuyItem>("TileBuyItem");
		tileBuyItem.AddComponent<ColorBlink>();
		InfoButton(tileBuyItem);
		tileRecruitMan = Tile<WindowTileIniterRecruitMan>("TileRecruitMan");
		tileRecruitMan.AddComponent<ColorBlink>();
		InfoButton(tileRecruitMan);
		tileStoreMaterial = Tile<WindowTileIniterStoreMaterial>("TileStoreMaterial");
		tileStoreMachine = Tile<WindowTileIniterStoreMachine>("TileStoreMachine");
		tileEnlarger = Tile<WindowTileIniterBuyItem>("TileEnlarger");
		tileOrderListAll = Tile<WindowTileIniterOrderListAll>("TileOrderListAll");
		tileOrderListActive = Tile<WindowTileIniterOrderListActive>("TileOrderListActive");
		tileOrderInfoItem = Tile<WindowTileIniterOrderInfoItem>("TileOrderInfoItem");
		tileOrderInfoItem.AddComponent<Outline>();
		InfoButton(tileOrderInfoItem);
		tileResearchDefault = Research("TileResearchDefault");
		tileResearchPremium = Research("TileResearchPremium");
		tileEmplList = Tile<WindowTileIniterEmplList>("TileEmplList");
		tilePlayersTarget = Tile<WindowTileIniterPlayersTarget>("TilePlayersTarget");
		tilePlayerStatus = Tile<WindowTileIniterPlayerStatus>("TilePlayerStatus");
		tilePlayerStatus.AddComponent<GrayscaleImage>();

		tileWorkshopGoTo = Tile<WindowTileIniterWorkshopGoTo>("TileWorkshopGoTo");
		WindowTileIniterWorkshopGoTo workshopTile = tileWorkshopGoTo.GetComponent<WindowTileIniterWorkshopGoTo>();
		workshopTile.goToButton = Scenes.Button("GoToButton", tileWorkshopGoTo.transform, workshopTile.GoToWorkshop);
		workshopTile.accelerateButton = Scenes.Button("AccelerateButton", tileWorkshopGoTo.transform, workshopTile.AccelerateConstructing);
		// A built workshop's counts and a building one's progress sit on the two panels the tile swaps.
		workshopTile.doneWorkshopPanel = SceneFill.Image(Scenes.Ui("doneWorkshopPanel", tileWorkshopGoTo.transform), "doneWorkshopPanel");
		workshopTile.constructingWorkshopPanel = SceneFill.Image(Scenes.Ui("constructingWorkshopPanel", tileWorkshopGoTo.transform), "constructingWorkshopPanel");
		workshopTile.workersText = Scenes.Label("workersText", workshopTile.doneWorkshopPanel.transform);
		workshopTile.engineersText = Scenes.Label("engineersText", workshopTile.doneWorkshopPanel.transform);
		workshopTile.machinesText = Scenes.Label("machinesText", workshopTile.doneWorkshopPanel.transform);
		workshopTile.ordersText = Scenes.Label("ordersText", workshopTile.doneWorkshopPanel.transform);
		workshopTile.progressText = Scenes.Label("progressText", workshopTile.constructingWorkshopPanel.transform);
		workshopTile.progressbarFull = SceneFill.Image(Scenes.Ui("progressbarFull", workshopTile.constructingWorkshopPanel.transform), "progressbarFull");

		tileMachineList = Tile<WindowTileIniterMachineList>("TileMachineList");
		WindowTileIniterMachineList machineTile = tileMachineList.GetComponent<WindowTileIniterMachineList>();
		// The empty label makes the child Text that the next line finds. Without a label argument,
		// Find returns null and the GetComponent call on it throws.
		machineTile.manageButton = Scenes.Button("ManageButton", tileMachineList.transform, machineTile.ManageButtonOnClick, "");
		machineTile.manageButtonText = machineTile.manageButton.transform.Find(WindowTileIniter.TEXT_UINAME).GetComponent<Text>();
		Button clearBox = Scenes.Button("ClearBoxButton", tileMachineList.transform, machineTile.ClearBoxOnClick);
		machineTile.boxImage = clearBox.GetComponent<Image>();

		// A progress bar over a machine under repair: a small world-space canvas.
		sceneProgressBar = Ui("SceneProgressBar");
		Canvas barCanvas = sceneProgressBar.AddComponent<Canvas>();
		SceneProgressbar bar = sceneProgressBar.AddComponent<SceneProgressbar>();
		bar.canvas = barCanvas;
		((RectTransform)sceneProgressBar.transform).sizeDelta = new Vector2(1, 0.2f);

		// The coin over a machine with profit to collect.
		machineReward = Root("MachineReward", false);
		SceneFill.Part(machineReward, typeof(SpriteRenderer));
		machineReward.AddComponent<Animator>();
		RewardController reward = machineReward.AddComponent<RewardController>();
		reward.audioSource = machineReward.AddComponent<AudioSource>();
		reward.mainSprite = machineReward;

		arrowRight = Arrow("ArrowRightUI");
		arrowLeft = Arrow("ArrowLeftUI");
		arrowSmallDown = Arrow("ArrowSmallDownUI");

		// SceneFill runs after all the hand wiring because it only fills fields that are still
		// null. Run earlier, it would add blank children for the fields that the lines above set.
		foreach (GameObject root in roots)
			SceneFill.Tree(root);
	}

	// A template root: made a template before anything is added to it.
	private GameObject Root(string _name, bool _ui)
	{
		GameObject go = new GameObject(_name);
		Engine.MakeTemplate(go);
		if (_ui)
			go.AddComponent<RectTransform>();
		roots.Add(go);
		return go;
	}

	private GameObject Ui(string _name)
	{
		return Root(_name, true);
	}

	// A list tile: its Image (the row colour) and its initer.
	private GameObject Tile<T>(string _name) where T : WindowTileIniter
	{
		GameObject tile = Ui(_name);
		SceneFill.Image(tile, _name);
		tile.AddComponent<T>();
		return tile;
	}

	private GameObject Research(string _name)
	{
		GameObject tile = Tile<WindowTileIniterResearch>(_name);
		WindowTileIniterResearch research = tile.GetComponent<WindowTileIniterResearch>();
		Scenes.Button("InfoButton", tile.transform, research.ShowReserchInfo);
		return tile;
	}

	// Tapping the tile shows the main engineer's message about its item.
	private static void InfoButton(GameObject _tile)
	{
		SceneTileInfo info = _tile.AddComponent<SceneTileInfo>();
		info.tile = _tile.GetComponent<WindowTileIniter>();
		Scenes.Button("InfoButton", _tile.transform, info.Show);
	}

	private GameObject Arrow(string _name)
	{
		GameObject arrow = Ui(_name);
		SceneFill.Image(arrow, _name);
		arrow.AddComponent<Animator>();
		arrow.AddComponent<UIArrowController>();
		return arrow;
	}

	// A machine: its sprite (RunAction animator), the tile under it, the two boxes to tap, colliders for the touches.
	private GameObject Machine(string _name)
	{
		GameObject machine = Root(_name, false);
		SceneFill.Part(machine, typeof(SpriteRenderer));
		machine.AddComponent<PolygonCollider2D>();
		MachineController controller = machine.AddComponent<MachineController>();

		controller.backgroundTile = SceneFill.Child(machine, "backgroundTile");
		SceneFill.Part(controller.backgroundTile, typeof(SpriteRenderer));

		controller.machineSprite = SceneFill.Child(machine, "machineSprite");
		SceneFill.Part(controller.machineSprite, typeof(SpriteRenderer));
		controller.machineSprite.AddComponent<PolygonCollider2D>();
		controller.machineSprite.AddComponent<MachineClickHendler>();
		controller.machineAnimator = controller.machineSprite.AddComponent<Animator>();

		controller.boxProduct = Box(machine, "boxProduct", MachineController.BoxType.Product);
		controller.boxTrash = Box(machine, "boxTrash", MachineController.BoxType.Trash);
		return machine;
	}

	private static GameObject Box(GameObject _machine, string _name, MachineController.BoxType _type)
	{
		GameObject box = SceneFill.Child(_machine, _name);
		SceneFill.Part(box, typeof(SpriteRenderer));
		box.AddComponent<PolygonCollider2D>();
		box.AddComponent<MachineBoxController>().boxType = _type;
		return box;
	}

	private GameObject Man<T>(string _name) where T : ManController
	{
		GameObject man = Root(_name, false);
		SceneFill.Part(man, typeof(SpriteRenderer));
		man.AddComponent<Animator>();
		man.AddComponent<T>();
		return man;
	}
}

// Stand-in of the inspector's call from a tile's button to its initer with the argument true (ShowMainEngineerMessage(true)).
public class SceneTileInfo : MonoBehaviour
{
	public WindowTileIniter tile;

	public void Show()
	{
		tile.ShowMainEngineerMessage(true);
	}
}
