/*
 * Tests of research, the gold-paid services and the workshops, run through TestGame. Most tests
 * first set round money with SetMoney so that costs can be checked by exact subtraction.
 * PlaceMachine buys a machine for rubles and confirms it, and BuyService opens a paid service's
 * message and returns the gold its buy button took. Research and workshop construction are pushed
 * forward with IncProcessedTime and a few frames instead of waiting.
 */
using System.Linq;
using Xunit;

/// <summary>Research, the paid (gold) services and the workshops.</summary>
public class ResearchServiceWorkshopTests
{
	/// <summary>
	/// This buy button in the main engineer's paid-service panel is the one every service here is
	/// bought through.
	/// </summary>
	const string ServiceBuy = "MainEngineerMessageWindow/PayableServiceInfoPanel/buyGoldButton";

	static PlayerState Player
	{
		get { return TestGame.Data.playerState; }
	}

	// Amounts a float holds to the unit (the starting money rounds to 64).
	static void SetMoney()
	{
		Player.MoneyRUB = 1000000f;
		Player.MoneyGold = 1000f;
	}

	/// <summary>
	/// Buys for rubles, confirms after two frames, and takes the last entry of the workshop's
	/// machine list as the machine just placed.
	/// </summary>
	static MachineState PlaceMachine(string _itemId)
	{
		Singleton.Instance.machineManager.BuyMachine((MachineDescription)Singleton.Instance.machineItemRepository.Find(_itemId), Singleton.Currency.RUB);
		TestGame.Frames(2);
		TestGame.Run("click OkCancelDialog/okButton");
		return Singleton.Instance.workshopState.machinesInsideList.Last();
	}

	static ResearchState Research(ResearchDescription.ResearchType _type)
	{
		// List.Find returns null when no research has the type, and the caller's next member
		// access then throws.
		return TestGame.Data.researchList.Find(x => x.ResearchType == _type);
	}

	// A click that opens the paid service's message, then its buy button; the gold it took.
	static float BuyService(string _openCommand)
	{
		TestGame.Run(_openCommand);
		// Gold is read after the message opens and before the buy, so only the buy's own cost is
		// returned.
		float gold = Player.MoneyGold;
		TestGame.Run("click " + ServiceBuy);
		return gold - Player.MoneyGold;
	}

	[Fact]
	public void ResearchRunsToItsEndAndAPremiumEndsAfterItsTime()
	{
		TestGame.Start();
		TestGame.ReachLevel(5);
		TestGame.Run("click ResearchButton");
		SetMoney();

		// The first buy button on the opening tab starts StrongBearings for 5000 rubles and gives
		// 50 experience.
		TestGame.Run("click buyRUBButton 1");

		ResearchState bearings = Research(ResearchDescription.ResearchType.StrongBearings);
		Assert.Equal(ResearchState.Status.Started, bearings.CurrentStatus);
		Assert.Equal(1000000f - 5000f, Player.MoneyRUB);
		Assert.Equal(50, Player.Experience);
		// Adding the whole TotalTime at once finishes the research; two frames let the status and
		// the tile update.
		bearings.IncProcessedTime(bearings.TotalTime);
		TestGame.Frames(2);
		Assert.Equal(ResearchState.Status.Finished, bearings.CurrentStatus);
		Assert.Equal(0.9f, TestGame.Data.researchDegradationFactor);
		Assert.Contains("TileResearchDefault(Clone)/doneTxt", TestGame.Screen());

		TestGame.Run("click TabButton(Clone) 5");
		TestGame.Run("click buyGoldButton 1");

		ResearchState premium = Research(ResearchDescription.ResearchType.PremiumWorker);
		Assert.Equal(1000f - 15f, Player.MoneyGold);
		Assert.Equal(0.1f, TestGame.Data.productionResearchSpeedFactor);
		premium.IncProcessedTime(0.5f);
		TestGame.Frames(1);
		// Half a second in, the timer reads 23:59:59, which fits a premium lasting one day.
		Assert.Contains("TileResearchDefault(Clone)/progressText: 23:59:59", TestGame.Screen());
		premium.IncProcessedTime(premium.TotalTime);
		TestGame.Frames(2);
		Assert.Equal(ResearchState.Status.None, premium.CurrentStatus);
		Assert.Equal(0f, TestGame.Data.productionResearchSpeedFactor);
		TestGame.AssertNoExceptions();
	}

