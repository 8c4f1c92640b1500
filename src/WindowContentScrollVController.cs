using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Vertical list of a WindowTabContentScrollV: rows one under another in alternating colours, the
/// column headers of titleHeaderSet, the optional top and bottom buttons, the order status header
/// and the salary panel.
/// </summary>
public class WindowContentScrollVController : WindowContentScrollController
{
	// кнопки над и под списком (текст в дочернем объекте "Text")
	public Button topButton;
	public Button botButton;
	// образец заголовка колонки, копируется для каждого заголовка
	public Text titleHeaderText;
	// заголовок состояния заказов (станки, сотрудники, материалы)
	public GameObject headerPanelOrderStatus;
	public SalaryInfoPanelController salaryInfoPanel;

	protected bool titleHeadersInited;

	protected WindowTabContentScrollV TabContentScrollV
	{
		get { return (WindowTabContentScrollV)windowTabContent; }
	}

	public override void Init(WindowController _windowController, WindowTabContent _windowTabContent)
	{
		base.Init(_windowController, _windowTabContent);
		WindowTabContentScrollV tabContent = TabContentScrollV;
		InitButton(topButton, tabContent.TopButtonActivated, tabContent.TopButtonText, tabContent.TopButtonAction);
		InitButton(botButton, tabContent.BotButtonActivated, tabContent.BotButtonText, tabContent.BotButtonAction);
		headerPanelOrderStatus.SetActive(tabContent.headerPanel == WindowTabContentScrollV.HeaderPanel.OrderStatus);
		salaryInfoPanel.gameObject.SetActive(tabContent.showSalaryInfoPanel);
		if (!titleHeadersInited)
		{
			InitTitleHeaders();
		}
		ReinitTileColors();
	}

	protected void InitButton(Button _button, bool _activated, string _text, UnityAction _action)
	{
		_button.gameObject.SetActive(_activated);
		_button.onClick.RemoveAllListeners();
		if (_activated)
		{
			WindowTileIniter.SetTextButtonStc(_button, _text);
			_button.onClick.AddListener(_action);
		}
	}

	protected void InitTitleHeaders()
	{
		foreach (KeyValuePair<string, UIElementIniter> titleHeader in TabContentScrollV.titleHeaderSet)
		{
			GameObject headerGO = Singleton.Instance.gameManager.InstantiateUIObject(titleHeaderText.gameObject);
			headerGO.transform.SetParent(titleHeaderText.transform.parent, false);
			Text header = headerGO.GetComponent<Text>();
			header.text = titleHeader.Key;
			titleHeader.Value.InitRectTransform(header.rectTransform);
			headerGO.SetActive(true);
		}
		titleHeaderText.gameObject.SetActive(false);
		titleHeadersInited = true;
	}

	/// <summary>
	/// Rows one under another, starting TileOffsetY below the top.
	/// </summary>
	protected override void PlaceTiles()
	{
		float posY = TileOffsetY();
		foreach (WindowTileIniter tile in tileList)
		{
			RectTransform rectTransform = (RectTransform)tile.transform;
			rectTransform.anchoredPosition = new Vector2(0, -posY);
			posY += rectTransform.sizeDelta.y;
		}
		scrollContent.sizeDelta = new Vector2(scrollContent.sizeDelta.x, posY);
	}

	protected virtual float TileOffsetY()
	{
		return TabContentScroll.tileOffsetYPos;
	}

	public void HideItemTile(ItemDescription _itemDescription)
	{
		HideTile(tileList.Find(x => x.itemDescription == _itemDescription));
	}

	public void HideStateTile(SceneObjectState _sceneObjectState)
	{
		HideTile(tileList.Find(x => x.sceneObjectState == _sceneObjectState));
	}

	protected void HideTile(WindowTileIniter _tile)
	{
		if (_tile != null)
		{
			tileList.Remove(_tile);
			Singleton.Instance.gameManager.DestroyGOUI(_tile.gameObject);
			PlaceTiles();
		}
	}

	/// <summary>
	/// Even rows get the default tile colour and odd rows stay clear.
	/// </summary>
	public void ReinitTileColors()
	{
		for (int i = 0; i < tileList.Count; i++)
		{
			tileList[i].SetTileColor(i % 2 == 0 ? WindowTileIniter.DEFAULT_COLOR : WindowTileIniter.EMPTY_COLOR);
		}
	}

	/// <summary>
	/// The bottom button follows BotButtonEnable while the list is shown, e.g. pay-all stays off
	/// until someone has a salary debt.
	/// </summary>
	protected virtual void Update()
	{
		if (windowTabContent != null && TabContentScrollV.BotButtonActivated)
		{
			UIManager.SetButtonInteractable(botButton, TabContentScrollV.BotButtonEnable());
		}
	}
}
