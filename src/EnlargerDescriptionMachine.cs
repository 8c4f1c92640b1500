/// <summary>
/// Machine-storage version of the store extension. Enlarge appends one empty machine cell, built
/// around MachineState.ConstructNone(), to gameDataManager.machineStoreList. The cast there holds
/// because GetEmptyStoreCellState always returns a MachineStoreCellState.
/// </summary>
public class EnlargerDescriptionMachine : EnlargerDescription
{
    public EnlargerDescriptionMachine(float _priceRUB, float _priceGold) : base(_priceRUB, _priceGold)
    {
    }

    public static MachineStoreCellState EmptyStoreCellState()
    {
        return new MachineStoreCellState(MachineState.ConstructNone());
    }
    public override StoreCellState GetEmptyStoreCellState()
    {
        return EmptyStoreCellState();
    }

    public override void Enlarge()
    {
        Singleton.Instance.gameDataManager.machineStoreList.Add((MachineStoreCellState)GetEmptyStoreCellState());
    }
    public override string BuyRequestMessage()
    {
        return "Вы действительно хотите купить дополнительный слот на складе оборудования?";
    }
}
