/*
 * Plays the order cycle through the UI: materials bought in the shop, a machine placed and
 * staffed, an order taken from the list and given to the machine by tapping it, then production,
 * collecting the profit and cancelling. Elapse moves an order's private lastTickTime back by
 * reflection and runs one frame, so half a minute of work happens in one step. The helpers are
 * called in the order a player would act: PlaceMachineWithStaff, then TakeOrder, then Elapse.
 */
using System;
using System.Linq;
using System.Reflection;
using Xunit;

/// <summary>Materials and orders: buy materials, take an order, produce and collect, cancel.</summary>
public class OrderTests
{
	/// <summary>
	/// Path of the materials row in the order info window, used for its count text and its
	/// InfoButton.
	/// </summary>
	private const string OrderInfoMaterial = "OrderInfoWindow/materialScrollPlace/scrollContent/TileOrderInfoItem(Clone)";

	[Fact]
	public void BuyMaterialsInTheShopFillsACellUpToEightAndRefusesWithoutRoom()
	{
		TestGame.Start();
		float money = TestGame.Data.playerState.MoneyRUB;

		// Three rods at 400 each go into a single cell.
		BuySteelRods(3);
		Assert.Equal(money - 400f * 3, TestGame.Data.playerState.MoneyRUB);
		MaterialStoreCellState cell = TestGame.Data.materialStoreList.Single();
		Assert.Equal(MaterialDescription.MaterialType.SteelRod, cell.materialType);
		Assert.Equal(3f, cell.qty);

		// Six more do not fit in the one cell of eight: nothing is stored or charged, the dialog leads to the store.
		BuySteelRods(6);
		// The dialog's LeftButton leads to the store window, where the cell still holds 3 of 8.
		Assert.Contains("InfoActionDialog/messageText: Недостаточно места на складе материалов", TestGame.Screen());
		Assert.Equal(3f, cell.qty);
		Assert.Equal(money - 400f * 3, TestGame.Data.playerState.MoneyRUB);
		TestGame.Run("click InfoActionDialog/LeftButton");
		string screen = TestGame.Screen();
		Assert.Contains("WindowDefault(Clone)/_windowTitleText: Склад", screen);
		Assert.Contains("TileStoreMaterial(Clone)/qtyText: 3/8", screen);
		TestGame.AssertNoExceptions();
	}

	[Fact]
	public void OrderWithoutItsMaterialsIsRefusedUntilTheyAreBoughtFromTheOrderWindow()
	{
		TestGame.Start();
		PlaceMachineWithStaff();
		TestGame.Run("click OrdersButton");
		TestGame.Run("click getOrderButton");
		// The counts read have/need: 0 of the 2 rods this order needs are in store.
		Assert.Contains(OrderInfoMaterial + "/itemCountText: 0/2", TestGame.Screen());

		// Accept is refused: the button is disabled, selection mode does not start and no order
		// becomes active.
		TestGame.Run("click AcceptButton");
		Assert.Contains("Button OrderInfoWindow/AcceptButton (disabled)", TestGame.Screen());
		Assert.False(OrderSelectMode.Instance.IsRunned);
		Assert.Empty(TestGame.Data.orderActiveList);

		// The row's info panel buys the material, with the slider at 2 of a cell's 8 when the
		// dialog opens.
		TestGame.Run("click " + OrderInfoMaterial + "/InfoButton");
		TestGame.Run("click MaterialInfoPanel/buyRUBButton");
		Assert.Contains("InfoActionDialog/Slider/SliderText: 2/8", TestGame.Screen());
		TestGame.Run("click InfoActionDialog/LeftButton");
		// The tutorial's step is done with this purchase: its message closes the windows.
		TestGame.CloseMessages();
		TestGame.Run("click OrdersButton");
		TestGame.Run("click getOrderButton");
		string screen = TestGame.Screen();
		Assert.Contains(OrderInfoMaterial + "/itemCountText: 2/2", screen);
		Assert.Contains("Button OrderInfoWindow/AcceptButton sprite ", screen);
		TestGame.AssertNoExceptions();
	}

