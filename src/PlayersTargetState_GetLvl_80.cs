/// <summary>
/// Grants a Gold reward of 40 once playerState.Lvl reaches 80 or more, and PlayersLvl returns 70.
/// </summary>
[System.Serializable]
public class PlayersTargetState_GetLvl_80 : PlayersTargetStateLvl 
{
	public PlayersTargetState_GetLvl_80 (string _itemId)
		:base(_itemId)
	{
		type = PlayersTargetState.TargetType.GetLvl_80;
		profitType = PlayersTargetState.ProfitType.Gold;
	}

	public override int ProfitValue(){ return 40; }
	public override int PlayersLvl() { return 70; }
	public override string ActivateTxt(){ return string.Empty; }

	public override bool ValidateDone()
	{
		return Singleton.Instance.gameDataManager.playerState.Lvl >= 80;
	}
	public override string CompleteTxt()
	{
		// The amount in the message comes from ProfitValue, so the text follows any change to the
		// reward.
		return string.Format("Замечательно! Вы достигли 80 уровня и получаете вознаграждение +{0} золотых монет.", this.ProfitValue());
	}

}
