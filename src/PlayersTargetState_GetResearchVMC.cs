/// <summary>
/// Grants an Exp reward once the VerticalMachiningCenter research has status Finished. The
/// constructor sets the target type and the Exp profit type, and the overrides return 40 Exp, level
/// 15 and the completion text.
/// </summary>
[System.Serializable]
public class PlayersTargetState_GetResearchVMC : PlayersTargetStateLvl 
{
	public PlayersTargetState_GetResearchVMC (string _itemId)
		:base(_itemId)
	{
		type = PlayersTargetState.TargetType.GetResearchVMC;
		profitType = PlayersTargetState.ProfitType.Exp;
	}

	public override int ProfitValue(){ return 40; }
	public override int PlayersLvl() { return 15; }
	public override string ActivateTxt(){ return string.Empty; }

	public override bool ValidateDone()
	{
		// CurrentStatus is read from the Find result directly, so researchList must contain a
		// VerticalMachiningCenter entry.
		return Singleton.Instance.gameDataManager.researchList.Find(x=>x.ResearchType == ResearchDescription.ResearchType.VerticalMachiningCenter).CurrentStatus == ResearchState.Status.Finished;
	}
	public override string CompleteTxt()
	{
		return "Отличная новость! Вертикальные обрабатывающие центры доступны для покупки в магазине.";
	}
}
