using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Base of every popup window: shows and closes it, builds one tab button per WindowTab in tabList
/// and shows the content of the active tab under contentPlace. While the window is open the camera
/// pans only if camIsMoveble is set.
/// </summary>
public class WindowController : MonoBehaviour
{
	// родитель содержимого вкладок
	public GameObject contentPlace;
	// родитель кнопок вкладок
	public GameObject tabButtonPlace;
	// префаб кнопки вкладки (Button, Image и TabButtonIniter)
	public GameObject prefabTabButton;

	/// <summary>
	/// When set, closing the window goes back to the workshop that was current when it was shown.
	/// </summary>
	public bool back2CurrentWorkshop;

	protected bool camIsMoveble;
	protected List<WindowTab> tabList = new List<WindowTab>();
	protected int activeTabNum;

	// показано ли окно (созданное из префаба окно активно ещё до первого показа)
	protected bool isShown;
	protected bool camIsMovebleBeforeShow;
	protected string currentWorkshopId;

	protected virtual void Start()
	{
	}

	protected virtual void Update()
	{
	}

	/// <summary>
	/// Shows the window and rebuilds its tabs; tab _activeTabNum is opened.
	/// </summary>
	protected virtual void ShowWindow(int _activeTabNum = 0)
	{
		if (!isShown)
		{
			camIsMovebleBeforeShow = Singleton.Instance.camIsMoveble;
			isShown = true;
		}
		Singleton.Instance.camIsMoveble = camIsMoveble;
		gameObject.SetActive(true);

		activeTabNum = _activeTabNum;
		ClearTabs();
		InitTabs();
	}

	/// <summary>
	/// Builds a tab button for every tab in tabList and opens the active tab.
	/// </summary>
	public virtual void InitTabs()
	{
		if (back2CurrentWorkshop && currentWorkshopId == null)
		{
			currentWorkshopId = Singleton.Instance.gameDataManager.curWorkshopId;
		}

		for (int i = 0; i < tabList.Count; i++)
		{
			WindowTab windowTab = tabList[i];
			windowTab.tabNum = i;
			windowTab.tabButton = Singleton.Instance.gameManager.InstantiateUIObject(prefabTabButton);
			windowTab.tabButton.transform.SetParent(tabButtonPlace.transform, false);
			windowTab.tabButton.SetActive(true);
			windowTab.tabButton.GetComponent<TabButtonIniter>().Init(windowTab.iconResourcePath, windowTab.tabId);
			windowTab.tabButton.GetComponent<Button>().onClick.AddListener(() => ActivateTab(windowTab.tabNum));
		}

		if (tabList.Count > 0)
		{
			ActivateTab(activeTabNum);
		}
	}

	protected void ActivateTab(int _tabNum)
	{
		foreach (WindowTab windowTab in tabList)
		{
			if (windowTab.tabNum != _tabNum)
			{
				windowTab.Deactivate();
			}
		}
		activeTabNum = _tabNum;
		tabList[_tabNum].Activate();
	}

	/// <summary>
	/// Removes the tab buttons and tab contents of the last showing, so tabList can be filled anew.
	/// </summary>
	protected void ClearTabs()
	{
		if (tabList.Count > 0)
		{
			foreach (WindowTab windowTab in tabList)
			{
				Singleton.Instance.gameManager.DestroyGOUI(windowTab.tabButton);
			}
			for (int i = contentPlace.transform.childCount - 1; i >= 0; i--)
			{
				GameObject content = contentPlace.transform.GetChild(i).gameObject;
				if (content.GetComponent<WindowContentController>())
				{
					content.SetActive(false);
					Singleton.Instance.gameManager.DestroyGOUI(content);
				}
			}
			tabList.Clear();
		}
	}

	/// <summary>
	/// Hides the window and gives the camera back the state it had before, unless something else
	/// changed it meanwhile; with back2CurrentWorkshop it goes back to the workshop it was shown in.
	/// </summary>
	public virtual void CloseWindow()
	{
		gameObject.SetActive(false);
		if (isShown)
		{
			isShown = false;
			if (Singleton.Instance.camIsMoveble == camIsMoveble)
			{
				Singleton.Instance.camIsMoveble = camIsMovebleBeforeShow;
			}
			if (back2CurrentWorkshop && currentWorkshopId != null && currentWorkshopId != Singleton.Instance.gameDataManager.curWorkshopId)
			{
				Singleton.Instance.gameManager.GoToWorkshop(currentWorkshopId, false);
			}
		}
		currentWorkshopId = null;
	}
}
