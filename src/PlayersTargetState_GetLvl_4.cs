/// <summary>
/// Grants a Rub reward of 4000 once playerState.Lvl reaches 4 or more, and PlayersLvl returns 3.
/// </summary>
[System.Serializable]
public class PlayersTargetState_GetLvl_4 : PlayersTargetStateLvl 
{
	public PlayersTargetState_GetLvl_4 (string _itemId)
		:base(_itemId)
	{
		type = PlayersTargetState.TargetType.GetLvl_4;
		profitType = PlayersTargetState.ProfitType.Rub;
	}

	public override int ProfitValue(){ return 4000; }
	public override int PlayersLvl() { return 3; }
	public override string ActivateTxt(){ return string.Empty; }

	public override bool ValidateDone()
	{
		return Singleton.Instance.gameDataManager.playerState.Lvl >= 4;
	}
	public override string CompleteTxt()
	{
		// The amount in the message comes from ProfitValue, so the text follows any change to the
		// reward.
		return string.Format("Замечательно! Вы достигли 4 уровня и получаете вознаграждение {0} игровых рублей.", this.ProfitValue());
	}

}
