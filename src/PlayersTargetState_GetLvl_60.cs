/// <summary>
/// Grants a Gold reward of 30 once playerState.Lvl reaches 60 or more, and PlayersLvl returns 50.
/// </summary>
[System.Serializable]
public class PlayersTargetState_GetLvl_60 : PlayersTargetStateLvl 
{
	public PlayersTargetState_GetLvl_60 (string _itemId)
		:base(_itemId)
	{
		type = PlayersTargetState.TargetType.GetLvl_60;
		profitType = PlayersTargetState.ProfitType.Gold;
	}

	public override int ProfitValue(){ return 30; }
	public override int PlayersLvl() { return 50; }
	public override string ActivateTxt(){ return string.Empty; }

	public override bool ValidateDone()
	{
		return Singleton.Instance.gameDataManager.playerState.Lvl >= 60;
	}
	public override string CompleteTxt()
	{
		// The amount in the message comes from ProfitValue, so the text follows any change to the
		// reward.
		return string.Format("Замечательно! Вы достигли 60 уровня и получаете вознаграждение +{0} золотых монет.", this.ProfitValue());
	}

}