	[Fact]
	public void TakeOrderOnThePlacedMachineWithItsStaff()
	{
		TestGame.Start();
		MachineState machine = PlaceMachineWithStaff();
		BuySteelRods(2);
		TestGame.Run("click OrdersButton");
		TestGame.Run("click getOrderButton");
		string screen = TestGame.Screen();
		// Each row reads have/need: the machine, its staff and the two rods are all there.
		Assert.Contains("OrderInfoWindow/machineScrollPlace/scrollContent/TileOrderInfoItem(Clone)/itemCountText: 1/1", screen);
		Assert.Contains("OrderInfoWindow/emplScrollPlace/scrollContent/TileOrderInfoItem(Clone)/itemCountText: 1/1", screen);
		Assert.Contains(OrderInfoMaterial + "/itemCountText: 2/2", screen);

		// Accept starts selection mode; tapping the machine gives it the order.
		TestGame.Run("click AcceptButton");
		Assert.Contains("OkCancelDialog/dialogText: Выберите станки для выполнения заказа", TestGame.Screen());
		TestGame.Run("tap " + machine.SceneObjectId);

		OrderActiveState order = TestGame.Data.orderActiveList.Single();
		Assert.Equal("OrderId_1", order.OrderId);
		Assert.Equal(OrderActiveState.Status.Process, order.CurStatus);
		Assert.Equal(order.OrderId, machine.OrderId);
		// The order id is set on the machine and on both its men, and the rods are taken from the
		// store, leaving no SteelRod cell.
		Assert.Equal(order.OrderId, machine.GetEmplState(ManState.ManType.Worker).LastOrderId);
		Assert.Equal(order.OrderId, machine.GetEmplState(ManState.ManType.Engineer).LastOrderId);
		Assert.DoesNotContain(TestGame.Data.materialStoreList, x => x.materialType == MaterialDescription.MaterialType.SteelRod);
		Assert.DoesNotContain("Выберите станки для выполнения заказа", TestGame.Screen());
		TestGame.AssertNoExceptions();
	}

	[Fact]
	public void FullBoxStopsTheOrderUntilTappedAndTheProfitWaitsOnTheMachine()
	{
		TestGame.Start();
		MachineState machine = PlaceMachineWithStaff();
		// Order 3: ten axles of 250 kg overflow the 2000 kg product box.
		OrderActiveState order = TakeOrder(machine, 3, 4);
		TestGame.CloseMessages();

		// Thirty seconds fill the box: the machine and the order both wait on it.
		Elapse(order, 30);
		Assert.Equal(MachineState.Status.ProductBoxFull, machine.CurStatus);
		Assert.Equal(OrderActiveState.Status.WaitProductBoxFull, order.CurStatus);
		// ProcessedTime stops while the box is full: another 30 seconds leave it unchanged.
		float stoppedAt = order.ProcessedTime;
		Elapse(order, 30);
		Assert.Equal(stoppedAt, order.ProcessedTime);
		TestGame.CloseMessages();

		// Tapping the machine empties the box and the order goes on.
		TestGame.Run("tap " + machine.SceneObjectId);
		Assert.False(machine.BoxIsFull(MachineController.BoxType.Product));
		Assert.Equal(OrderActiveState.Status.Process, order.CurStatus);
		// Thirty more seconds finish it; it leaves the active list and its id goes to
		// orderDoneList.
		Elapse(order, 30);
		Assert.Equal(OrderActiveState.Status.Completed, order.CurStatus);
		Assert.Empty(TestGame.Data.orderActiveList);
		Assert.Contains("OrderId_3", TestGame.Data.orderDoneList);
		string screen = TestGame.Screen();
		Assert.Contains("MainEngineerMessageWindow/windowHeaderText: Заказ выполнен", screen);
		Assert.Contains("OrderDoneInfoPanel/custNameText: АО Шахтоуправление Северное", screen);

		// The profit waits on the machine and is not yet in the balance; tapping collects it and
		// sets all three profits to zero.
		float profit = machine.ProfitRub;
		float money = TestGame.Data.playerState.MoneyRUB;
		Assert.True(profit > 0 && profit <= 4000);
		Assert.Equal(1f, machine.ProfitGold);
		TestGame.CloseMessages();
		TestGame.Run("tap " + machine.SceneObjectId);
		Assert.Equal(money + profit, TestGame.Data.playerState.MoneyRUB);
		Assert.Equal(0f, machine.ProfitRub);
		Assert.Equal(0f, machine.ProfitGold);
		Assert.Equal(0f, machine.ProfitExp);
		TestGame.AssertNoExceptions();
	}

