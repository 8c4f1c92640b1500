/// <summary>
/// Grants a Rub reward of 5000 once playerState.Lvl reaches 5 or more, and PlayersLvl returns 4.
/// </summary>
[System.Serializable]
public class PlayersTargetState_GetLvl_5 : PlayersTargetStateLvl 
{
	public PlayersTargetState_GetLvl_5 (string _itemId)
		:base(_itemId)
	{
		type = PlayersTargetState.TargetType.GetLvl_5;
		profitType = PlayersTargetState.ProfitType.Rub;
	}

	public override int ProfitValue(){ return 5000; }
	public override int PlayersLvl() { return 4; }
	public override string ActivateTxt(){ return string.Empty; }

	public override bool ValidateDone()
	{
		return Singleton.Instance.gameDataManager.playerState.Lvl >= 5;
	}
	public override string CompleteTxt()
	{
		// The amount in the message comes from ProfitValue, so the text follows any change to the
		// reward.
		return string.Format("Замечательно! Вы достигли 5 уровня и получаете вознаграждение {0} игровых рублей.", this.ProfitValue());
	}

}
