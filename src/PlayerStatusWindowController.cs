/*
 * Shows the player's statuses in a vertical scroll list that is scrolled to the current status.
 * ShowWindow passes the tile offset to scrollVlow and builds the list. It then stops the status
 * text animation on the info panel, caches the ScrollRect and shows the base window; any exception
 * is logged, not rethrown. InitScrollList builds the list content from PlayerStatusManager only on
 * its first call, but binds scrollVlow and scrolls to the current status on every call. On its
 * first call after the ScrollRect is cached, OnScrollingStatusScroll halts the scroll's inertia
 * and scrolls to the current status again.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerStatusWindowController : WindowController {
	public float tileOffsetY;
	public WindowContentScrollVLowController scrollVlow;
	protected bool statusScrollListIsIniter = false;

	protected ScrollRect scrollRectStatus;
	protected bool scrollStatusIsInited = false;

	WindowTabContentScrollV windowTabContentScrollV = new WindowTabContentScrollV();


	private static PlayerStatusWindowController instance;
	public static PlayerStatusWindowController Instance {
		get {
			if (!instance) {
				instance = Resources.FindObjectsOfTypeAll<PlayerStatusWindowController> ()[0];
			}
			return instance;
		}
	}
		
	public void ShowPlayerStatusWindow() {
		ShowWindow (0);
	}

	protected void ActivateStatusTab() {
		
		InitScrollList ();
	}

	protected override void ShowWindow(int _activeTabNum = 0) {
		try {
		
			scrollVlow.tileOffetY = tileOffsetY;

			ActivateStatusTab();

			InfoPanelController.Instance ().PlayerStatusTextAnimationEnable (false);
			if (!scrollRectStatus)
				scrollRectStatus = scrollVlow.scrollView.GetComponent <ScrollRect> ();

			base.ShowWindow (_activeTabNum);
		}
		catch {
			Debug.LogError("PlayerStatusWindowController.ShowWindow() error");
		}

	}

	public void InitScrollList() {
		try {
			if (!statusScrollListIsIniter) {
				windowTabContentScrollV.scrollItemList = new WindowTileListScrollPlayerStatus ();
				windowTabContentScrollV.scrollItemList.InitFromList (PlayerStatusManager.Instance.PlayerStatusList);

				windowTabContentScrollV.needReinit = false;

				statusScrollListIsIniter = true;
			}

			scrollVlow.Init (this, windowTabContentScrollV);
			// The current status value is cast to int and passed as the position to scroll to.
			scrollVlow.SetScrollPosition ((int)PlayerStatusManager.Instance.CurrentStatus);
		}
		catch {
			Debug.LogError("PlayerStatusWindowController.InitScrollList() error");
		}
	}

	public void OnScrollingStatusScroll() {
		try {
			//решение +020 странного поведения ScrollRect
			if (!scrollStatusIsInited && scrollRectStatus) {
				scrollRectStatus.StopMovement (); 

				scrollStatusIsInited = true;
				scrollVlow.SetScrollPosition ((int)PlayerStatusManager.Instance.CurrentStatus);
			}
		}
		catch {
			Debug.LogError("PlayerStatusWindowController.OnScrollingStatusScroll() error");
		}	
	}
}
