/// <summary>
/// Grants an Exp reward once the StoreSheet research has status Finished. The constructor sets the
/// target type and the Exp profit type, and the overrides return 40 Exp, level 15 and the
/// completion text.
/// </summary>
[System.Serializable]
public class PlayersTargetState_GetResearchStore2 : PlayersTargetStateLvl 
{
	public PlayersTargetState_GetResearchStore2 (string _itemId)
		:base(_itemId)
	{
		type = PlayersTargetState.TargetType.GetResearchStore2;
		profitType = PlayersTargetState.ProfitType.Exp;
	}

	public override int ProfitValue(){ return 40; }
	public override int PlayersLvl() { return 15; }
	public override string ActivateTxt(){ return string.Empty; }

	public override bool ValidateDone()
	{
		// The research checked is StoreSheet, not one named after the class. CurrentStatus is read
		// from the Find result directly, so researchList must contain a StoreSheet entry.
		return Singleton.Instance.gameDataManager.researchList.Find(x=>x.ResearchType == ResearchDescription.ResearchType.StoreSheet).CurrentStatus == ResearchState.Status.Finished;
	}
	public override string CompleteTxt()
	{
		return "Здорово! Исследование «+2 дополнительных слота» выполнено и теперь вы можете купить ещё 2 дополнительных слота на складе материалов.";
	}
}
