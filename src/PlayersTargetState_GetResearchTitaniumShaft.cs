/// <summary>
/// Grants an Exp reward once the TitaniumShaft research has status Finished. The constructor sets
/// the target type and the Exp profit type, and the overrides return 100 Exp, level 25 and the
/// completion text.
/// </summary>
[System.Serializable]
public class PlayersTargetState_GetResearchTitaniumShaft : PlayersTargetStateLvl 
{
	public PlayersTargetState_GetResearchTitaniumShaft (string _itemId)
		:base(_itemId)
	{
		type = PlayersTargetState.TargetType.GetResearchTitaniumShaft;
		profitType = PlayersTargetState.ProfitType.Exp;
	}

	public override int ProfitValue(){ return 100; }
	public override int PlayersLvl() { return 25; }
	public override string ActivateTxt(){ return string.Empty; }

	public override bool ValidateDone()
	{
		// Find takes the first researchList entry of this type, and CurrentStatus is read from it
		// directly, so the list must contain one.
		return Singleton.Instance.gameDataManager.researchList.Find(x=>x.ResearchType == ResearchDescription.ResearchType.TitaniumShaft).CurrentStatus == ResearchState.Status.Finished;
	}
	public override string CompleteTxt()
	{
		return "Отлично! Мы установили титановые валы на все станки и подняли их надёжность на новый уровень. Поломки будут происходить гораздо реже.";
	}
}
