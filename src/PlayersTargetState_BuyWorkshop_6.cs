/// <summary>
/// Grants an Exp reward once at least six workshops are constructed. The constructor sets the
/// target type and the Exp profit type, and the overrides return 400 Exp, level 23 and the
/// completion text.
/// </summary>
[System.Serializable]
public class PlayersTargetState_BuyWorkshop_6 : PlayersTargetStateLvl 
{
	public PlayersTargetState_BuyWorkshop_6 (string _itemId)
		:base(_itemId)
	{
		type = PlayersTargetState.TargetType.BuyWorkshop_6;
		profitType = PlayersTargetState.ProfitType.Exp;
	}

	public override int ProfitValue(){ return 400; }
	public override int PlayersLvl() { return 23; }
	public override string ActivateTxt(){ return string.Empty; }
	public override bool ShowMessageIfDoneInActivation(){ return false; }

	public override bool ValidateDone()
	{
		// Workshops that are not constructed are ignored. Because the test is >=, seven built
		// gives true, while five built gives false.
		return Singleton.Instance.gameDataManager.workshopList.FindAll(x=>x.isConstructed).Count >= 6;
	}
	public override string CompleteTxt()
	{
		return "Здорово, новый цех построен! Теперь мы сможем купить новые станки и принять новые заказы.";
	}
}
