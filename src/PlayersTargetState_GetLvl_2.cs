/// <summary>
/// Grants a Rub reward of 2000 once playerState.Lvl reaches 2 or more, and PlayersLvl returns 1.
/// </summary>
[System.Serializable]
public class PlayersTargetState_GetLvl_2 : PlayersTargetStateLvl 
{
	public PlayersTargetState_GetLvl_2 (string _itemId)
		:base(_itemId)
	{
		type = PlayersTargetState.TargetType.GetLvl_2;
		profitType = PlayersTargetState.ProfitType.Rub;
	}

	public override int ProfitValue(){ return 2000; }
	public override int PlayersLvl() { return 1; }
	public override string ActivateTxt(){ return string.Empty; }

	public override bool ValidateDone()
	{
		return Singleton.Instance.gameDataManager.playerState.Lvl >= 2;
	}
	public override string CompleteTxt()
	{
		// The amount in the message comes from ProfitValue, so the text follows any change to the
		// reward.
		return string.Format("Замечательно! Вы достигли 2 уровня и получаете вознаграждение {0} игровых рублей.", this.ProfitValue());
	}

}
