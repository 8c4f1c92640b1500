/// <summary>
/// Grants an Exp reward once at least seven workshops are constructed. The constructor sets the
/// target type and the Exp profit type, and the overrides return 500 Exp, level 27 and the
/// completion text.
/// </summary>
[System.Serializable]
public class PlayersTargetState_BuyWorkshop_7 : PlayersTargetStateLvl 
{
	public PlayersTargetState_BuyWorkshop_7 (string _itemId)
		:base(_itemId)
	{
		type = PlayersTargetState.TargetType.BuyWorkshop_7;
		profitType = PlayersTargetState.ProfitType.Exp;
	}

	public override int ProfitValue(){ return 500; }
	public override int PlayersLvl() { return 27; }
	public override string ActivateTxt(){ return string.Empty; }
	public override bool ShowMessageIfDoneInActivation(){ return false; }

	public override bool ValidateDone()
	{
		// Workshops that are not constructed are ignored. Because the test is >=, eight built
		// gives true, while six built gives false.
		return Singleton.Instance.gameDataManager.workshopList.FindAll(x=>x.isConstructed).Count >= 7;
	}
	public override string CompleteTxt()
	{
		return "Здорово, новый цех построен! Теперь мы сможем купить новые станки и принять новые заказы.";
	}
}