	[Fact]
	public void BuyAllBuysWhatTheOrderLacksAndTakesItAutomatically()
	{
		TestGame.Start();
		MachineState machine = PlaceMachineWithStaff();
		// Order 1 with its 2 rods is finished first, and its profit collected by the tap.
		Elapse(TakeOrder(machine, 1, 2), 30);
		TestGame.CloseMessages();
		TestGame.Run("tap " + machine.SceneObjectId);
		float money = TestGame.Data.playerState.MoneyRUB;

		TestGame.Run("click OrdersButton");
		// Row 2 of the list is now order 3, which needs 4 rods with none in store.
		TestGame.Run("click getOrderButton 2");
		Assert.Contains(OrderInfoMaterial + "/itemCountText: 0/4", TestGame.Screen());
		// BuyAll offers taking the order automatically as a paid service, bought here with gold.
		TestGame.Run("click BuyAllButton");
		Assert.Contains("PayableServiceInfoPanel/serviceTypeText: Принять заказ автоматически", TestGame.Screen());
		TestGame.Run("click PayableServiceInfoPanel/buyGoldButton");

		OrderActiveState order = TestGame.Data.orderActiveList.Single();
		Assert.Equal("OrderId_3", order.OrderId);
		Assert.Equal(order.OrderId, machine.OrderId);
		// Exactly the four rods it needs were bought, and then spent (the money is a float near a
		// billion: it moves in steps of 64).
		Assert.Equal(money - 400f * 4, TestGame.Data.playerState.MoneyRUB, 256f);
		Assert.DoesNotContain(TestGame.Data.materialStoreList, x => x.materialType == MaterialDescription.MaterialType.SteelRod);
		Assert.DoesNotContain("OrderInfoWindow/", TestGame.Screen());
		TestGame.AssertNoExceptions();
	}

	[Fact]
	public void BuyAllPaysForAMaterialWithNoRublePriceInGold()
	{
		TestGame.Start();
		PlaceMachineWithStaff();
		// The rouble price of the rod description is set to 0, leaving only its gold price.
		MaterialDescription rod = (MaterialDescription)Singleton.Instance.materialItemRepository.itemList.Single(x => ((MaterialDescription)x).materialType == MaterialDescription.MaterialType.SteelRod);
		rod.priceRUB = 0;
		// Buy-all is offered once an order has been done.
		TestGame.Data.doneOrderCounter = 1;
		float rub = TestGame.Data.playerState.MoneyRUB;
		float gold = TestGame.Data.playerState.MoneyGold;

		TestGame.Run("click OrdersButton");
		TestGame.Run("click getOrderButton");
		TestGame.Run("click BuyAllButton");
		TestGame.Run("click PayableServiceInfoPanel/buyGoldButton");
		Assert.Equal("OrderId_1", TestGame.Data.orderActiveList.Single().OrderId);
		Assert.Equal(rub, TestGame.Data.playerState.MoneyRUB);
		// Two rods at a coin each, and the service's coin.
		Assert.Equal(gold - 2 * rod.priceGold - 1, TestGame.Data.playerState.MoneyGold);
		TestGame.AssertNoExceptions();
	}

	[Fact]
	public void EachLevelOfAWorkerAboveTheOrdersLevelAddsATenthToTheEfficiency()
	{
		TestGame.Start();
		MachineState machine = PlaceMachineWithStaff();
		ManState worker = machine.GetEmplState(ManState.ManType.Worker);
		ManState engineer = machine.GetEmplState(ManState.ManType.Engineer);
		// Experience for a level is added and the level-up bought through the staff list.
		worker.AddExp(worker.ManDescription.lvlUpExp);
		TestGame.Run("click StaffListButton");
		TestGame.Run("click lvlUpButton");
		TestGame.Run("click InfoActionDialog/LeftButton");
		TestGame.Run("click WindowDefault(Clone)/CloseButton");

		OrderActiveState order = TakeOrder(machine, 1, 2);

		// The order needs level 0 and the worker is level 1, so the worker's efficiency gains 0.1
		// before it is multiplied by the engineer's: e.g. 1.0 and 0.9 give 1.1 × 0.9 = 0.99,
		// compared to 4 decimals.
		Assert.Equal(0, order.OrderDescription.NeedEmplsLvl());
		Assert.Equal(1, worker.lvl);
		Assert.Equal((worker.ManDescription.efficiency + 0.1f) * engineer.ManDescription.efficiency, order.OrderDescription.CalcAverageEfficiency(order), 4);
		TestGame.AssertNoExceptions();
	}

