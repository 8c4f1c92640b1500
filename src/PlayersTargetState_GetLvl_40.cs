/// <summary>
/// Grants a Gold reward of 20 once playerState.Lvl reaches 40 or more, and PlayersLvl returns 30.
/// </summary>
[System.Serializable]
public class PlayersTargetState_GetLvl_40 : PlayersTargetStateLvl 
{
	public PlayersTargetState_GetLvl_40 (string _itemId)
		:base(_itemId)
	{
		type = PlayersTargetState.TargetType.GetLvl_40;
		profitType = PlayersTargetState.ProfitType.Gold;
	}

	public override int ProfitValue(){ return 20; }
	public override int PlayersLvl() { return 30; }
	public override string ActivateTxt(){ return string.Empty; }

	public override bool ValidateDone()
	{
		return Singleton.Instance.gameDataManager.playerState.Lvl >= 40;
	}
	public override string CompleteTxt()
	{
		// The amount in the message comes from ProfitValue, so the text follows any change to the
		// reward.
		return string.Format("Замечательно! Вы достигли 40 уровня и получаете вознаграждение +{0} золотых монет.", this.ProfitValue());
	}

}
