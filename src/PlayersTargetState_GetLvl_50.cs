/// <summary>
/// Grants a Gold reward of 25 once playerState.Lvl reaches 50 or more, and PlayersLvl returns 40.
/// </summary>
[System.Serializable]
public class PlayersTargetState_GetLvl_50 : PlayersTargetStateLvl 
{
	public PlayersTargetState_GetLvl_50 (string _itemId)
		:base(_itemId)
	{
		type = PlayersTargetState.TargetType.GetLvl_50;
		profitType = PlayersTargetState.ProfitType.Gold;
	}

	public override int ProfitValue(){ return 25; }
	public override int PlayersLvl() { return 40; }
	public override string ActivateTxt(){ return string.Empty; }

	public override bool ValidateDone()
	{
		return Singleton.Instance.gameDataManager.playerState.Lvl >= 50;
	}
	public override string CompleteTxt()
	{
		// The amount in the message comes from ProfitValue, so the text follows any change to the
		// reward.
		return string.Format("Замечательно! Вы достигли 50 уровня и получаете вознаграждение +{0} золотых монет.", this.ProfitValue());
	}

}
