/// <summary>
/// Grants a Rub reward of 3000 once playerState.Lvl reaches 3 or more, and PlayersLvl returns 2.
/// </summary>
[System.Serializable]
public class PlayersTargetState_GetLvl_3 : PlayersTargetStateLvl 
{
	public PlayersTargetState_GetLvl_3 (string _itemId)
		:base(_itemId)
	{
		type = PlayersTargetState.TargetType.GetLvl_3;
		profitType = PlayersTargetState.ProfitType.Rub;
	}

	public override int ProfitValue(){ return 3000; }
	public override int PlayersLvl() { return 2; }
	public override string ActivateTxt(){ return string.Empty; }

	public override bool ValidateDone()
	{
		return Singleton.Instance.gameDataManager.playerState.Lvl >= 3;
	}
	public override string CompleteTxt()
	{
		// The amount in the message comes from ProfitValue, so the text follows any change to the
		// reward.
		return string.Format("Замечательно! Вы достигли 3 уровня и получаете вознаграждение {0} игровых рублей.", this.ProfitValue());
	}

}
