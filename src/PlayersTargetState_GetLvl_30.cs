/// <summary>
/// Grants a Gold reward of 15 once playerState.Lvl reaches 30 or more, and PlayersLvl returns 20.
/// </summary>
[System.Serializable]
public class PlayersTargetState_GetLvl_30 : PlayersTargetStateLvl 
{
	public PlayersTargetState_GetLvl_30 (string _itemId)
		:base(_itemId)
	{
		type = PlayersTargetState.TargetType.GetLvl_30;
		profitType = PlayersTargetState.ProfitType.Gold;
	}

	public override int ProfitValue(){ return 15; }
	public override int PlayersLvl() { return 20; }
	public override string ActivateTxt(){ return string.Empty; }

	public override bool ValidateDone()
	{
		return Singleton.Instance.gameDataManager.playerState.Lvl >= 30;
	}
	public override string CompleteTxt()
	{
		// The amount in the message comes from ProfitValue, so the text follows any change to the
		// reward.
		return string.Format("Замечательно! Вы достигли 30 уровня и получаете вознаграждение +{0} золотых монет.", this.ProfitValue());
	}

}
