/*
 * Fills the research info panel from a ResearchDescription and an optional ResearchState. InitView
 * sets the buttons, icon, lock and texts, then InitViewByState switches the layout by status. None
 * shows both buy buttons. Started shows the progress bar. Finished shows the done text. Update
 * fills the progress bar and time text only while that bar is visible.
 */
using UnityEngine;
using UnityEngine.UI;

public class MEMessageResearchController : MEMessageContentController
{
	//Компоненты 
	public Text researchTypeText;
	public Text researchDescriptionText;
	public Text doneTxt;
	public Image progressBackGround;
	public Image progressFull;
	public Text progressText;
	public Text needPlayerLvlText;
	public Text expUpText;

	
	protected ResearchState researchState;
	protected ResearchDescription researchDescription;

	public ResearchState ResearchState {
		get {
			return this.researchState;
		}
	}

	public override void InitView(
		ItemDescription _itemDescription
		,bool _visibleBuyButtons = true
		,SceneObjectState _sceneObjectState = null)
	{
		base.InitView(_itemDescription, _visibleBuyButtons, _sceneObjectState);

		this.researchDescription = (ResearchDescription)_itemDescription;
		this.researchState = (ResearchState)_sceneObjectState;

		InitBuyButtons(this.researchDescription);
		InitItemIcon(this.researchDescription, _itemDescription.ScaleIcon());

		LockTile(!this.researchDescription.IsAvailable());

		researchTypeText.text = researchDescription.tileTxt;
		researchDescriptionText.text = researchDescription.description;
		needPlayerLvlText.text = this.researchDescription.PlayerLvlStrNotZero();
		expUpText.text = this.researchDescription.ExpUpStr();

		InitViewByState();
	}

	public void InitViewByState()
	{
		// The state is optional, and with null the layout is left as InitView set it.
		if (this.researchState == null)
		{
			return;
		}

		switch (this.researchState.CurrentStatus)
		{
		case ResearchState.Status.None:
			this.buyRUBButton.gameObject.SetActive(true);
			this.buyGoldButton.gameObject.SetActive(true);
			this.doneTxt.gameObject.SetActive(false);
			this.progressBackGround.gameObject.SetActive(false);
			break;
		case ResearchState.Status.Started:
			this.buyRUBButton.gameObject.SetActive(false);
			this.buyGoldButton.gameObject.SetActive(false);
			this.doneTxt.gameObject.SetActive(false);
			this.progressBackGround.gameObject.SetActive(true);
			break;
		case ResearchState.Status.Finished:
			this.buyRUBButton.gameObject.SetActive(false);
			this.buyGoldButton.gameObject.SetActive(false);
			this.doneTxt.gameObject.SetActive(true);
			this.progressBackGround.gameObject.SetActive(false);
			break;
		}

		// Buy buttons and the lock are rebuilt after the switch. InitViewByState is public, so it
		// can refresh the panel when the status changes.
		InitBuyButtons(this.researchDescription);

		LockTile(!this.researchDescription.IsAvailable());
	}

	protected override void Update ()
	{

		base.Update();

		// The progress background is active only in the Started branch, so the bar updates only
		// while research runs.
		if (this.progressBackGround.gameObject.activeSelf)
		{
			// fillAmount takes the ratio of processed time to total time.
			this.progressFull.fillAmount = this.ResearchState.ProcessedTime / this.ResearchState.TotalTime;

			this.progressText.text = UIManager.Int2TimeStr(this.ResearchState.GetProcessedTime4WindowTile());
		}
	}
}
