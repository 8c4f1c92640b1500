/*
 * Describes a buyable machine by its kind and model: the model enum's name becomes the item id and
 * its display text the tile label, while the kind decides whether the machine is unlocked.
 * Placement fields give tile offsets for the machine, its boxes and its staff, and wear fields set
 * degradation, breakdown and repair limits. Buying goes through ValidateBuy, then window closing,
 * then machineManager.BuyMachine.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class MachineDescription : ItemDescription
{
	public enum KindOfMachine
	{
		[EnumDisplayTxt("Пусто")]
		None,
		[EnumDisplayTxt("Токарный станок")]
		Turning,
		[EnumDisplayTxt("Фрезерный станок")]
		Milling,
		[EnumDisplayTxt("Токарный станок с ЧПУ")]
		TurningCNC,
		[EnumDisplayTxt("Плоскошлифовальный станок")]
		FlatGrinding,
		[EnumDisplayTxt("Сверлильный станок")]
		Drilling,
		[EnumDisplayTxt("Круглошлифовальный станок")]
		RoundGrinding,
		[EnumDisplayTxt("Вертикальный обрабатывающий центр")]
		VerticalMachiningCenter,
		[EnumDisplayTxt("Токарно-карусельный обрабатывающий центр")]
		LatheBoringMachiningCenter,
		[EnumDisplayTxt("Горизонтально-расточной станок")]
		HorizontalBoringMachine,
		[EnumDisplayTxt("Листогиб")]
		SheetPress,
		[EnumDisplayTxt("Пятиосевой обрабатывающий центр")]
		FiveAxialMachiningCenter,
		[EnumDisplayTxt("Станок лазерной резки")]
		LaserCuttingMachine,
		[EnumDisplayTxt("Кривошипный пресс")]
		CrankPress,
		[EnumDisplayTxt("Ленточнопильный станок")]
		BandSawMachine,
	};

	/// <summary>
	/// Each member's ToString() is the machine's item id and icon file name, so renaming a member
	/// changes both.
	/// </summary>
	public enum TypeOfMachine
	{
        [EnumDisplayTxt("Пусто")]
		None,
        [EnumDisplayTxt("16к20")]
        m16k20,
        [EnumDisplayTxt("СТ 16к20")]
        CT16k20,
        [EnumDisplayTxt("STM-V")]
        STM_V,
        [EnumDisplayTxt("СТ 16к25")]
        CT16k25,
        [EnumDisplayTxt("STM-H")]
        STM_H,
        [EnumDisplayTxt("PL 1600")]
        SMECPL1600,
        [EnumDisplayTxt("СТ 6180")]
        CT6180,
        [EnumDisplayTxt("ПШ 7140")]
        PSH7140,
        [EnumDisplayTxt("STD 30")]
        STD30,
        [EnumDisplayTxt("КШ 1432")]
        KSH1432,
        [EnumDisplayTxt("STD 40")]
        STD40,
        [EnumDisplayTxt("PL 25")]
        SMECPL25,
        [EnumDisplayTxt("STM-T")]
        STM_T,
        [EnumDisplayTxt("VTM 3")]
        VTM3L,
        [EnumDisplayTxt("СТ 61100")]
        CT61100,
        [EnumDisplayTxt("PL 45")]
        SMECPL45,
        [EnumDisplayTxt("VTM 9")]
        VTM9L,
        [EnumDisplayTxt("STD 50")]
        STD50,
        [EnumDisplayTxt("СТ 61160")]
        CT61160,
        [EnumDisplayTxt("KTM 30")]
        KTM25,
        [EnumDisplayTxt("VTM 15")]
        VTM15L,
        [EnumDisplayTxt("PL 80")]
        SMECPL80,
        [EnumDisplayTxt("TK 611")]
        TK611C,
        [EnumDisplayTxt("ЛГ 67")]
        LG67,
        [EnumDisplayTxt("LCV 500")]
        LCV500,
        [EnumDisplayTxt("V300")]
        V300,
        [EnumDisplayTxt("V700")]
        V700,
        [EnumDisplayTxt("ЛМ 50")]
        LM50,
        [EnumDisplayTxt("КП 30")]
        KP30,
        [EnumDisplayTxt("ЛП 350")]
        LP350,
	};

	public const string RESOURCES_PATH_MACHINE_ICONS = "MachineIcons/";

	/// <summary>
	/// Repair limits by required player level, chosen in InitMaxRepair.
	/// </summary>
	public const float MAX_REPAIR_DEFAULT = 200;
	public const float MAX_REPAIR_5_15 = 2700;
	public const float MAX_REPAIR_15_25 = 10800;
	public const float MAX_REPAIR_OVER_25 = 21600;

	public KindOfMachine kindOfMachine = KindOfMachine.None;
	public TypeOfMachine typeOfMachine = TypeOfMachine.None;
	public int workersLvl;
	public GameObject gameObject;
	public int tileWidth;
	public int tileHeight;
	public Vector2 zeroTilePos = Vector2.zero;
	public Vector2 repairerPos = Vector2.zero;
	/// <summary>
	/// Product and waste boxes both default to x = -1, at y = 0 and y = 1.
	/// </summary>
	public Vector2 boxProductPos = new Vector2(-1, 0);
	public Vector2 boxWastePos = new Vector2(-1, 1);
	public Vector2 offsetWorkerPos = Vector2.zero;
	public Vector2 offsetEngineerPos = new Vector2(-1, -1);
	public float boxSizeProduct = 2000;
	public float boxSizeTrash = 1800;
	public float degradationSpeed = 4f;
	public float breackChance = 1f;
	/// <summary>
	/// 12 * 6000 * 2 evaluates to 144000.
	/// </summary>
	public int lifeTime = 12 * 6000 * 2;
	public float maxRepair = MAX_REPAIR_DEFAULT;

	/// <summary>
	/// Both constructors take the item id from the model's ToString(): TypeOfMachine.CT16k20 gives
	/// id CT16k20, and the tile text comes from ToDescription().
	/// </summary>
	public MachineDescription(KindOfMachine _kindOfMachine, TypeOfMachine _typeOfMachine, GameObject _gameObjectPrefab) : base(_typeOfMachine.ToString()) {
		typeOfMachine = _typeOfMachine;
		kindOfMachine = _kindOfMachine;
		tileTxt = _typeOfMachine.ToDescription();
		gameObject = _gameObjectPrefab;
	}

	/// <summary>
	/// Same as above, but gameObject stays null.
	/// </summary>
	public MachineDescription(KindOfMachine _kindOfMachine, TypeOfMachine _typeOfMachine) : base(_typeOfMachine.ToString()) {
		typeOfMachine = _typeOfMachine;
		kindOfMachine = _kindOfMachine;
		tileTxt = _typeOfMachine.ToDescription();
	}

	/// <summary>
	/// Must run after playerLvl is set, because the limit is picked from it: level 7 gives 2700,
	/// level 20 gives 10800 and level 30 gives 21600. A level under 5 leaves maxRepair unchanged,
	/// which is 200 unless something already altered it.
	/// </summary>
	public void InitMaxRepair() {
		if (this.playerLvl >= 5 && this.playerLvl < 15) {
			maxRepair = MAX_REPAIR_5_15;
		}
		else if (this.playerLvl >= 15 && this.playerLvl < 25) {
			maxRepair = MAX_REPAIR_15_25;
		}
		else if (this.playerLvl >= 25) {
			maxRepair = MAX_REPAIR_OVER_25;
		}
	}

	public override string ResourcesPath() {
		return RESOURCES_PATH_MACHINE_ICONS;
	}

	public override bool BuyMethod(Singleton.Currency _currency) {
		return Singleton.Instance.machineManager.BuyMachine(this, _currency);
	}

	/// <summary>
	/// The listener checks funds first. On success it closes the tile's parent window, or all
	/// windows when no tile initer is given, before BuyMachine runs, so a failed check leaves the
	/// windows open and buys nothing.
	/// </summary>
	public override void AddShopTileButtonListeners(Button _button, WindowTileIniter _shopTileIniter, Singleton.Currency _currency) {
		_button.onClick.AddListener(delegate() {
			if (Singleton.Instance.gameManager.ValidateBuy(this, _currency, "Недостаточно денег для покупки станка")) {
				if (_shopTileIniter) {
					_shopTileIniter.CloseParentWindow();
				} else {
					UIManager.CloseAllWindows();
				}
				this.BuyMethod(_currency);
			}
		});

	}

	/// <summary>
	/// Unknown man types log an error and return Vector2.zero. The repairer stands one tile further
	/// along x than the worker, so with the default zero worker offset it gets (-1, 0).
	/// </summary>
	public Vector2 OffsetManPos(ManState.ManType _manType) {
		Vector2 ret = Vector2.zero;
		switch (_manType) {
		case ManState.ManType.Worker:
			ret = offsetWorkerPos;
			break;
		case ManState.ManType.Engineer:
			ret = offsetEngineerPos;
			break;
		case ManState.ManType.Repairer:
			ret = offsetWorkerPos + new Vector2(-1, 0);
			break;
		default:
			Debug.LogError(string.Format("OffsetManPos Неизвестный тип рабочего {0}", _manType));
			break;
		}
		return ret;
	}

	public override bool IsAvailable() {
		bool isAvailable = base.IsAvailable();
		// A spec offer is available regardless of level or unlocked kinds. Otherwise the level
		// check must pass and the kind must be in availableKindsOfMachine.
		isAvailable = isSpecOffer || (isAvailable && Singleton.Instance.gameDataManager.availableKindsOfMachine.Exists(x => x == this.kindOfMachine));
		return isAvailable;
	}

	public override void ShowMainEngineerMessage(bool _visibleBuyButtons = true) {
		base.ShowMainEngineerMessage(_visibleBuyButtons);
		MainEngineerMessageWindowController.Instance.ShowMessage(this, _visibleBuyButtons);
	}

	public override bool ScaleIcon() {
		return false;
	}

	/// <summary>
	/// Spec offers are hidden from the normal listing, even though IsAvailable still returns true
	/// for them.
	/// </summary>
	public override bool Visible()
	{
		return !isSpecOffer;
	}

	/// <summary>
	/// Counts by model, not by kind.
	/// </summary>
	public override int CountItemAivailable()
	{
		return MachineManager.CountMachines(typeOfMachine);
	}
}
