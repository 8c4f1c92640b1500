/// <summary>
/// Grants a Gold reward of 35 once playerState.Lvl reaches 70 or more, and PlayersLvl returns 60.
/// </summary>
[System.Serializable]
public class PlayersTargetState_GetLvl_70 : PlayersTargetStateLvl 
{
	public PlayersTargetState_GetLvl_70 (string _itemId)
		:base(_itemId)
	{
		type = PlayersTargetState.TargetType.GetLvl_70;
		profitType = PlayersTargetState.ProfitType.Gold;
	}

	public override int ProfitValue(){ return 35; }
	public override int PlayersLvl() { return 60; }
	public override string ActivateTxt(){ return string.Empty; }

	public override bool ValidateDone()
	{
		return Singleton.Instance.gameDataManager.playerState.Lvl >= 70;
	}
	public override string CompleteTxt()
	{
		// The amount in the message comes from ProfitValue, so the text follows any change to the
		// reward.
		return string.Format("Замечательно! Вы достигли 70 уровня и получаете вознаграждение +{0} золотых монет.", this.ProfitValue());
	}

}
