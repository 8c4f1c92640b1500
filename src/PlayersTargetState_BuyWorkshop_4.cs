/// <summary>
/// Grants an Exp reward once at least four workshops are constructed. The constructor sets the
/// target type and the Exp profit type, and the overrides return 250 Exp, level 16 and the
/// completion text.
/// </summary>
[System.Serializable]
public class PlayersTargetState_BuyWorkshop_4 : PlayersTargetStateLvl 
{
	public PlayersTargetState_BuyWorkshop_4 (string _itemId)
		:base(_itemId)
	{
		type = PlayersTargetState.TargetType.BuyWorkshop_4;
		profitType = PlayersTargetState.ProfitType.Exp;
	}

	public override int ProfitValue(){ return 250; }
	public override int PlayersLvl() { return 16; }
	public override string ActivateTxt(){ return string.Empty; }
	public override bool ShowMessageIfDoneInActivation(){ return false; }

	public override bool ValidateDone()
	{
		// Workshops that are not constructed are ignored. Because the test is >=, five built gives
		// true, while three built out of six gives false.
		return Singleton.Instance.gameDataManager.workshopList.FindAll(x=>x.isConstructed).Count >= 4;
	}
	public override string CompleteTxt()
	{
		return "Здорово, новый цех построен! Теперь мы сможем купить новые станки и принять новые заказы.";
	}
}
