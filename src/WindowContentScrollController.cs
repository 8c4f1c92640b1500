using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of the scrolling lists of a window tab: builds one tile per visible item of the tab's
/// scrollItemList under scrollContent, then the enlarger tile when the tab has one. The tiles are
/// rebuilt on every Init when the tab needs it; otherwise they are built once and initialised again.
/// </summary>
public abstract class WindowContentScrollController : WindowContentController
{
	// родитель плиток (content у ScrollRect)
	public RectTransform scrollContent;

	protected List<WindowTileIniter> tileList = new List<WindowTileIniter>();
	protected bool tilesBuilt;

	protected WindowTabContentScroll TabContentScroll
	{
		get { return (WindowTabContentScroll)windowTabContent; }
	}

	public override void Init(WindowController _windowController, WindowTabContent _windowTabContent)
	{
		base.Init(_windowController, _windowTabContent);
		if (windowTabContent.needReinit || !tilesBuilt)
		{
			BuildTiles();
		}
		else
		{
			foreach (WindowTileIniter tile in tileList)
			{
				tile.Reset();
				InitTile(tile);
			}
		}
	}

	protected void BuildTiles()
	{
		foreach (WindowTileIniter tile in tileList)
		{
			Singleton.Instance.gameManager.DestroyGOUI(tile.gameObject);
		}
		tileList.Clear();

		WindowTabContentScroll tabContent = TabContentScroll;
		tabContent.scrollItemList.SortList();
		foreach (IUIWindowTile item in tabContent.scrollItemList)
		{
			if (TileVisible(item))
			{
				AddTile(item.GetTilePrefab(tabContent.itemPrefabType), item.GetItemDescription(), item.GetSceneObjectState());
			}
		}

		// Buying a slot through the enlarger tile adds the slot and shows the list again with it.
		EnlargerDescription enlargerDescription = tabContent.enlargerDescription;
		if (enlargerDescription != null)
		{
			enlargerDescription.buyAction = () =>
			{
				enlargerDescription.Enlarge();
				BuildTiles();
			};
			AddTile(enlargerDescription.GetPrefab(), enlargerDescription, null);
		}

		PlaceTiles();
		tilesBuilt = true;
	}

	/// <summary>
	/// The tile gets its window, description and state before Init, and is activated after it, so
	/// its Start runs with everything set.
	/// </summary>
	protected void AddTile(GameObject _prefab, ItemDescription _itemDescription, SceneObjectState _sceneObjectState)
	{
		GameObject tileGO = Singleton.Instance.gameManager.InstantiateUIObject(_prefab);
		tileGO.transform.SetParent(scrollContent, false);
		WindowTileIniter tile = tileGO.GetComponent<WindowTileIniter>();
		tile.SetWindowController(windowController);
		tile.itemDescription = _itemDescription;
		tile.sceneObjectState = _sceneObjectState;
		InitTile(tile);
		tileGO.SetActive(true);
		tileList.Add(tile);
	}

	protected virtual bool TileVisible(IUIWindowTile _item)
	{
		return _item.Visible();
	}

	protected virtual void InitTile(WindowTileIniter _tile)
	{
		_tile.Init();
	}

	/// <summary>
	/// Lays the tiles side by side from the left, scaled for the screen and moved down by the tab's
	/// tileOffsetYPos.
	/// </summary>
	protected virtual void PlaceTiles()
	{
		float scale = UIManager.IsBigScreen() ? TabContentScroll.ScaleTileBigScreen : TabContentScroll.ScaleTileSmallScreen;
		float posX = 0;
		foreach (WindowTileIniter tile in tileList)
		{
			RectTransform rectTransform = (RectTransform)tile.transform;
			rectTransform.localScale = new Vector3(scale, scale, scale);
			rectTransform.anchoredPosition = new Vector2(posX, -TabContentScroll.tileOffsetYPos);
			posX += rectTransform.sizeDelta.x * scale;
		}
		scrollContent.sizeDelta = new Vector2(posX, scrollContent.sizeDelta.y);
	}
}
