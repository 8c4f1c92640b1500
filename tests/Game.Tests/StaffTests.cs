/*
 * Tests of hiring, the staff list, daily salary and repairs, run through TestGame. Hired men
 * appear near the door tile and walk to their machine, and WalkFrames frames are given for the
 * walk. LastPaid backdates the last salary payment so that unpaid days come due on the next check.
 * The helpers hire from a tab of the staff shop, open a machine's repair button and fetch the
 * single man of a type.
 */
using System;
using System.Collections;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Staff: hiring, the staff list, the daily salary and repairs.</summary>
public class StaffTests
{
	// Frames of 40 simulated seconds: enough for a man to walk between the door and a machine (1.5 tiles a second).
	const int WalkFrames = 40 * 30;

	// The first tile's hire button of the open hire window's tab, confirmed with "Да".
	static void Hire(int _tab)
	{
		TestGame.Run("click TabButton(Clone) " + _tab);
		TestGame.Run("click recruitButton");
		TestGame.Run("click InfoActionDialog/LeftButton");
	}

	// A man of the first tile of the hire window's tab (1 workers, 2 engineers, 3 repairers), window closed after.
	static ManState HireFromShop(ManState.ManType _manType, int _tab)
	{
		TestGame.Run("click StaffShopButton");
		Hire(_tab);
		TestGame.Run("click WindowDefault(Clone)/CloseButton");
		// Staff uses Single, so this fails unless exactly one man of the type is employed.
		return Staff(_manType);
	}

	// The repair button of the machine's window.
	static void Repair(MachineState _machine)
	{
		// Tapping the machine opens its window, which holds the repair button.
		TestGame.Run("tap " + _machine.SceneObjectId);
		TestGame.Run("click RepairButton");
	}

	// Last paid _days pay days (09:00) before the latest one.
	static DateTime LastPaid(int _days)
	{
		// payDay is the latest pay time. Setting the last payment _days earlier leaves that many
		// pay days unpaid: LastPaid(3) gives a 200-ruble worker 3 × 200 of debt at the next check.
		DateTime payDay = HRManager.GetCurrentWithTimeSalaryPaymentDateTime(DateTime.Now);
		TestGame.Data.lastSalaryPaymentDateTime = payDay.AddDays(-_days);
		return payDay;
	}

	static ManState Staff(ManState.ManType _manType)
	{
		// Single throws when there are none or several of the type.
		return Singleton.Instance.hrManager.GetEmpsList(_manType).Single();
	}

	// Within a tile of the door (24, 18), where hired men come in.
	static bool NearTheDoor(Vector2 _pos)
	{
		// The distance in tiles is |dx| + |dy| from the spawn point. A man at (24.5, 18.3) gives
		// 0.5 + 0.3 = 0.8 < 1 and counts as near the door.
		return Mathf.Abs(_pos.x - ManController.SPAWN_POS_X) + Mathf.Abs(_pos.y - ManController.SPAWN_POS_Y) < 1;
	}

