/*
 * Tracks one research, which can only go from None to Started to Finished and back to None. A
 * normal research counts processedTime up to totalTime. A temporary research (isTmp) starts full
 * and counts down, and at zero it finishes and resets to None in the same Update. Changes of
 * status run the description's start and finish actions and can refresh the open research tiles
 * and messages.
 */
using System;
using UnityEngine;
using System.Linq;

[Serializable]
public class ResearchState : SceneObjectState, IUIWindowTile {

	public const string SCENEOBJECTID_PREFIX = "Research_";	
	
	public enum Status {
		None,
		Started,
		Finished
	}

	protected ResearchDescription.ResearchType researchType;
	protected Status status;

	/// <summary>
	/// The research type's name is the item id, and totalTime comes from the description.
	/// </summary>
	public ResearchState (ResearchDescription.ResearchType _researchType):base(_researchType.ToString())
	{
		researchType = _researchType;
		totalTime = ResearchDescription.totalTime;
		InitProcessedTime( ResearchDescription );
	}

	public ResearchDescription ResearchDescription {
		get {
			return (ResearchDescription) ItemDescription;
		}
	}

	public Status CurrentStatus {
		get {
			return status;
		}
	}

	public ResearchDescription.ResearchType ResearchType {
		get {
			return researchType;
		}
	}

	public override string SceneObjectIdPrefix()
	{
		return SCENEOBJECTID_PREFIX;
	}

	protected void InitProcessedTime(ResearchDescription _researchDescription)
	{
		// A temporary research starts at totalTime because IncProcessedTime counts it down.
		if (_researchDescription.isTmp) {
			processedTime = totalTime;
		} else {
			processedTime = 0;
		}
		lastTickTime = System.DateTime.Now;
	}

	#region ##### implement IUIWindowTile

	public ItemDescription GetItemDescription()
	{
		return ItemDescription;
	}

	public GameObject GetTilePrefab(ItemDescription.ItemPrefabType _prefabType = ItemDescription.ItemPrefabType.Default)
	{
		GameObject result = Singleton.Instance.uiManager.prefabWindowTileResearchDefault;
		switch (_prefabType) {
			case ItemDescription.ItemPrefabType.PremiumResearch:
				result = Singleton.Instance.uiManager.prefabWindowTileResearchPremium;
			break;
		}
		return result;
	}

	public SceneObjectState GetSceneObjectState()
	{
		return this;
	}

	public bool Visible()
	{
		return true;
	}
	#endregion

	/// <summary>
	/// A transition that ValidateChangeStatus rejects is logged and ignored, for example Started to
	/// None. Starting resets processedTime and lastTickTime.
	/// </summary>
	public void SetStatus(Status _newStatus, bool _updateWindowTile = false)
	{
		if (!ValidateChangeStatus(status, _newStatus)) {
			Debug.LogError(string.Format("Невозможно изменить статус исследования с {0} на {1}", status.ToDescription(), _newStatus.ToDescription()));
			return;
		}
		status = _newStatus;
		switch (status) {
		case Status.Started:			
			InitProcessedTime( ResearchDescription );
			ResearchDescription.StartAction();
			break;
		case Status.Finished:
			ResearchDescription.FinishAction();
			PlayersTargetState.ProcessAllActive();
			break;
		}
		// When asked, looks up the research tiles and message controllers in the scene and
		// refreshes only those bound to this research.
		if (_updateWindowTile && UnityEngine.Object.FindObjectOfType<WindowTileIniterResearch>()) {
			foreach (WindowTileIniterResearch researchTile in UnityEngine.Object.FindObjectsOfType<WindowTileIniterResearch>().ToList().FindAll((x) => x.ResearchState == this)) {
				researchTile.InitViewByState();
			}
		}
		if (_updateWindowTile && UnityEngine.Object.FindObjectOfType<MEMessageResearchController>()) {
			foreach (MEMessageResearchController researchMessage in UnityEngine.Object.FindObjectsOfType<MEMessageResearchController>().ToList().FindAll((x) => x.ResearchState == this)) {
				researchMessage.InitViewByState();
			}
		}
	}

	public bool ValidateChangeStatus(Status _oldStatus, Status _newStatus)
	{
		var result = false;
		if (((_oldStatus == Status.None) && (_newStatus == Status.Started)) ||	//можно запустить
			((_oldStatus == Status.Started) && (_newStatus == Status.Finished)) ||	//можно закончить	
			((_oldStatus == Status.Finished) && (_newStatus == Status.None))) {	//можно сбросить статус после окончания
			result = true;
		}
		return result;
	}

	public override void Update (float _deltaTime, float _preProcessedTime)
	{
		base.Update (_deltaTime, _preProcessedTime);
		if (status != Status.Started) {
			return;
		}
		//если это временное исследование, то оно заканчивается по времени в обратном направлении
		if (ResearchDescription.isTmp) {
			// Finished and then None are set at once, so the research can be started again.
			if (processedTime <= 0) {
				SetStatus(Status.Finished, true);
				SetStatus(Status.None, true);
			}
		} else if (processedTime >= totalTime) {
			SetStatus(Status.Finished, true);
		}
	}

	public override void IncProcessedTime(float _deltaTime)
	{
		if (ResearchDescription.isTmp) {
			processedTime -= _deltaTime;
		} else {
			processedTime += _deltaTime;
		}
	}

	/// <summary>
	/// A temporary research shows its remaining processedTime, cut to whole seconds. Any other
	/// research uses TimeLeftInt.
	/// </summary>
	public int GetProcessedTime4WindowTile()
	{
		var result = TimeLeftInt();
		if (ResearchDescription.isTmp) {
			result = (int) ProcessedTime;
		}
		return result;
	}
}
