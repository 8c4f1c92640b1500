/// <summary>
/// Grants an Exp reward once the EducationMainEngineer research has status Finished. The
/// constructor sets the target type and the Exp profit type, and the overrides return 250 Exp,
/// level 35 and the completion text.
/// </summary>
[System.Serializable]
public class PlayersTargetState_GetResearchEducationMainEngineer : PlayersTargetStateLvl 
{
	public PlayersTargetState_GetResearchEducationMainEngineer (string _itemId)
		:base(_itemId)
	{
		type = PlayersTargetState.TargetType.GetResearchEducationMainEngineer;
		profitType = PlayersTargetState.ProfitType.Exp;
	}

	public override int ProfitValue(){ return 250; }
	public override int PlayersLvl() { return 35; }
	public override string ActivateTxt(){ return string.Empty; }

	public override bool ValidateDone()
	{
		// Find takes the first researchList entry of this type, and CurrentStatus is read from it
		// directly, so the list must contain one.
		return Singleton.Instance.gameDataManager.researchList.Find(x=>x.ResearchType == ResearchDescription.ResearchType.EducationMainEngineer).CurrentStatus == ResearchState.Status.Finished;
	}
	public override string CompleteTxt()
	{
		return "Цель достигнута! Главный инженер нашего завода прошёл курсы повышения квалификации и внедрил в производство новые технологии. Теперь процент бракованной продукции практически сойдёт на нет.";
	}
}