	[Fact]
	public void HiredWorkerAndEngineerWalkFromTheDoorToTheMachine()
	{
		TestGame.Start();
		MachineState machine = TestGame.PlaceMachine();
		float money = TestGame.Data.playerState.MoneyRUB;

		TestGame.Run("click StaffShopButton");
		TestGame.Run("click recruitButton");
		Assert.Contains("Вы действительно хотите нанять сотрудника?", TestGame.Screen());
		TestGame.Run("click InfoActionDialog/LeftButton");
		ManState worker = Staff(ManState.ManType.Worker);
		// Hiring a worker charges 200 rubles at once.
		Assert.Equal(money - 200f, TestGame.Data.playerState.MoneyRUB);
		Assert.Equal(worker.SceneObjectId, machine.workerId);
		Assert.Contains(worker, Singleton.Instance.workshopState.workersInsideList);
		// The last point of the worker's path is his post at the machine, while he still stands
		// near the door.
		ArrayList path = worker.GetController<ManController>().GetPath();
		Assert.Equal(machine.GetEmplPos(ManState.ManType.Worker), (Vector2)path[path.Count - 1]);
		Assert.True(NearTheDoor(worker.curIsoPos));

		// The engineer from the main engineer's message about the engineers' first tile.
		TestGame.Run("click TabButton(Clone) 2");
		TestGame.Run("click TileRecruitMan(Clone)/InfoButton");
		Assert.Contains("saleryText: 400 ₽/день", TestGame.Screen());
		TestGame.Run("click EmplInfoPanel/recruitButton");
		TestGame.Run("click InfoActionDialog/LeftButton");
		ManState engineer = Staff(ManState.ManType.Engineer);
		Assert.Equal(engineer.SceneObjectId, machine.engineerId);
		// One engineer with one machine gives a count of 1, and there is no free machine left for
		// the next engineer.
		Assert.Equal(1, engineer.maintainedMachineCount);

		// No machine can take a second engineer: the hire ends with him waiting outside.
		money = TestGame.Data.playerState.MoneyRUB;
		TestGame.Run("click StaffShopButton");
		Hire(2);
		ManState spare = Singleton.Instance.hrManager.GetEmpsList(ManState.ManType.Engineer).Single(x => x != engineer);
		Assert.Contains(spare, TestGame.Data.workersOutsideList);
		Assert.Equal(0, spare.maintainedMachineCount);
		Assert.Null(spare.GetGameObject());
		Assert.Equal(money - 400f, TestGame.Data.playerState.MoneyRUB);

		TestGame.Frames(WalkFrames);
		Assert.Equal(machine.GetEmplPos(ManState.ManType.Worker), worker.curIsoPos);
		Assert.Equal(machine.GetEmplPos(ManState.ManType.Engineer), engineer.curIsoPos);
		Assert.False(worker.inTransit || engineer.inTransit);
		TestGame.AssertNoExceptions();
	}

	[Fact]
	public void StaffListPaysLevelsUpAndDismisses()
	{
		TestGame.Start();
		MachineState machine = TestGame.PlaceMachine();
		ManState worker = HireFromShop(ManState.ManType.Worker, 1);
		TestGame.Frames(WalkFrames);
		// One unpaid pay day makes the status read "Ждет зарплату" when the list opens.
		LastPaid(1);
		TestGame.Run("click StaffListButton");
		Assert.Contains("statusText: Ждет зарплату", TestGame.Screen());

		float money = TestGame.Data.playerState.MoneyRUB;
		TestGame.Run("click paySalaryButton");
		Assert.Equal(0f, worker.SalaryDebt);
		Assert.Equal(money - 200f, TestGame.Data.playerState.MoneyRUB);
		Assert.Contains("statusText: Простаивает", TestGame.Screen());

		Assert.Contains("lvlUpButton (disabled)", TestGame.Screen());
		// Experience equal to lvlUpExp enables the level-up button; one frame lets the list
		// refresh.
		worker.AddExp(worker.ManDescription.lvlUpExp);
		TestGame.Frames(1);
		GameObject before = worker.GetGameObject();
		TestGame.Run("click lvlUpButton");
		Assert.Contains("Вы действительно хотите повысить уровень сотрудника?", TestGame.Screen());
		TestGame.Run("click InfoActionDialog/LeftButton");
		Assert.Equal(1, worker.lvl);
		Assert.Equal("Worker1", worker.ItemId);
		Assert.Equal(0f, worker.CalcExpValuePartOfOne());
		// Unity's overloaded == makes a destroyed object equal null, so the old object has been
		// replaced by a new one with the level-1 sprite.
		Assert.True(before == null);
		Assert.Equal("Scene/Sprite/Worker1", worker.GetGameObject().GetComponent<SpriteRenderer>().sprite.name);
		string screen = TestGame.Screen();
		Assert.Contains("lvlText: Опытный рабочий", screen);
		Assert.Contains("salaryText: 500 ₽/день", screen);

		TestGame.Run("click leaveButton");
		Assert.Contains("Вы действительно хотите уволить сотрудника?", TestGame.Screen());
		TestGame.Run("click InfoActionDialog/LeftButton");
		Assert.Empty(Singleton.Instance.hrManager.GetEmpsList());
		Assert.Equal(string.Empty, machine.workerId);
		Assert.DoesNotContain("TileEmplList", TestGame.Screen());
		// The dismissed man is sent to the spawn point and disappears once he has walked there.
		Assert.Equal(ManController.SpawnPos(), worker.targetIsoPos);
		TestGame.Frames(WalkFrames);
		Assert.Null(worker.GetGameObject());
		TestGame.AssertNoExceptions();
	}

