/// <summary>
/// Grants a Gold reward of 60 once playerState.Lvl reaches 100 or more, and PlayersLvl returns 90.
/// </summary>
[System.Serializable]
public class PlayersTargetState_GetLvl_100 : PlayersTargetStateLvl 
{
	public PlayersTargetState_GetLvl_100 (string _itemId)
		:base(_itemId)
	{
		type = PlayersTargetState.TargetType.GetLvl_100;
		profitType = PlayersTargetState.ProfitType.Gold;
	}

	public override int ProfitValue(){ return 60; }
	public override int PlayersLvl() { return 90; }
	public override string ActivateTxt(){ return string.Empty; }

	public override bool ValidateDone()
	{
		return Singleton.Instance.gameDataManager.playerState.Lvl >= 100;
	}
	public override string CompleteTxt()
	{
		// The amount in the message comes from ProfitValue, so the text follows any change to the
		// reward.
		return string.Format("Замечательно! Вы достигли 100 уровня и получаете вознаграждение +{0} золотых монет.", this.ProfitValue());
	}

}
