/// <summary>
/// Grants a Gold reward of 10 once playerState.Lvl reaches 20 or more, and PlayersLvl returns 10.
/// </summary>
[System.Serializable]
public class PlayersTargetState_GetLvl_20 : PlayersTargetStateLvl 
{
	public PlayersTargetState_GetLvl_20 (string _itemId)
		:base(_itemId)
	{
		type = PlayersTargetState.TargetType.GetLvl_20;
		profitType = PlayersTargetState.ProfitType.Gold;
	}

	public override int ProfitValue(){ return 10; }
	public override int PlayersLvl() { return 10; }
	public override string ActivateTxt(){ return string.Empty; }

	public override bool ValidateDone()
	{
		return Singleton.Instance.gameDataManager.playerState.Lvl >= 20;
	}
	public override string CompleteTxt()
	{
		// The message writes 10 as a literal rather than reading ProfitValue, so this text must be
		// edited by hand if the reward changes.
		return "Поздравляю! Вы достигли 20 уровня и получаете вознаграждение +10 золотых монет.";
	}

}
