/// <summary>
/// Grants a Gold reward of 50 once playerState.Lvl reaches 90 or more, and PlayersLvl returns 80.
/// </summary>
[System.Serializable]
public class PlayersTargetState_GetLvl_90 : PlayersTargetStateLvl 
{
	public PlayersTargetState_GetLvl_90 (string _itemId)
		:base(_itemId)
	{
		type = PlayersTargetState.TargetType.GetLvl_90;
		profitType = PlayersTargetState.ProfitType.Gold;
	}

	public override int ProfitValue(){ return 50; }
	public override int PlayersLvl() { return 80; }
	public override string ActivateTxt(){ return string.Empty; }

	public override bool ValidateDone()
	{
		return Singleton.Instance.gameDataManager.playerState.Lvl >= 90;
	}
	public override string CompleteTxt()
	{
		// The amount in the message comes from ProfitValue, so the text follows any change to the
		// reward.
		return string.Format("Замечательно! Вы достигли 90 уровня и получаете вознаграждение +{0} золотых монет.", this.ProfitValue());
	}

}
