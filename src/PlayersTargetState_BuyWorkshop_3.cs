/// <summary>
/// Grants an Exp reward once at least three workshops are constructed. The constructor sets the
/// target type and the Exp profit type, and the overrides return 100 Exp, level 12 and the
/// completion text.
/// </summary>
[System.Serializable]
public class PlayersTargetState_BuyWorkshop_3 : PlayersTargetStateLvl 
{
	public PlayersTargetState_BuyWorkshop_3 (string _itemId)
		:base(_itemId)
	{
		type = PlayersTargetState.TargetType.BuyWorkshop_3;
		profitType = PlayersTargetState.ProfitType.Exp;
	}

	public override int ProfitValue(){ return 100; }
	public override int PlayersLvl() { return 12; }
	public override string ActivateTxt(){ return string.Empty; }
	public override bool ShowMessageIfDoneInActivation(){ return false; }

	public override bool ValidateDone()
	{
		// Workshops that are not constructed are ignored. Because the test is >=, four built gives
		// true, while two built out of five gives false.
		return Singleton.Instance.gameDataManager.workshopList.FindAll(x=>x.isConstructed).Count >= 3;
	}
	public override string CompleteTxt()
	{
		return "Здорово, новый цех построен! Теперь мы сможем купить новые станки и принять новые заказы.";
	}
}
