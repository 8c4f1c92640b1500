/*
 * Buys machines through the shop as a player would and then checks the workshop state, the busy
 * tiles, both balances and the screen text; later tests go on to the machine window and the store
 * window. Prices are checked against StartMoney: a CT16k20 costs 5000 roubles or 10 gold and sells
 * back for 2500. Extra machines come from TestGame.PlaceMachine, and ToStore sends a placed one to
 * the store through its own window.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>Machines: buy and place, the machine window, the store window.</summary>
public class MachineTests
{
	/// <summary>
	/// The new game's balance in both roubles and gold; a rouble purchase must leave the gold at
	/// this value.
	/// </summary>
	private const float StartMoney = 1999888f;

	[Fact]
	public void BuyingCt16k20InTheShopPlacesItChargesAndAddsExperience()
	{
		TestGame.Start();
		TestGame.Run("click ShopButton");
		TestGame.Run("click buyRUBButton");
		// The buy puts the machine in placing mode behind an OkCancelDialog whose OK button is
		// enabled, shown with a sprite and not as disabled.
		Assert.Contains("OkCancelDialog/dialogText: Установка станка", TestGame.Screen());
		Assert.Contains("Button OkCancelDialog/okButton sprite ", TestGame.Screen());
		// The scene's arrows are hidden while the dialog is up; the arrow prefabs stay as they are.
		Assert.True(Singleton.Instance.uiManager.prefabArrowRightUI.activeSelf);

		TestGame.Run("click OkCancelDialog/okButton");

		MachineState machine = Singleton.Instance.workshopState.machinesInsideList.Single();
		Assert.Equal(MachineDescription.TypeOfMachine.CT16k20, machine.typeOfMachine);
		Assert.NotNull(GameObject.Find(machine.SceneObjectId));
		// Every tile the machine covers is recorded in busyTilesList under its SceneObjectId, no
		// more and no fewer.
		Assert.Equal(machine.CalcBusyTiles().Count, Singleton.Instance.workshopState.busyTilesList.Count(x => x.machineId == machine.SceneObjectId));
		Assert.Equal(StartMoney - 5000f, TestGame.Data.playerState.MoneyRUB);
		Assert.Equal(StartMoney, TestGame.Data.playerState.MoneyGold);
		Assert.True(Singleton.Instance.camIsMoveble);
		// The first machine gives 2 experience and marks the tutorial's first-machine target as
		// done.
		Assert.Equal(2, TestGame.Data.playerState.Experience);
		Assert.True(PlayersTargetState.TargetIsDone(PlayersTargetState.TargetType.EduFirstMachine));
		string screen = TestGame.Screen();
		Assert.Contains("machineCounterText: 1", screen);
		// Two staff are needed for the one machine and none are hired yet.
		Assert.Contains("emplInfoText: 0/2", screen);
		Assert.DoesNotContain("OkCancelDialog", screen);
		TestGame.AssertNoExceptions();
	}

	[Fact]
	public void AGoldPriceIsTakenExactlyAndTheMoneyPanelReachesTheBalance()
	{
		TestGame.Start();
		TestGame.Run("click ShopButton");
		TestGame.Run("click buyGoldButton");
		TestGame.Run("click OkCancelDialog/okButton");

		Assert.Single(Singleton.Instance.workshopState.machinesInsideList);
		// The gold price is taken exactly: 10 off 1999888, with the roubles untouched.
		Assert.Equal(10f, StartMoney - TestGame.Data.playerState.MoneyGold);
		Assert.Equal(StartMoney, TestGame.Data.playerState.MoneyRUB);
		// Sixty frames let the money panel count down to the new balance before the text is
		// checked.
		TestGame.Frames(60);
		Assert.Contains("goldValueText: " + Singleton.Float2StrInt(StartMoney - 10f), TestGame.Screen());
		TestGame.AssertNoExceptions();
	}

	[Fact]
	public void OkStaysDisabledOnATakenPlaceAndCancelChargesNothing()
	{
		TestGame.Start();
		MachineState first = TestGame.PlaceMachine();
		float money = TestGame.Data.playerState.MoneyRUB;

		// The second one appears at the screen centre, on the first.
		TestGame.Run("click ShopButton");
		TestGame.Run("click buyRUBButton");
		// Both machines are in the scene while the second is placed; OK is shown disabled, and
		// clicking it places nothing.
		Assert.Equal(2, Object.FindObjectsOfType<MachineController>().Length);
		Assert.Contains("Button OkCancelDialog/okButton (disabled)", TestGame.Screen());
		TestGame.Run("click OkCancelDialog/okButton");
		// Cancel drops the second machine: the list, the scene, the money, the busy tiles and the
		// camera are as before.
		TestGame.Run("click OkCancelDialog/cancelButton");

		Assert.Same(first, Singleton.Instance.workshopState.machinesInsideList.Single());
		Assert.Single(Object.FindObjectsOfType<MachineController>());
		Assert.Equal(money, TestGame.Data.playerState.MoneyRUB);
		Assert.True(Singleton.Instance.workshopState.busyTilesList.All(x => x.machineId == first.SceneObjectId));
		Assert.True(Singleton.Instance.camIsMoveble);
		Assert.DoesNotContain("OkCancelDialog", TestGame.Screen());
		TestGame.AssertNoExceptions();
	}

	[Fact]
	public void MachineWindowMovesClearsABoxStoresBringsBackAndSells()
	{
		TestGame.Start();
		MachineState machine = TestGame.PlaceMachine();
		Vector2 before = machine.curIsoPos;

		TestGame.Run("tap " + machine.SceneObjectId);
		Assert.Contains("MachineStateWindow/typeOfMachineText: СТ 16к20", TestGame.Screen());
		// The sale price is half the 5000 purchase price.
		Assert.Contains("MachineStateWindow/salesPriceText: " + Singleton.Float2StrInt(2500) + " ₽", TestGame.Screen());
		TestGame.Run("click MoveButton");
		Assert.Contains("OkCancelDialog/dialogText: Перемещение станка", TestGame.Screen());
		// A drag of 60 moves the machine while the move dialog is up; OK places it.
		TestGame.Run("drag 0 60");
		TestGame.Run("click OkCancelDialog/okButton");
		Assert.NotEqual(before, machine.curIsoPos);
		// After the move the busy tiles are exactly the machine's new tiles, compared in the same
		// sorted order.
		Assert.Equal(machine.CalcBusyTiles().OrderBy(x => x.x).ThenBy(x => x.y),
			Singleton.Instance.workshopState.busyTilesList.Select(x => x.curIsoPos).OrderBy(x => x.x).ThenBy(x => x.y));

		// The box bars show the fill in per cent of the box, "full" only for a full box.
		machine.AddBoxValue(MachineController.BoxType.Product, machine.MachineDescription.boxSizeProduct * 0.03f);
		TestGame.Run("tap " + machine.SceneObjectId);
		// Ninety frames let the bar reach its value before each check of its text.
		TestGame.Frames(90);
		Assert.Contains("boxProductProgressBackground/percentText: 3%", TestGame.Screen());
		// A full box shows the prompt to clear it instead of a percentage.
		machine.SetBoxValue(MachineController.BoxType.Product, MachineController.BoxState.Full);
		TestGame.Frames(90);
		Assert.Contains("boxProductProgressBackground/percentText: Нажмите, чтобы очистить", TestGame.Screen());
		TestGame.Run("click ClearProductBoxButton");
		Assert.False(machine.BoxIsFull(MachineController.BoxType.Product));
		TestGame.Frames(90);
		Assert.Contains("boxProductProgressBackground/percentText: 0%", TestGame.Screen());

		// To the store: the machine leaves the workshop and its tiles, and the same MachineState
		// object now sits in the store slot.
		TestGame.Run("click ToStoreButton");
		TestGame.Run("click LeftButton");
		Assert.Empty(Singleton.Instance.workshopState.machinesInsideList);
		Assert.Empty(Singleton.Instance.workshopState.busyTilesList);
		Assert.Same(machine, TestGame.Data.machineStoreList.Single().machineState);

		// Bringing it back from the store tab empties the slot and costs nothing: the balance is
		// still the start less the one purchase.
		TestGame.Run("click StoreButton");
		TestGame.Run("click TabButton(Clone) 2");
		TestGame.Run("click toWorkshopButton");
		TestGame.Run("click OkCancelDialog/okButton");
		Assert.Same(machine, Singleton.Instance.workshopState.machinesInsideList.Single());
		Assert.True(TestGame.Data.machineStoreList.Single().IsBlank());
		Assert.Equal(StartMoney - 5000f, TestGame.Data.playerState.MoneyRUB);

		// Selling pays 2500 and removes the machine's scene object and its window.
		TestGame.Run("tap " + machine.SceneObjectId);
		TestGame.Run("click SellButton");
		Assert.Contains("Вы действительно хотите продать станок за 2500 руб?", TestGame.Screen());
		TestGame.Run("click LeftButton");
		Assert.Empty(Singleton.Instance.workshopState.machinesInsideList);
		Assert.Null(GameObject.Find(machine.SceneObjectId));
		Assert.Equal(StartMoney - 5000f + 2500f, TestGame.Data.playerState.MoneyRUB);
		Assert.DoesNotContain("MachineStateWindow", TestGame.Screen());
		TestGame.AssertNoExceptions();
	}

	[Fact]
	public void StoreWindowTakesAFullStoreBuysSlotsAndSellsMachinesAndMaterials()
	{
		TestGame.Start();
		MachineState stored = TestGame.PlaceMachine();
		// The store has room for one machine, so the second ToStore gets the no-room message.
		ToStore(stored);
		MachineState second = TestGame.PlaceMachine();
		ToStore(second);
		Assert.Contains("InfoActionDialog/messageText: Недостаточно места на складе оборудования", TestGame.Screen());
		// The dialog's LeftButton leads to the store window, showing the stored machine.
		TestGame.Run("click LeftButton");
		Assert.Same(second, Singleton.Instance.workshopState.machinesInsideList.Single());
		Assert.Contains("TileStoreMachine(Clone)/productDescriptionText: СТ 16к20", TestGame.Screen());

		// One more machine slot with the enlarger tile.
		float money = TestGame.Data.playerState.MoneyRUB;
		// The enlarger tile adds a second machine slot for 5000.
		TestGame.Run("click TileEnlarger(Clone)/buyRUBButton");
		TestGame.Run("click LeftButton");
		Assert.Equal(2, TestGame.Data.machineStoreList.Count);
		Assert.Equal(money - 5000f, TestGame.Data.playerState.MoneyRUB);
		Assert.Contains("TileStoreMachine(Clone)/productDescriptionText: Пусто", TestGame.Screen());

		// Selling from the store pays the same 2500 and leaves both slots blank.
		TestGame.Run("click TileStoreMachine(Clone)/sellButton");
		Assert.Contains("Вы действительно хотите продать станок за 2500 Руб.", TestGame.Screen());
		TestGame.Run("click LeftButton");
		Assert.True(TestGame.Data.machineStoreList.All(x => x.IsBlank()));
		Assert.Equal(money - 5000f + 2500f, TestGame.Data.playerState.MoneyRUB);
		Assert.DoesNotContain("TileStoreMachine(Clone)/sellButton", TestGame.Screen());

		// Materials: 3 steel rods, 2 sold through the slider at half the price.
		MaterialDescription rod = (MaterialDescription)Singleton.Instance.materialItemRepository.Find("SteelRod");
		// The rods are bought through materialManager directly, without the shop's windows.
		Singleton.Instance.materialManager.BuyMaterial(rod, Singleton.Currency.RUB, false, 3);
		money = TestGame.Data.playerState.MoneyRUB;
		TestGame.Run("click TabButton(Clone) 1");
		TestGame.Run("click TileStoreMaterial(Clone)/sellButton");
		// One Minus from the full 3 leaves the slider at 2 of 3.
		TestGame.Run("click MinusButton");
		Assert.Contains("InfoActionDialog/Slider/SliderText: 2/3", TestGame.Screen());
		TestGame.Run("click LeftButton");
		Assert.Equal(1f, TestGame.Data.materialStoreList.Single().qty);
		// Two rods at half of 400 each make 400.
		Assert.Equal(money + 400f, TestGame.Data.playerState.MoneyRUB);
		// One rod left in a cell of eight.
		Assert.Contains("TileStoreMaterial(Clone)/qtyText: 1/8", TestGame.Screen());

		// A material slot once the store research is done.
		ResearchState research = TestGame.Data.researchList.OfType<ResearchState>().First(x => x.ResearchDescription.Type == ResearchDescription.ResearchType.StoreSort);
		research.SetStatus(ResearchState.Status.Started);
		research.SetStatus(ResearchState.Status.Finished);
		money = TestGame.Data.playerState.MoneyRUB;
		TestGame.Run("click TileEnlarger(Clone)/buyRUBButton");
		TestGame.Run("click LeftButton");
		Assert.Equal(2, TestGame.Data.materialStoreList.Count);
		Assert.Equal(money - 1000f, TestGame.Data.playerState.MoneyRUB);
		Assert.Contains("TileStoreMaterial(Clone)/productDescriptionText: Пусто", TestGame.Screen());
		TestGame.AssertNoExceptions();
	}

	/// <summary>
	/// Taps the machine's scene object to open its window, then sends it to the store and confirms.
	/// </summary>
	private static void ToStore(MachineState _machine)
	{
		TestGame.Run("tap " + _machine.SceneObjectId);
		TestGame.Run("click ToStoreButton");
		TestGame.Run("click LeftButton");
	}
}