	[Fact]
	public void BottomPanelServicesAreChargedInGoldAndDone()
	{
		TestGame.Start();
		SetMoney();
		MachineState full = PlaceMachine("CT16k20");
		MachineState broken = PlaceMachine("CT16k20");
		full.SetBoxValue(MachineController.BoxType.Product, MachineController.BoxState.Full);
		broken.SetBrokeValue(true);
		Singleton.Instance.hrManager.RecruitMan((ManDescription)Singleton.Instance.workerItemRepository.itemList[0]);
		ManState worker = Singleton.Instance.hrManager.GetEmpsList().Single();
		worker.AddSalaryDebt(1);
		TestGame.ReachLevel(BotButtonsController.START_LVL);
		TestGame.Frames(2);
		Assert.Contains("BoxCounterText: 1", TestGame.Screen());
		Assert.Contains("MachineCounterText: 1", TestGame.Screen());

		Assert.Equal(1f, BuyService("click ClearAllBoxesButton"));
		Assert.False(full.BoxIsFull(MachineController.BoxType.Product));
		Assert.Equal(1f, BuyService("click RepairAllMachinesButton"));
		Assert.False(broken.IsBroken);
		float rub = Player.MoneyRUB;
		// Paying all salaries costs 5 gold and also takes 200 rubles from the player while
		// clearing the worker's debt.
		Assert.Equal(5f, BuyService("click PayAllSalaryButton"));
		Assert.Equal(0f, worker.SalaryDebt);
		Assert.Equal(rub - 200f, Player.MoneyRUB);
		// The main engineer premium costs 200 gold and starts its research.
		Assert.Equal(200f, BuyService("click MainEngineerPremiumButton"));
		Assert.Equal(ResearchState.Status.Started, Research(ResearchDescription.ResearchType.PremiumMainEngineer).CurrentStatus);
		TestGame.AssertNoExceptions();
	}

	[Fact]
	public void MachineWindowFastRepairAndOverhaulAreChargedAndDone()
	{
		TestGame.Start();
		SetMoney();
		MachineState machine = PlaceMachine("CT16k20");
		machine.SetBrokeValue(true);
		string tap = "tap " + machine.SceneObjectId + "/machineSprite";
		TestGame.Run(tap);

		Assert.Equal(1f, BuyService("click FastRepairButton"));
		Assert.False(machine.IsBroken);
		// After the repair is bought, the machine's state window must be closed.
		Assert.DoesNotContain("MachineStateWindow", TestGame.Screen());

		// Degradation is set to the machine's full lifeTime and the status recalculated, so the
		// window offers the overhaul.
		machine.degradation = machine.MachineDescription.lifeTime;
		machine.CalcNewStatus();
		TestGame.Run(tap);
		// The overhaul costs 3 gold and resets degradation to 0 with the machine back to Idle.
		Assert.Equal(3f, BuyService("click OverhaulButton"));
		Assert.Equal(0f, machine.degradation);
		Assert.Equal(MachineState.Status.Idle, machine.CurStatus);
		TestGame.AssertNoExceptions();
	}

	[Fact]
	public void AccelerationAndBuyAllAreChargedAndDone()
	{
		TestGame.Start();
		SetMoney();
		// A second workshop is added unbuilt, so the workshops window shows an accelerate button
		// for it.
		TestGame.Data.workshopList.Add(new WorkshopState("2", WorkshopDescription.Type.DefaultWorkshop));
		TestGame.Run("click WorkshopsButton");

		// Acceleration costs 100 gold, finishes construction at once and removes the progress
		// text.
		Assert.Equal(100f, BuyService("click AccelerateButton"));
		Assert.True(TestGame.Data.workshopList[1].isConstructed);
		Assert.DoesNotContain("progressText", TestGame.Screen());

		TestGame.Data.doneOrderCounter = 1;
		TestGame.Run("click OrdersButton");
		TestGame.Run("click getOrderButton 1");
		// Buy-all costs 1 gold, takes the order and places the one machine it needs.
		Assert.Equal(1f, BuyService("click BuyAllButton"));
		Assert.Single(TestGame.Data.orderActiveList);
		Assert.Single(Singleton.Instance.workshopState.machinesInsideList);
		TestGame.AssertNoExceptions();
	}

