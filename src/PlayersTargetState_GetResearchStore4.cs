/// <summary>
/// Grants an Exp reward once the StoreSpecial research has status Finished. The constructor sets
/// the target type and the Exp profit type, and the overrides return 250 Exp, level 35 and the
/// completion text.
/// </summary>
[System.Serializable]
public class PlayersTargetState_GetResearchStore4 : PlayersTargetStateLvl 
{
	public PlayersTargetState_GetResearchStore4 (string _itemId)
		:base(_itemId)
	{
		type = PlayersTargetState.TargetType.GetResearchStore4;
		profitType = PlayersTargetState.ProfitType.Exp;
	}

	public override int ProfitValue(){ return 250; }
	public override int PlayersLvl() { return 35; }
	public override string ActivateTxt(){ return string.Empty; }

	public override bool ValidateDone()
	{
		// The research checked is StoreSpecial, not one named after the class. CurrentStatus is
		// read from the Find result directly, so researchList must contain a StoreSpecial entry.
		return Singleton.Instance.gameDataManager.researchList.Find(x=>x.ResearchType == ResearchDescription.ResearchType.StoreSpecial).CurrentStatus == ResearchState.Status.Finished;
	}
	public override string CompleteTxt()
	{
		return "Здорово! Исследование «+4 дополнительных слота» выполнено и теперь вы можете купить ещё 4 дополнительных слота на складе материалов.";
	}
}
