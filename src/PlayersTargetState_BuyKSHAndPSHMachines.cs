/// <summary>
/// Grants an Exp reward once the player owns at least one KSH1432 machine and at least one PSH7140
/// machine, counting machines in any workshop or in the machine store. The constructor sets the
/// target type and the Exp profit type. The overrides return 100 Exp, level 7 and the completion
/// text.
/// </summary>
[System.Serializable]
public class PlayersTargetState_BuyKSHAndPSHMachines : PlayersTargetStateLvl 
{
	public PlayersTargetState_BuyKSHAndPSHMachines (string _itemId)
		:base(_itemId)
	{
		type = PlayersTargetState.TargetType.BuyKSHAndPSHMachines;
		profitType = PlayersTargetState.ProfitType.Exp;
	}

	public override int ProfitValue(){ return 100; }
	public override int PlayersLvl() { return 7; }
	public override string ActivateTxt(){ return string.Empty; }

	/// <summary>
	/// The workshops are scanned first, with flags that stay true once set. The store is checked
	/// only for a type still missing. For example, a KSH1432 in a workshop plus a PSH7140 only in
	/// the store gives true.
	/// </summary>
	public override bool ValidateDone()
	{
		bool isFindKSH = false;
		bool isFindPSH = false;
		foreach(WorkshopState ws in Singleton.Instance.gameDataManager.workshopList)
		{
			isFindKSH = isFindKSH || ws.machinesInsideList.Exists(x=>x.typeOfMachine == MachineDescription.TypeOfMachine.KSH1432);
			isFindPSH = isFindPSH || ws.machinesInsideList.Exists(x=>x.typeOfMachine == MachineDescription.TypeOfMachine.PSH7140);
			if(isFindKSH && isFindPSH)
			{
				// Stops scanning once both types are found, because the remaining workshops cannot
				// change the result.
				break;
			}
		}
		if(!isFindKSH || !isFindPSH)
		{
			// Store entries with no machineState are skipped before their type is read.
			isFindKSH = isFindKSH || Singleton.Instance.gameDataManager.machineStoreList.Exists(x=>x.machineState != null && x.machineState.typeOfMachine == MachineDescription.TypeOfMachine.KSH1432);
			isFindPSH = isFindPSH || Singleton.Instance.gameDataManager.machineStoreList.Exists(x=>x.machineState != null && x.machineState.typeOfMachine == MachineDescription.TypeOfMachine.PSH7140);
		}

		return (isFindKSH && isFindPSH);
	}
	public override string CompleteTxt()
	{
		return "Цель достигнута! Наличие шлифовальных станков позволит принимать новые выгодные заказы.";
	}

}
