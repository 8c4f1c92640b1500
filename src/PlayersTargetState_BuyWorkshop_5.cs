/// <summary>
/// Grants an Exp reward once at least five workshops are constructed. The constructor sets the
/// target type and the Exp profit type, and the overrides return 250 Exp, level 19 and the
/// completion text.
/// </summary>
[System.Serializable]
public class PlayersTargetState_BuyWorkshop_5 : PlayersTargetStateLvl 
{
	public PlayersTargetState_BuyWorkshop_5 (string _itemId)
		:base(_itemId)
	{
		type = PlayersTargetState.TargetType.BuyWorkshop_5;
		profitType = PlayersTargetState.ProfitType.Exp;
	}

	public override int ProfitValue(){ return 250; }
	public override int PlayersLvl() { return 19; }
	public override bool ShowMessageIfDoneInActivation(){ return false; }
	public override string ActivateTxt(){ return string.Empty; }

	public override bool ValidateDone()
	{
		// Workshops that are not constructed are ignored. Because the test is >=, six built gives
		// true, while four built gives false.
		return Singleton.Instance.gameDataManager.workshopList.FindAll(x=>x.isConstructed).Count >= 5;
	}
	public override string CompleteTxt()
	{
		return "Здорово, новый цех построен! Теперь мы сможем купить новые станки и принять новые заказы.";
	}
}
