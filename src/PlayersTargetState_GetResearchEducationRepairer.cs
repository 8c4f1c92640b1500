/// <summary>
/// Grants an Exp reward once the EducationRepairer research has status Finished. The constructor
/// sets the target type and the Exp profit type, and the overrides return 40 Exp, level 15 and the
/// completion text.
/// </summary>
[System.Serializable]
public class PlayersTargetState_GetResearchEducationRepairer : PlayersTargetStateLvl 
{
	public PlayersTargetState_GetResearchEducationRepairer (string _itemId)
		:base(_itemId)
	{
		type = PlayersTargetState.TargetType.GetResearchEducationRepairer;
		profitType = PlayersTargetState.ProfitType.Exp;
	}

	public override int ProfitValue(){ return 40; }
	public override int PlayersLvl() { return 15; }
	public override string ActivateTxt(){ return string.Empty; }

	public override bool ValidateDone()
	{
		// Find takes the first researchList entry of this type, and CurrentStatus is read from it
		// directly, so the list must contain one.
		return Singleton.Instance.gameDataManager.researchList.Find(x=>x.ResearchType == ResearchDescription.ResearchType.EducationRepairer).CurrentStatus == ResearchState.Status.Finished;
	}
	public override string CompleteTxt()
	{
		return "Цель достигнута! Все ремонтники нашего завода прошли курсы повышения квалификации, это позволило повысить их производительность.";
	}
}
