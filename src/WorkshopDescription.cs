/*
 * Describes a buyable workshop item. A shop tile click and BuyMethod both lead to BuyWorkshop,
 * which validates funds and asks for confirmation; only the confirm action runs DoBuy, which
 * records a new workshop state with the next id, charges the price and switches to the workshop
 * list.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System;

public class WorkshopDescription : ItemDescription
{
	public enum Type {
		[EnumDisplayTxt("Стандартный цех")]
		DefaultWorkshop,
		[EnumDisplayTxt("Премиум цех")]
		PremiumWorkshop,
	}

	protected Type typeOfWorkshop;
	public bool isPremium;
	public float constructingTime = 172800;

	public const string RESOURCES_PATH_WORKSHOP_ICONS = "WorkshopIcons/";

	public WorkshopDescription(Type _typeOfWorkshop) : base(_typeOfWorkshop.ToString())
	{
		typeOfWorkshop = _typeOfWorkshop;
		tileTxt = _typeOfWorkshop.ToDescription();
	}

	public Type TypeOfWorkshop {
		get {
			return typeOfWorkshop;
		}
	}

	public override string ResourcesPath()
	{
		return RESOURCES_PATH_WORKSHOP_ICONS;
	}

	public override bool BuyMethod(Singleton.Currency _currency)
	{
		return BuyWorkshop(_currency);
	}

	public override void AddShopTileButtonListeners(Button _button, WindowTileIniter _shopTileIniter, Singleton.Currency _currency)
	{
		_button.onClick.AddListener(() => {
			if(Singleton.Instance.gameManager.ValidateBuy(this, _currency, "Недостаточно денег для покупки цеха")) {
				BuyMethod(_currency);
			}
		});
	}

	/// <summary>
	/// The workshop is added and paid for before the windows change and ProcessAllActive runs.
	/// </summary>
	protected void DoBuy(Singleton.Currency _currency)
	{
		Singleton.Instance.gameDataManager.workshopList.Add (new WorkshopState (Singleton.Instance.gameDataManager.GetNextWorkshopId(), typeOfWorkshop));
		// The price is passed negated, so a cost of 500 goes in as -500.
		Singleton.Instance.gameDataManager.playerState.CommitBuyTrans(_currency, -PriceValue(_currency), 0);
		UIManager.CloseAllWindows();
		Singleton.Instance.uiManager.ShowDefaultWindow((int)WindowDefaultController.DefaultWindowType.WorkshopGoToList);
		PlayersTargetState.ProcessAllActive();
	}

	public bool BuyWorkshop(Singleton.Currency _currency)
		{
		// True means funds were valid and the dialog was shown, not that the purchase happened;
		// choosing the second button leaves everything unchanged.
		bool res = true;
			// From a shop tile this is the second funds check, after the listener's own.
			if (Singleton.Instance.gameManager.ValidateBuy (this, _currency, "Недостаточно денег для покупки цеха")) {
				InfoActionDialogController.Instance ().ShowDialog (
				String.Format( "Вы действительно хотите купить {0}?", typeOfWorkshop.ToDescription()),
				"Да",
				"Нет",
				() =>
				{
					DoBuy(_currency);
				}, null
				);
			} else {
				res = false;
			}

			return res;
		}

	public override void ShowInfo()
	{
		base.ShowInfo();
		
		// Initializes only the first active info panel found; inactive panels are skipped.
		foreach(DefaultInfoPanelController defaultInfoPanel in GameObject.FindObjectsOfType<DefaultInfoPanelController>()){
			if(defaultInfoPanel.gameObject.activeSelf == true){
				defaultInfoPanel.InitFromItemDescription(this);
				break;
			}
		}
	}

	public override void ShowMainEngineerMessage(bool _visibleBuyButtons = true)
	{
		// Large screens show the info panel; smaller ones show the main engineer message for this
		// workshop.
		if (UIManager.IsBigScreen () == true) {
			ShowInfo();
		} else {
			base.ShowMainEngineerMessage (_visibleBuyButtons);
			MainEngineerMessageWindowController.Instance.ShowMessage(this, _visibleBuyButtons);
		}
	}
}
