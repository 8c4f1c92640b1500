/*
 * Goal from level 35 worth 250 experience, with no activation text. It counts as done once the
 * LatheBoringMachiningCenter research has finished, and its completion message says that these
 * lathes can now be bought in the shop.
 */
using UnityEngine;
using UnityEngine.Assertions;
using System;

/// <summary>
/// Получить исследование токарного станка и оборудования быстрорежущих
/// </summary>
[System.Serializable]
public class PlayersTargetState_GetResearchLatheBoringMachiningCenter : PlayersTargetStateLvl
{
    public PlayersTargetState_GetResearchLatheBoringMachiningCenter(string _itemId) : base (_itemId)
    {
        type = PlayersTargetState.TargetType.GetResearchLatheBoringMachiningCenter;
        profitType = PlayersTargetState.ProfitType.Exp;
    }
    public override int ProfitValue()
    {
        return 250;
    }
    public override int PlayersLvl()
    {
        return 35;
    }
    public override string ActivateTxt()
    {
        return string.Empty;
    }
    public override bool ValidateDone()
    {
        // The research list must contain an entry of this type. Otherwise Find returns null and
        // reading CurrentStatus throws.
        return Singleton.Instance.gameDataManager.researchList.Find(x => x.ResearchType == ResearchDescription.ResearchType.LatheBoringMachiningCenter).CurrentStatus == ResearchState.Status.Finished;
    }
    public override string CompleteTxt()
    {
        return "Отличная новость! Токарно-карусельные станки доступны для покупки в магазине.";
    }
}