	[Fact]
	public void AnIdleManSentOutOnAPathFromAnotherTileWalksItBeforeHeIsGone()
	{
		TestGame.Start();
		TestGame.PlaceMachine();
		ManState worker = HireFromShop(ManState.ManType.Worker, 1);
		TestGame.Frames(WalkFrames);
		Assert.False(worker.inTransit);
		ManController controller = worker.GetController<ManController>();

		// The path to the door from the next tile of his way there.
		Vector2 nextTile = (Vector2)Singleton.Instance.workshop.GetPath(worker.curIsoPos, ManController.SpawnPos())[1];
		controller.SetPath(Singleton.Instance.workshop.GetPath(nextTile, ManController.SpawnPos()), true);
		TestGame.Frames(3);
		Assert.NotNull(worker.GetGameObject());
		Assert.True(worker.inTransit);

		TestGame.Frames(WalkFrames);
		Assert.Null(worker.GetGameObject());
		TestGame.AssertNoExceptions();
	}

	[Fact]
	public void EngineersNeededCarryTheMachinesLeftOverFromALevelBelow()
	{
		TestGame.Start();
		// Machines of the workers' levels 0, 1, 1 and 2: one engineer serves the first three, a second one the last.
		foreach (string machineId in new[] { "CT16k20", "CT6180", "CT6180", "VTM3L" })
			Singleton.Instance.workshopState.machinesInsideList.Add(MachineState.ConstructFromMachineDescription((MachineDescription)Singleton.Instance.machineItemRepository.Find(machineId)));

		Assert.Equal(2, Singleton.Instance.hrManager.CalcNeedEngineers());
		InfoPanelController.Instance().InitEmplInfoPanel();
		// No one is hired, so the panel's count starts at 0.
		Assert.Contains("InfoPanel/emplInfoText: 0/6", TestGame.Screen());
	}

	[Fact]
	public void DailySalaryRunsUpADebtAndTheFourthUnpaidDayMakesTheManLeave()
	{
		TestGame.Start();
		MachineState machine = TestGame.PlaceMachine();
		ManState worker = HireFromShop(ManState.ManType.Worker, 1);
		TestGame.Frames(2);
		Assert.Equal(0f, worker.SalaryDebt);

		DateTime payDay = LastPaid(3);
		TestGame.Run("click StaffListButton");
		Assert.Equal(3 * 200f, worker.SalaryDebt);
		// Processing the unpaid days moves lastSalaryPaymentDateTime to the latest pay time.
		Assert.Equal(payDay, TestGame.Data.lastSalaryPaymentDateTime);
		string screen = TestGame.Screen();
		Assert.Contains("statusText: Ждет зарплату", screen);
		Assert.Contains("ageText: 23", screen);

		// One more day on top of the three unpaid ones makes the fourth, and two frames let the
		// departure take effect.
		LastPaid(1);
		TestGame.Frames(2);
		Assert.DoesNotContain(worker, Singleton.Instance.hrManager.GetEmpsList());
		Assert.Equal(string.Empty, machine.workerId);
		Assert.DoesNotContain("TileEmplList", TestGame.Screen());
		TestGame.AssertNoExceptions();
	}

