/*
 * Describes a hirable employee identified by type and level: the pair forms the item id, which
 * also locates the icon and lets the static Find methods look the description up in emplAllList.
 * Buying shows a confirmation dialog whose action calls hrManager.RecruitMan, and helper methods
 * format salary, defect and efficiency values for display.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ManDescription : ItemDescription
{
	public const string RESOURCES_PATH_MAN_ICONS = "ManIcons/";

	/// <summary>
	/// Repair speeds for levels 0 to 3; repairSpeed starts at the level 0 value.
	/// </summary>
	public const float REPAIR_SPEED_LVL_0 = 1f;
	public const float REPAIR_SPEED_LVL_1 = 3f;
	public const float REPAIR_SPEED_LVL_2 = 6f;
	public const float REPAIR_SPEED_LVL_3 = 10f;

	public Singleton.Currency salaryCurrency;
	protected ManState.ManType manType;
	protected int lvl;
	public GameObject prefab;

	public float efficiency;
	public float defects;
	public float lvlUpExp;
	public float repairSpeed = REPAIR_SPEED_LVL_0;

	public int Lvl {
		get { return lvl; }
	}

	public ManState.ManType ManType {
		get { return manType; }
	}

	public ManDescription(GameObject _prefab, ManState.ManType _manType, int _lvl) : base(GetManItemId(_manType, _lvl)) {
		prefab = _prefab;
		manType = _manType;
		lvl = _lvl;
	}

	/// <summary>
	/// The level is formatted with no decimals and no padding, so Worker with level 2 gives
	/// Worker2.
	/// </summary>
	public static string GetManItemId(ManState.ManType _manType, int _lvl) {
		return _manType.ToString() + _lvl.ToString("0");
	}

	public override string ResourcesPath() {
		return RESOURCES_PATH_MAN_ICONS;
	}

	/// <summary>
	/// Returns true as soon as the dialog is shown. The hire happens only if the confirm action
	/// runs, and declining does nothing.
	/// </summary>
	public override bool BuyMethod(Singleton.Currency _currency) {
		InfoActionDialogController.Instance().ShowDialog("Вы действительно хотите нанять сотрудника?", "Да", "Нет", 
			()=> { Singleton.Instance.hrManager.RecruitMan(this, true, true); });
		return true;
	}

	public override void AddShopTileButtonListeners(Button _button, WindowTileIniter _shopTileIniter, Singleton.Currency _currency) {
		_button.onClick.AddListener(delegate() {
			if (Singleton.Instance.gameManager.ValidateBuy(this, _currency, "Недостаточно денег для наима сотрудника")) {
				this.BuyMethod(_currency);
			}
		});
	}

	/// <summary>
	/// Uses the recruit tile by default instead of the base buy-item tile; only OrderInfoItem
	/// switches to the order-info tile.
	/// </summary>
	public override GameObject GetTilePrefab(ItemPrefabType _prefabType = ItemPrefabType.Default) {
		GameObject prefabTile = Singleton.Instance.uiManager.prefabWindowTileRecruitMan;
		if (_prefabType == ItemPrefabType.OrderInfoItem) {
			prefabTile = Singleton.Instance.uiManager.prefabWindowTileOrderInfoItem;
		}
		return prefabTile;
	}

	public string GetSalaryUnitText() {
		return string.Format("{0}/день", salaryCurrency.ToDescription());
	}

	public override void ShowMainEngineerMessage(bool _visibleBuyButtons = true) {
		base.ShowMainEngineerMessage(_visibleBuyButtons);
		MainEngineerMessageWindowController.Instance.ShowMessage(this, _visibleBuyButtons);
	}

	public string SalaryText() {
		return string.Format("{0} {1}", PriceValue(salaryCurrency), GetSalaryUnitText());
	}

	/// <summary>
	/// defects and efficiency are fractions shown as whole percents, so 0.12 becomes 12%.
	/// </summary>
	public string DefectsPrcentText() {
		return string.Format("{0}%", (defects * 100).ToString("0"));
	}

	public float EfficiencyPercent() {
		return efficiency * 100;
	}

	public string EfficiencyPercentStr() {
		return string.Format("{0}%", EfficiencyPercent().ToString("0"));
	}

	public static ManDescription Find(ManState.ManType _manType, int _lvl, bool _showErrors = true) {
		string manId = GetManItemId(_manType, _lvl);
		// The cast assumes emplAllList holds only ManDescription entries; a miss returns null and
		// logs an error only with _showErrors.
		ManDescription manDesc = (ManDescription)Singleton.Instance.emplAllList.Find(x => x.ItemId == manId);
		if (_showErrors && manDesc == null) {
			Debug.LogError(string.Format("Сотрудник {0} не найден", manId));
		}
		return manDesc;
	}

	/// <summary>
	/// Same lookup as the type-and-level overload, for an id already built by GetManItemId.
	/// </summary>
	public static ManDescription Find(string _manId, bool _showErrors = true) {
		ManDescription manDesc = (ManDescription)Singleton.Instance.emplAllList.Find(x => x.ItemId == _manId);
		if (_showErrors && manDesc == null) {
			Debug.LogError(string.Format("Сотрудник {0} не найден", _manId));
		}
		return manDesc;
	}
}
