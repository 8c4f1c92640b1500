/*
 * Keeps the saved research list in step with the research catalogue and drives research purchases
 * and timers. States are looked up by research type, and FindOrCreateResearchState adds one only
 * when none of that type exists yet.
 */
using UnityEngine;
using System;

public class ResearchManager
{


	public ResearchManager ()
	{
	}

	/// <summary>
	/// Gives every catalogue entry a state, so later lookups by type find one.
	/// </summary>
	public void InitDefault()
	{

		foreach (ResearchDescription researchDescription in Singleton.Instance.researchItemRepository.itemList) 
		{
			FindOrCreateResearchState(researchDescription);
		}
	}

	public static ResearchState FindOrCreateResearchState (ResearchDescription _researchDescription)
	{

		ResearchState result = Singleton.Instance.gameDataManager.researchList.Find(x => x.ResearchType == _researchDescription.Type);
		if (result == null) {

			result = new ResearchState(_researchDescription.Type);
			Singleton.Instance.gameDataManager.researchList.Add(result);
		}

		return result;
	}

	/// <summary>
	/// Validation comes first and returns false with nothing changed. On success, the research
	/// starts, the price is deducted (passed negated), its experience is granted, and an analytics
	/// event is sent.
	/// </summary>
	public bool BuyResearch(ResearchDescription _researchDescription, Singleton.Currency _currency)
	{

		if (!Singleton.Instance.gameManager.ValidateBuy(_researchDescription, _currency, "Недостаточно денег для финансирования исследования"))
		{
			return false;
		}

		ResearchState researchState = FindOrCreateResearchState(_researchDescription);
		researchState.SetStatus(ResearchState.Status.Started, true);

		Singleton.Instance.gameDataManager.playerState.CommitBuyTrans(_currency, 
		                                                              - _researchDescription.PriceValue(_currency),
		                                                              _researchDescription.expUp);
		
		AnalyticsController.Instance.DoResearchEvent(_researchDescription, _currency);
		return true;
	}

	/// <summary>
	/// FindAll returns a separate list, so IncProcessedTime can change a research's status without
	/// disturbing this loop.
	/// </summary>
	public void UpdateStates()
	{

		foreach (ResearchState researchState in Singleton.Instance.gameDataManager.researchList.FindAll(x => x.CurrentStatus == ResearchState.Status.Started)) 
		{
			researchState.IncProcessedTime(true);
		}
	}
}