	[Fact]
	public void RepairSendsAFreeRepairerOrOffersToHireOneAndFreesHimWhenDone()
	{
		TestGame.Start();
		MachineState machine = TestGame.PlaceMachine();
		// What an order's breakdown event does.
		machine.SetBrokeValue(true);
		// A repairer who is owed a day's pay is not free.
		ManState owed = HireFromShop(ManState.ManType.Repairer, 3);
		LastPaid(1);
		TestGame.Frames(1);

		Repair(machine);
		// Yes on the message opens the hire window at an experienced repairer.
		Assert.Contains("messageText: Нет свободных ремонтников", TestGame.Screen());
		TestGame.Run("click InfoActionDialog/LeftButton");
		Assert.Contains("productDescriptionText: Опытный ремонтник", TestGame.Screen());
		TestGame.Run("click recruitButton");
		TestGame.Run("click InfoActionDialog/LeftButton");
		TestGame.Run("click WindowDefault(Clone)/CloseButton");
		// The new repairer is the one other than the owed one and waits outside with no scene
		// object.
		ManState repairer = Singleton.Instance.hrManager.GetEmpsList(ManState.ManType.Repairer).Single(x => x != owed);
		Assert.Contains(repairer, TestGame.Data.workersOutsideList);
		Assert.Null(repairer.GetGameObject());

		Repair(machine);
		Assert.Equal(repairer.SceneObjectId, machine.repairerId);
		Assert.True(machine.IsRepaired);
		Assert.Contains(repairer, Singleton.Instance.workshopState.workersInsideList);
		Assert.Equal(ManState.WorkState.Work, repairer.CurWorkState);
		Assert.Equal(machine.GetEmplPos(ManState.ManType.Repairer), repairer.targetIsoPos);
		Assert.True(NearTheDoor(repairer.curIsoPos));

		// The bar over the machine follows the repair from 0 to 1.
		TestGame.Data.repairResearchSpreedFactor = 20;
		// With the factor at 20, half a second gives a partial progress between 0.01 and 0.5.
		TestGame.Wait(0.5);
		Assert.InRange(TestGame.Find<SceneProgressbar>().Value, 0.01f, 0.5f);
		// As if the repairers' education were researched: the repair ends in a fraction of a second.
		TestGame.Data.repairResearchSpreedFactor = 10000;
		TestGame.Wait(0.2);
		Assert.False(machine.IsBroken);
		Assert.False(machine.IsRepaired);
		// A finished repair clears repairerId and the repairing flag and sends the man back out.
		Assert.Equal(string.Empty, machine.repairerId);
		Assert.Contains(repairer, TestGame.Data.workersOutsideList);
		Assert.Equal(ManState.WorkState.Idle, repairer.CurWorkState);
		Assert.Equal(ManController.SpawnPos(), repairer.targetIsoPos);
		TestGame.AssertNoExceptions();
	}

	[Fact]
	public void AWorkingManCannotBeDismissed()
	{
		TestGame.Start();
		MachineState machine = TestGame.PlaceMachine();
		machine.SetBrokeValue(true);
		ManState repairer = HireFromShop(ManState.ManType.Repairer, 3);
		Repair(machine);

		TestGame.Run("click StaffListButton");
		TestGame.Run("click TabButton(Clone) 3");
		string screen = TestGame.Screen();
		Assert.Contains("statusText: Работает", screen);
		Assert.Contains("leaveButton (disabled)", screen);
		TestGame.Run("click leaveButton");
		Assert.DoesNotContain("уволить", TestGame.Screen());
		Assert.Contains(repairer, Singleton.Instance.workshopState.workersInsideList);
		Assert.Equal(repairer.SceneObjectId, machine.repairerId);
		TestGame.AssertNoExceptions();
	}
}
