/// <summary>
/// Grants an Exp reward once the EducationEngineer research has status Finished. The constructor
/// sets the target type and the Exp profit type, and the overrides return 100 Exp, level 25 and the
/// completion text.
/// </summary>
[System.Serializable]
public class PlayersTargetState_GetResearchEducationEngineer : PlayersTargetStateLvl 
{
	public PlayersTargetState_GetResearchEducationEngineer (string _itemId)
		:base(_itemId)
	{
		type = PlayersTargetState.TargetType.GetResearchEducationEngineer;
		profitType = PlayersTargetState.ProfitType.Exp;
	}

	public override int ProfitValue(){ return 100; }
	public override int PlayersLvl() { return 25; }
	public override string ActivateTxt(){ return string.Empty; }

	public override bool ValidateDone()
	{
		// Find takes the first researchList entry of this type, and CurrentStatus is read from it
		// directly, so the list must contain one.
		return Singleton.Instance.gameDataManager.researchList.Find(x=>x.ResearchType == ResearchDescription.ResearchType.EducationEngineer).CurrentStatus == ResearchState.Status.Finished;
	}
	public override string CompleteTxt()
	{
		return "Цель выполнена! Все инженеры нашего завода прошли курсы повышения квалификации. Это повысит общую производительность и позволит снизить процент бракованной продукции.";
	}
}
