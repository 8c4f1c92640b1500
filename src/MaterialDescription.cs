/*
 * Describes a buyable raw material, one per MaterialType, with the enum name as item id and icon
 * file name. Every material requires player level 2 and grants experience that rises with its
 * position in the enum, and buying hands off to materialManager.BuyMaterialDialog.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class MaterialDescription : ItemDescription {
	public enum MaterialType
	{
		[EnumDisplayTxt("Пусто")]
		None,
		[EnumDisplayTxt("Пруток стальной")]
		SteelRod,
		[EnumDisplayTxt("Пруток алюминиевый")]
		AluminumRod,
		[EnumDisplayTxt("Пруток латунный")]
		BrassRod,
		[EnumDisplayTxt("Пруток медный")]
		CopperRod,
		[EnumDisplayTxt("Шестигранник стальной")]
		SteelHexahedron,
		[EnumDisplayTxt("Шестигранник алюминиевый")]
		AluminumHexahedron,
		[EnumDisplayTxt("Шестигранник латунный")]
		BrassHexahedron,
		[EnumDisplayTxt("Шестигранник медный")]
		CopperHexahedron,
		[EnumDisplayTxt("Квадрат стальной")]
		SteelSquare,
		[EnumDisplayTxt("Квадрат алюминиевый")]
		AluminumSquare,
		[EnumDisplayTxt("Квадрат латунный")]
		BrassSquare,
		[EnumDisplayTxt("Квадрат медный")]
		CopperSquare,
		[EnumDisplayTxt("Листы стальные")]
		SteelSheet,
		[EnumDisplayTxt("Листы алюминиевые")]
		AluminumSheet,
		[EnumDisplayTxt("Листы латунные")]
		BrassSheet,
		[EnumDisplayTxt("Листы медные")]
		CopperSheet,
		[EnumDisplayTxt("Трубы стальные")]
		SteelPipe,
		[EnumDisplayTxt("Трубы алюминиевые")]
		AluminumPipe,
		[EnumDisplayTxt("Трубы латунные")]
		BrassPipe,
		[EnumDisplayTxt("Трубы медные")]
		CopperPipe,
	};

	public MaterialType materialType;

	public const string RESOURCES_PATH_MATERIAL_ICONS = "MaterialIcons/";

	public MaterialDescription(MaterialType _materialType) : base(_materialType.ToString()) {
		materialType = _materialType;
		// The enum order sets the reward: SteelRod at index 1 gives 2 experience and CopperPipe at
		// index 20 gives 21, so reordering members changes these values.
		expUp = (int)_materialType + 1;
		tileTxt = _materialType.ToDescription();
		playerLvl = 2;
	}

	public override string ResourcesPath() {
		return RESOURCES_PATH_MATERIAL_ICONS;
	}

	/// <summary>
	/// Returns true once the dialog is opened, whatever the player then chooses.
	/// </summary>
	public override bool BuyMethod(Singleton.Currency _currency) {
		Singleton.Instance.materialManager.BuyMaterialDialog(this, _currency);
		return true;
	}

	/// <summary>
	/// Unlike the machine and employee listeners, this button calls BuyMethod without a ValidateBuy
	/// check first.
	/// </summary>
	public override void AddShopTileButtonListeners(Button _button, WindowTileIniter _shopTileIniter, Singleton.Currency _currency) {
		_button.onClick.AddListener(delegate() {
			this.BuyMethod(_currency);
		});
	}

	public override void ShowMainEngineerMessage(bool _visibleBuyButtons = true) {
		base.ShowMainEngineerMessage(_visibleBuyButtons);
		MainEngineerMessageWindowController.Instance.ShowMessage(this, _visibleBuyButtons);
	}

	/// <summary>
	/// The base call dispatches back to this class's ShowMainEngineerMessage, so the message window
	/// is shown before PostShowInitMaterialFromOrder runs with the order.
	/// </summary>
	public override void ShowMainEngineerMessageFromOrderInfo(OrderDescription _orderDescription, bool _visibleBuyButtons = true) {
		base.ShowMainEngineerMessageFromOrderInfo(_orderDescription, _visibleBuyButtons);
		MainEngineerMessageWindowController.Instance.PostShowInitMaterialFromOrder(_orderDescription, this);
	}
}