	[Fact]
	public void CancelActiveOrderFromTheActiveList()
	{
		TestGame.Start();
		MachineState machine = PlaceMachineWithStaff();
		OrderActiveState order = TakeOrder(machine, 1, 2);
		TestGame.Run("click OrdersButton");
		// This screen (1136 x 640) is not a big one: the tiles keep their own font size.
		Assert.NotEqual(WindowTileIniterOrderListAll.TEXT_SIZE_BIG_SCREEN, TestGame.Find<WindowTileIniterOrderListAll>().custNameText.fontSize);
		TestGame.Run("click TabButton(Clone) 2");
		Assert.Contains("TileOrderListActive(Clone)/orderDescriptionText: Партия распределительных валов для автомобилей", TestGame.Screen());
		Assert.NotEqual(WindowTileIniterOrderListActive.TEXT_SIZE_BIG_SCREEN, TestGame.Find<WindowTileIniterOrderListActive>().orderDescriptionText.fontSize);

		// Cancelling asks first; LeftButton confirms.
		TestGame.Run("click cancelOrderButton");
		Assert.Contains("InfoActionDialog/messageText: Вы действительно хотите отменить данный заказ?", TestGame.Screen());
		TestGame.Run("click InfoActionDialog/LeftButton");

		// The order is cancelled and removed, and the machine and worker lose its id, leaving the
		// machine Idle.
		Assert.Equal(OrderActiveState.Status.Cancelled, order.CurStatus);
		Assert.Empty(TestGame.Data.orderActiveList);
		Assert.Equal(string.Empty, machine.OrderId);
		Assert.Equal(string.Empty, machine.GetEmplState(ManState.ManType.Worker).LastOrderId);
		Assert.Equal(MachineState.Status.Idle, machine.CurStatus);
		Assert.DoesNotContain("TileOrderListActive(Clone)", TestGame.Screen());
		TestGame.AssertNoExceptions();
	}

	// A CT16k20 bought in the shop and placed with OK, a worker and an engineer hired, as a player does it.
	private static MachineState PlaceMachineWithStaff()
	{
		TestGame.PlaceMachine();
		TestGame.Run("click StaffShopButton");
		TestGame.Run("click recruitButton");
		TestGame.Run("click InfoActionDialog/LeftButton");
		// The second tab of the staff shop hires the engineer.
		TestGame.Run("click TabButton(Clone) 2");
		TestGame.Run("click recruitButton");
		TestGame.Run("click InfoActionDialog/LeftButton");
		TestGame.Run("click WindowDefault(Clone)/CloseButton");
		MachineState machine = Singleton.Instance.workshopState.machinesInsideList.Single();
		Assert.NotNull(machine.GetEmplState(ManState.ManType.Worker));
		Assert.NotNull(machine.GetEmplState(ManState.ManType.Engineer));
		return machine;
	}

	// Steel rods from the shop's materials tab: the slider stepped to the amount, then "Да".
	private static void BuySteelRods(int _qty)
	{
		TestGame.Run("click ShopButton");
		TestGame.Run("click TabButton(Clone) 2");
		TestGame.Run("click buyRUBButton");
		// The slider is moved one click at a time from either side until its value equals _qty.
		UnityEngine.UI.Slider slider = InfoActionDialogController.Instance().slider;
		while (slider.value < _qty)
			TestGame.Run("click PlusButton");
		while (slider.value > _qty)
			TestGame.Run("click MinusButton");
		TestGame.Run("click InfoActionDialog/LeftButton");
		TestGame.Run("click WindowDefault(Clone)/CloseButton");
	}

	// The order's materials bought, the order taken from its row in the list, the machine tapped.
	private static OrderActiveState TakeOrder(MachineState _machine, int _row, int _rods)
	{
		BuySteelRods(_rods);
		TestGame.Run("click OrdersButton");
		// _row picks the row in the order list; _rods must cover what that order needs for Accept
		// to go through.
		TestGame.Run("click getOrderButton " + _row);
		TestGame.Run("click AcceptButton");
		TestGame.Run("tap " + _machine.SceneObjectId);
		// Single expects this to be the only active order.
		return TestGame.Data.orderActiveList.Single();
	}

	// Time passes for the order as it does while the game is closed: its last tick moves back.
	private static void Elapse(OrderActiveState _order, double _seconds)
	{
		// lastTickTime is a private instance field of SceneObjectState, so it is reached by
		// reflection.
		FieldInfo lastTick = typeof(SceneObjectState).GetField("lastTickTime", BindingFlags.Instance | BindingFlags.NonPublic);
		// The last tick moves back by _seconds, e.g. 30 s back from now; the frame that follows
		// counts those 30 seconds as passed.
		lastTick.SetValue(_order, ((DateTime)lastTick.GetValue(_order)).AddSeconds(-_seconds));
		TestGame.Frames(1);
	}

}
