/// <summary>
/// Grants an Exp reward once the StorePipe research has status Finished. The constructor sets the
/// target type and the Exp profit type, and the overrides return 100 Exp, level 25 and the
/// completion text.
/// </summary>
[System.Serializable]
public class PlayersTargetState_GetResearchStore3 : PlayersTargetStateLvl 
{
	public PlayersTargetState_GetResearchStore3 (string _itemId)
		:base(_itemId)
	{
		type = PlayersTargetState.TargetType.GetResearchStore3;
		profitType = PlayersTargetState.ProfitType.Exp;
	}

	public override int ProfitValue(){ return 100; }
	public override int PlayersLvl() { return 25; }
	public override string ActivateTxt(){ return string.Empty; }

	public override bool ValidateDone()
	{
		// The research checked is StorePipe, not one named after the class. CurrentStatus is read
		// from the Find result directly, so researchList must contain a StorePipe entry.
		return Singleton.Instance.gameDataManager.researchList.Find(x=>x.ResearchType == ResearchDescription.ResearchType.StorePipe).CurrentStatus == ResearchState.Status.Finished;
	}
	public override string CompleteTxt()
	{
		return "Здорово! Исследование «+3 дополнительных слота» выполнено и теперь вы можете купить ещё 3 дополнительных слота на складе материалов.";
	}
}