	[Fact]
	public void WorkshopsAreBoughtBuiltAndVisited()
	{
		TestGame.Start();
		SetMoney();
		PlaceMachine("CT16k20");
		TestGame.Run("click ShopButton");
		TestGame.Run("click TabButton(Clone) 3");

		TestGame.Run("click buyRUBButton 1");
		TestGame.Run("click InfoActionDialog/LeftButton");

		WorkshopState second = TestGame.Data.workshopList[1];
		Assert.False(second.isConstructed);
		// The two sums taken are the machine placed above and the workshop.
		Assert.Equal(1000000f - 250000f - 5000f, Player.MoneyRUB);
		second.IncProcessedTime(0.5f);
		TestGame.Frames(1);
		// Half a second into construction the timer reads one day 23:59:59, which fits a two-day
		// build.
		Assert.Contains("constructingWorkshopPanel/progressText: 1д. 23:59:59", TestGame.Screen());
		second.IncProcessedTime(second.TotalTime);
		TestGame.Frames(2);
		Assert.True(second.isConstructed);

		TestGame.Run("click GoToButton 2");
		Assert.Equal("2", TestGame.Data.curWorkshopId);
		Assert.Contains("workshopNameText: Цех № 2", TestGame.Screen());
		// The machine placed earlier belongs to workshop 1, so no MachineController exists while
		// workshop 2 is shown.
		Assert.Null(TestGame.Find<MachineController>());
		TestGame.Run("click WorkshopsButton");
		TestGame.Run("click GoToButton 1");
		Assert.Equal("1", TestGame.Data.curWorkshopId);
		Assert.NotNull(TestGame.Find<MachineController>());

		TestGame.Run("click ShopButton");
		TestGame.Run("click TabButton(Clone) 3");
		TestGame.Run("click buyGoldButton 2");
		TestGame.Run("click InfoActionDialog/LeftButton");
		Assert.True(TestGame.Data.workshopList[2].isConstructed);
		// 1000 gold minus the 600 the gold workshop cost.
		Assert.Equal(400f, Player.MoneyGold);
		TestGame.AssertNoExceptions();
	}

	[Fact]
	public void MoveToAWorkshopUnderConstructionIsRefused()
	{
		TestGame.Start();
		TestGame.Data.workshopList.Add(new WorkshopState("2", WorkshopDescription.Type.DefaultWorkshop));
		TestGame.Run("click WorkshopsButton");

		TestGame.Run("click GoToButton 2");

		Assert.Equal("1", TestGame.Data.curWorkshopId);
		Assert.Contains("InfoActionDialog/messageText: Выбранный цех еще не построен!", TestGame.Screen());
		TestGame.AssertNoExceptions();
	}

	[Fact]
	public void MainEngineerPremiumOfAnEarlierGameLeavesTheNewGamesOfferOpen()
	{
		TestGame.Start();
		TestGame.Run("click MainEngineerPremiumButton");
		TestGame.Run("click " + ServiceBuy);
		TestGame.Run("click InfoActionDialog/LeftButton");
		TestGame.Run("click SettingsButton");
		TestGame.Run("click NewGameButton");
		TestGame.Run("click InfoActionDialog/LeftButton");
		Assert.Equal(ResearchState.Status.None, Research(ResearchDescription.ResearchType.PremiumMainEngineer).CurrentStatus);

		TestGame.Run("click MainEngineerPremiumButton");

		// The screen dump marks disabled buttons with " (disabled)", so this checks that the
		// button is enabled.
		Assert.DoesNotContain(ServiceBuy + " (disabled)", TestGame.Screen());
		float gold = Player.MoneyGold;
		TestGame.Run("click " + ServiceBuy);
		Assert.Equal(ResearchState.Status.Started, Research(ResearchDescription.ResearchType.PremiumMainEngineer).CurrentStatus);
		Assert.True(Player.MoneyGold < gold);
		TestGame.AssertNoExceptions();
	}
}
