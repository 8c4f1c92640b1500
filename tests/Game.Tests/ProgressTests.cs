/*
 * Xunit tests that drive the running game through TestGame. Each test starts it with
 * TestGame.Start, sends text commands ("click", "tap", "drag", "pause", "resume"), advances frames
 * or waits, then asserts on state from TestGame.Data and Singleton.Instance and on the text dump
 * TestGame.Screen returns. Between them they cover the tutorial, level-ups with carried-over
 * experience, goal rewards, the player status window, the daily reward series and the special
 * offer. The private helpers at the end find live components by predicate, read arrow and blink
 * cues, step through the main engineer's message queue, and read or write private fields by
 * reflection. Every test ends by calling TestGame.AssertNoExceptions.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Levels, goals and the tutorial, the player status, the daily reward, the special offer.</summary>
public class ProgressTests
{
	/// <summary>
	/// Walks the tutorial in order. Each step closes its message, then checks the arrow on the
	/// button to press and the blink on the tile to use. After the action it checks that the step's
	/// target is done and that the arrow has gone.
	/// </summary>
	[Fact]
	public void TutorialIsFollowedToItsEnd()
	{
		TestGame.Start();
		UIManager ui = Singleton.Instance.uiManager;
		// MessageText is empty while the main engineer's window is inactive, so this fails if no
		// message opened on start.
		Assert.Contains("Приветствуем вас на вашем заводе", MessageText());

		TestGame.Run("click CloseBottomButton");
		Assert.Contains("токарного станка СТ 16к20", MessageText());
		TestGame.Run("click CloseBottomButton");
		Assert.True(HasArrow(ui.shopButton));
		TestGame.Run("click ShopButton");
		// Live takes the first live tile that matches and throws when none does, so a missing tile
		// fails here rather than at the click.
		Assert.True(Blinks(Live<WindowTileIniterBuyItem>(x => x.IsMachine16k20())));
		TestGame.Run("click buyRUBButton");
		// The purchase waits behind a confirm dialog; the target is only checked after its ok
		// button.
		TestGame.Run("click OkCancelDialog/okButton");
		Assert.True(PlayersTargetState.TargetIsDone(PlayersTargetState.TargetType.EduFirstMachine));
		Assert.False(HasArrow(ui.shopButton));

		// CloseMessagesUntil clicks past any messages queued between the purchase and the hiring
		// step.
		Assert.Contains("наймем одного рабочего и одного инженера", CloseMessagesUntil("наймем"));
		TestGame.Run("click CloseBottomButton");
		Assert.True(HasArrow(ui.emplShopButton));
		TestGame.Run("click StaffShopButton");
		Assert.True(Blinks(Live<WindowTileIniterRecruitMan>(x => x.IsWorker0())));
		TestGame.Run("click recruitButton");
		TestGame.Run("click InfoActionDialog/LeftButton");
		// Once the worker is hired, his tile stops blinking and the next cue is the arrow on the
		// engineers' tab.
		Assert.False(Blinks(Live<WindowTileIniterRecruitMan>(x => x.IsWorker0())));
		Assert.True(HasArrow(Live<TabButtonIniter>(x => x.IsEngineerShopTab()).gameObject));
		// The number after the name picks the tab: 2 is the engineers' tab, whose arrow was just
		// checked.
		TestGame.Run("click TabButton(Clone) 2");
		TestGame.Run("click recruitButton");
		TestGame.Run("click InfoActionDialog/LeftButton");
		Assert.True(PlayersTargetState.TargetIsDone(PlayersTargetState.TargetType.EduFirstEmpl));
		Assert.False(HasArrow(ui.emplShopButton));

		Assert.Contains("один инженер может обслуживать до 3-х станков", MessageText());
		Assert.Contains("закупить два ящика стальных прутков", CloseMessagesUntil("прутков"));
		Assert.True(PlayersTargetState.TargetIsDone(PlayersTargetState.TargetType.EduEngineerInfo));
		// Clears the rest of the message queue so the shop arrow can be checked with no message
		// over it.
		TestGame.CloseMessages();
		Assert.True(HasArrow(ui.shopButton));
		TestGame.Run("click ShopButton");
		TabButtonIniter materialsTab = Live<TabButtonIniter>(x => x.IsMaterialShopTab());
		Assert.True(HasArrow(materialsTab.gameObject));
		TestGame.Run("click TabButton(Clone) 2");
		Assert.True(Blinks(Live<WindowTileIniterBuyItem>(x => x.IsStealRoad())));
		TestGame.Run("click buyRUBButton");
		// The plus button raises the amount once, toward the two boxes the message asks for,
		// before the purchase is confirmed.
		TestGame.Run("click InfoActionDialog/Slider/PlusButton");
		TestGame.Run("click InfoActionDialog/LeftButton");
		Assert.True(PlayersTargetState.TargetIsDone(PlayersTargetState.TargetType.EduBuyMaterial));
		Assert.False(HasArrow(ui.shopButton));

		Assert.Contains("Теперь у нас есть все необходимое чтобы принять заказ", MessageText());
		TestGame.Run("click CloseBottomButton");
		Assert.True(HasArrow(ui.ordersButton));
		Assert.True(Blinks(ui.takeOrderButton));
		TestGame.Run("click OrdersButton");
		// The first order is found by casting each tile's itemDescription to OrderDescription; its
		// get button, not the tile, must blink.
		Assert.True(Blinks(Live<WindowTileIniterOrderListAll>(x => ((OrderDescription)x.itemDescription).IsFirstOrder()).getOrderButton.gameObject));
		TestGame.Run("click getOrderButton");
		TestGame.Run("click OrderInfoWindow/AcceptButton");
		TestGame.CloseMessages();
		// Single fails unless the workshop holds exactly one machine. Tapping it is the last
		// tutorial action, after which the tutorial flag is off and every Education target is
		// done.
		TestGame.Run("tap " + Singleton.Instance.workshopState.machinesInsideList.Single().SceneObjectId);

		Assert.Single(TestGame.Data.orderActiveList);
		Assert.False(TestGame.Data.educationIsActive);
		Assert.True(TestGame.Data.playersTargetList.Where(x => x.Kind == PlayersTargetState.TargetKind.Education).All(x => x.IsDone()));
		Assert.False(HasArrow(ui.ordersButton));
		Assert.False(Blinks(ui.takeOrderButton));

		// The third done order brings the premium research step; opening the premium tab ends it.
		TestGame.Data.doneOrderCounter = 2;
		// With the counter at 2, the order accepted above makes it 3 when done. The loop waits at
		// most 50 times 0.2 and stops as soon as the counter reaches 3, and the assert after it
		// fails if it never got there.
		for (int i = 0; i < 50 && TestGame.Data.doneOrderCounter < 3; i++)
			TestGame.Wait(0.2);
		Assert.Equal(3, TestGame.Data.doneOrderCounter);
		Assert.Contains("выплатив премию инженерам", CloseMessagesUntil("премию"));
		TestGame.CloseMessages();
		Assert.True(HasArrow(ui.researchButton));
		TestGame.Run("click ResearchButton");
		TestGame.Run("click TabButton(Clone) 5");
		Assert.True(PlayersTargetState.TargetIsDone(PlayersTargetState.TargetType.EduPremiumResearch));
		Assert.False(HasArrow(ui.researchButton));
		TestGame.AssertNoExceptions();
	}

	/// <summary>
	/// One gold purchase raises the level three times, and the test checks the leftover experience,
	/// the HUD texts, the order list text and the level-4 goal. A later jump to level 5 then brings
	/// the next status name and its message.
	/// </summary>
	[Fact]
	public void LevelUpCarriesTheExperienceOverAndUpdatesHudGoalsOrdersAndStatus()
	{
		TestGame.Start();
		PlayerState player = TestGame.Data.playerState;
		string orders = Singleton.Instance.uiManager.orderAlarmText.text;

		// 300 experience for the machine: levels 2, 3 and 4 (25 + 70 + 130), 75 of 200 left over.
		Singleton.Instance.machineManager.BuyMachine(Machine("LM50"), Singleton.Currency.Gold);
		// Two frames let the purchase's confirm dialog appear before its ok button is clicked.
		TestGame.Frames(2);
		TestGame.Run("click OkCancelDialog/okButton");

		Assert.Equal(4, player.Lvl);
		Assert.Equal(75, player.Experience);
		// 120 frames pass before the HUD is read, giving its texts time to refresh.
		TestGame.Frames(120);
		string hud = TestGame.Screen();
		Assert.Contains("InfoPanel/lvlText: 4", hud);
		Assert.Contains("progressbarDynamicSimpleExp/percentText: 75/200", hud);
		Assert.Contains("InfoPanel/playerStatusText: Подпольный цех", hud);
		// Compared with the text read before the purchase: a new level must change the orders'
		// alarm text.
		Assert.NotEqual(orders, Singleton.Instance.uiManager.orderAlarmText.text);
		Assert.True(PlayersTargetState.TargetIsDone(PlayersTargetState.TargetType.GetLvl_4));

		TestGame.ReachLevel(5);
		Assert.Contains("InfoPanel/playerStatusText: Кустарное производство", TestGame.Screen());
		Assert.Contains("Вы достигли 5 уровня и теперь вам доступен ряд исследований", CloseMessagesUntil("доступен ряд исследований"));
		TestGame.AssertNoExceptions();
	}

	/// <summary>
	/// The level-2 goal pays 2000 rubles and the level-10 goal pays 5 gold. The test checks the
	/// money, the goal's message and the goal's tile in the targets window.
	/// </summary>
	[Fact]
	public void GoalRewardIsPaidShownAndListed()
	{
		TestGame.Start();
		PlayerState player = TestGame.Data.playerState;
		float rub = player.MoneyRUB;
		float gold = player.MoneyGold;

		TestGame.ReachLevel(2);
		Assert.True(PlayersTargetState.TargetIsDone(PlayersTargetState.TargetType.GetLvl_2));
		Assert.Equal(rub + 2000f, player.MoneyRUB);
		// The message waits behind the tutorial's; closing one shows the next.
		Assert.Contains("Приветствуем вас", MessageText());
		string shown = CloseMessagesUntil("Вы достигли 2 уровня");
		Assert.Contains("windowHeaderText: Цель достигнута", shown);
		Assert.Contains("Вознаграждение: +2000 ₽", shown);
		TestGame.CloseMessages();
		TestGame.Run("click TargetsButton");
		// The tile is found by the start of its description. Its status image must then hold the
		// done sprite, and its profit text the reward.
		WindowTileIniterPlayersTarget tile = Live<WindowTileIniterPlayersTarget>(x => x.descriptionText.text.StartsWith("Достигни 2 уровня"));
		Assert.Equal(tile.spriteDoneIcon, tile.statusImage.sprite);
		Assert.Equal("+2000 ₽", tile.profitText.text);

		// MoneyGold is compared with its value from before the first level-up, so any gold paid on
		// the way to level 10 counts toward the 5.
		TestGame.ReachLevel(10);
		Assert.True(PlayersTargetState.TargetIsDone(PlayersTargetState.TargetType.GetLvl_10));
		Assert.Equal(gold + 5f, player.MoneyGold);
		Assert.Contains("Вознаграждение: +5 Монет", CloseMessagesUntil("Вы достигли 10 уровня"));
		TestGame.AssertNoExceptions();
	}

	/// <summary>
	/// At level 8 the status window lists 12 ranks. The first three are open, and the third is the
	/// current one, marked by its star and scrolled to. The other nine are grey.
	/// </summary>
	[Fact]
	public void StatusWindowListsTheRanksGreysTheLockedOnesAndScrollsToTheCurrent()
	{
		TestGame.Start();
		TestGame.ReachLevel(8);
		TestGame.CloseMessages();

		TestGame.Run("click InfoPanel/PlayerStatusButton");

		// Screen lines are kept only when they are Text lines of the status window showing a
		// statusNameText, which gives the rank names in screen order.
		string[] names = TestGame.Screen().Split('\n').Where(x => x.StartsWith("Text  PlayerStatusWindow/") && x.Contains("statusNameText")).ToArray();
		Assert.Equal(12, names.Length);
		Assert.EndsWith(": Подпольный цех", names[0]);
		Assert.EndsWith(": Малый бизнес", names[2]);
		Assert.EndsWith(": Хозяин денег", names[11]);
		// FindObjectsOfType returns objects in no set order, so the tiles are sorted by the
		// integer of their StatusType to line up with the expected arrays.
		WindowTileIniterPlayerStatus[] tiles = UnityEngine.Object.FindObjectsOfType<WindowTileIniterPlayerStatus>().OrderBy(x => (int)x.playerStatusDescription.StatusType).ToArray();
		Assert.Equal(new[] { false, false, false, true, true, true, true, true, true, true, true, true }, tiles.Select(IsGrey).ToArray());
		// Only the third of the first four tiles has an active star.
		Assert.Equal(new[] { false, false, true, false }, tiles.Take(4).Select(x => x.starImage.gameObject.activeSelf).ToArray());
		// The ranks passed and the current one are open, the later ones are not.
		Assert.Equal(tiles.Select(x => !IsGrey(x)).ToArray(), tiles.Select(x => PlayerStatusManager.Instance.StatusIsOpen(x.playerStatusDescription.StatusType)).ToArray());
		ScrollRect scroll = PlayerStatusWindowController.Instance.scrollVlow.scrollView.GetComponent<ScrollRect>();
		// 12 tiles give 11 scroll steps, and a vertical position of 1 is the top. The current rank
		// at index 2 therefore gives 1 − 2/11 ≈ 0.8182, compared to 4 decimal places.
		Assert.Equal(1f - 2f / 11f, scroll.verticalNormalizedPosition, 4);
		TestGame.AssertNoExceptions();
	}

	[Fact]
	public void DailyRewardOfTheNextDayIsShownOnStartAndPaidOnClose()
	{
		// Start returns the save folder, which the second Start reloads so the backdated reward
		// date is read back from the save.
		string dataDir = TestGame.Start();
		Assert.Equal(EveryDayRewardState.RewardLvl.FirstVisit, TestGame.Data.everyDayRewardState.CurrentRewardLvl);
		Assert.False(MEMessageEveryDayRewardController.Instance.gameObject.activeSelf);
		// Backdating the last reward by one day makes the next start count as the following day of
		// the series; pausing before it keeps the changed state for the reload.
		SetLastRewardDate(DateTime.Now.AddDays(-1));
		TestGame.Run("pause");

		TestGame.Start(dataDir);
		float rub = TestGame.Data.playerState.MoneyRUB;
		Assert.Contains("EveryDayRewardWindow/rewardCurrentAmountText: +500 ₽", TestGame.Screen());
		TestGame.Run("click EveryDayRewardWindow/CloseButton");
		// The reward is paid when the window is closed, not when it is shown.
		Assert.Equal(rub + 500f, TestGame.Data.playerState.MoneyRUB);

		// Back the next day: day 2 of the series.
		SetLastRewardDate(DateTime.Now.AddDays(-1));
		TestGame.Run("resume");
		// Int2Str formats 1000 the way the window does, so the text matches whatever digit
		// grouping the game uses.
		Assert.Contains("EveryDayRewardWindow/rewardCurrentAmountText: +" + Singleton.Int2Str(1000) + " ₽", TestGame.Screen());
		TestGame.Run("click EveryDayRewardWindow/CloseButton");
		Assert.Equal(rub + 500f + 1000f, TestGame.Data.playerState.MoneyRUB);
		Assert.Equal(EveryDayRewardState.RewardLvl.Lvl_2, TestGame.Data.everyDayRewardState.CurrentRewardLvl);
		// Closing the window moves the stored visit date to today, which is why the resume below
		// finds nothing to pay.
		Assert.Equal(DateTime.Now.Date, TestGame.Data.everyDayRewardState.LastVisitDate.Date);

		// The same day again: nothing more.
		TestGame.Run("resume");
		Assert.False(MEMessageEveryDayRewardController.Instance.gameObject.activeSelf);
		TestGame.AssertNoExceptions();
	}

	/// <summary>
	/// Two days in a row bring the series to Lvl_2. A last reward two days back then drops it to
	/// Lvl_1, paying the first day's 500 rubles again.
	/// </summary>
	[Fact]
	public void MissedDayStartsTheDailyRewardSeriesAgain()
	{
		TestGame.Start();
		SetLastRewardDate(DateTime.Now.AddDays(-1));
		TestGame.Run("resume");
		TestGame.Run("click EveryDayRewardWindow/CloseButton");
		SetLastRewardDate(DateTime.Now.AddDays(-1));
		TestGame.Run("resume");
		TestGame.Run("click EveryDayRewardWindow/CloseButton");
		Assert.Equal(EveryDayRewardState.RewardLvl.Lvl_2, TestGame.Data.everyDayRewardState.CurrentRewardLvl);
		float rub = TestGame.Data.playerState.MoneyRUB;

		SetLastRewardDate(DateTime.Now.AddDays(-2));
		TestGame.Run("resume");

		Assert.Equal(EveryDayRewardState.RewardLvl.Lvl_1, TestGame.Data.everyDayRewardState.CurrentRewardLvl);
		Assert.Contains("EveryDayRewardWindow/rewardCurrentAmountText: +500 ₽", TestGame.Screen());
		TestGame.Run("click EveryDayRewardWindow/CloseButton");
		Assert.Equal(rub + 500f, TestGame.Data.playerState.MoneyRUB);
		TestGame.AssertNoExceptions();
	}

	/// <summary>
	/// The offer sells LM50 through an order until two are owned. It then waits WAITING_TIME before
	/// offering LCV500, with V300 queued after that.
	/// </summary>
	[Fact]
	public void SpecialOfferSellsItsMachineThroughItsOrderUntilEnoughAreOwned()
	{
		TestGame.Start();
		SpecOfferManager offer = TestGame.Data.specOfferManager;
		MachineDescription lm50 = Machine("LM50");
		Assert.True(offer.IsCurrentMachine(lm50));
		Assert.True(offer.IsNextMachine(Machine("LCV500")));
		// The offer starts with TOTAL_TIME on its timer; 60 seconds are allowed for the time since
		// start.
		Assert.InRange(offer.TimeLeftInt(), SpecOfferState.TOTAL_TIME - 60, SpecOfferState.TOTAL_TIME);
		// Level 2 is reached first so that the offer's order is in the order list.
		TestGame.ReachLevel(2);
		TestGame.CloseMessages();
		TestGame.Run("click OrdersButton");
		Assert.Contains("Кронштейны лазерной резки для вентиляции", TestGame.Screen());

		BuyFromOfferOrder();
		Assert.Equal(1, MachineManager.CountMachines(lm50.typeOfMachine));
		Assert.True(offer.IsCurrentMachine(lm50));
		TestGame.Run("drag 0 -150");
		BuyFromOfferOrder();

		Assert.Equal(2, MachineManager.CountMachines(lm50.typeOfMachine));
		// Owning two ends the offer for LM50 and starts the wait, while LCV500 stays queued as the
		// next machine.
		Assert.False(offer.IsCurrentMachine(lm50));
		Assert.True(offer.IsNextMachine(Machine("LCV500")));
		Assert.InRange(offer.TimeLeftInt(), SpecOfferManager.WAITING_TIME - 60, SpecOfferManager.WAITING_TIME);
		// The order stays for the machines the player has, but the machine is no longer sold.
		OpenOfferOrderMachine();
		Assert.Contains("MachineInfoPanel/typeOfMachineText: ЛМ 50", TestGame.Screen());
		Assert.DoesNotContain("MachineInfoPanel/buyGoldButton", TestGame.Screen());

		// A day later the next machine is offered.
		offer.IncProcessedTime(SpecOfferManager.WAITING_TIME);
		Assert.True(offer.IsCurrentMachine(Machine("LCV500")));
		Assert.True(offer.IsNextMachine(Machine("V300")));
		TestGame.AssertNoExceptions();
	}

	// ---- helpers ----

	// The offer's order in the order list, then its machine's message.
	private static void OpenOfferOrderMachine()
	{
		TestGame.CloseMessages();
		// All windows are closed first so the order list opens from a known state each time the
		// helper runs.
		UIManager.CloseAllWindows();
		TestGame.Run("click OrdersButton");
		// The offer's order is matched by the id Id2OrderId gives for "11", and its get button is
		// invoked directly rather than clicked by name.
		Live<WindowTileIniterOrderListAll>(x => x.itemDescription.ItemId == OrderItemRepository.Id2OrderId("11")).getOrderButton.onClick.Invoke();
		// Two frames let the order's window open before its messages are closed and its machine's
		// info button is clicked.
		TestGame.Frames(2);
		TestGame.CloseMessages();
		TestGame.Run("click machineScrollPlace/scrollContent/TileOrderInfoItem(Clone)/InfoButton");
	}

	/// <summary>
	/// Buys the offer's machine for gold from its order's machine panel and confirms with ok.
	/// </summary>
	private static void BuyFromOfferOrder()
	{
		OpenOfferOrderMachine();
		TestGame.Run("click MachineInfoPanel/buyGoldButton");
		TestGame.Run("click OkCancelDialog/okButton");
	}

	private static bool IsGrey(WindowTileIniterPlayerStatus _tile)
	{
		// Reads GrayscaleImage's private isGray field by reflection. GetField returns null if no
		// such field exists, and the call then throws.
		return (bool)typeof(GrayscaleImage).GetField("isGray", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(_tile.GetComponent<GrayscaleImage>());
	}

	// What the save holds as the day of the last daily reward.
	private static void SetLastRewardDate(DateTime _date)
	{
		// Writes the private lastVisitDate field straight into the live state, so the next start
		// or resume sees the backdated day.
		typeof(EveryDayRewardState).GetField("lastVisitDate", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(TestGame.Data.everyDayRewardState, _date);
	}

	private static MachineDescription Machine(string _id)
	{
		// The repository's item is cast to MachineDescription; the cast throws if the id names
		// another kind of item.
		return (MachineDescription)Singleton.Instance.machineItemRepository.Find(_id);
	}

	private static string MessageText()
	{
		MainEngineerMessageWindowController window = MainEngineerMessageWindowController.Instance;
		// Returning an empty string for a closed window lets callers test "no message" with a
		// plain equality.
		return window.gameObject.activeSelf ? TestGame.Screen() : string.Empty;
	}

	// Closes the main engineer's messages one by one until one holds the text (or none is left); returns the screen then.
	private static string CloseMessagesUntil(string _text)
	{
		// The cap of 10 closes ends the loop even if the text never appears; the last screen is
		// then returned for the assert to fail on.
		for (int i = 0; i < 10; i++)
		{
			string shown = MessageText();
			if (shown.Contains(_text) || shown == string.Empty)
				return shown;
			TestGame.Run("click MainEngineerMessageWindow/CloseBottomButton");
		}
		return MessageText();
	}

	private static bool HasArrow(GameObject _go)
	{
		// Inactive children are searched too (true), but an arrow counts only if it is active in
		// the hierarchy, so a hidden arrow reads as absent.
		return _go.GetComponentsInChildren<UIArrowController>(true).Any(x => x.gameObject.activeInHierarchy);
	}

	private static bool Blinks(Component _component)
	{
		return Blinks(_component.gameObject);
	}

	private static bool Blinks(GameObject _go)
	{
		ColorBlink blink = _go.GetComponent<ColorBlink>();
		// The component must be enabled and its own Enable flag set. GetComponent returns null on
		// an object with no ColorBlink, and this line then throws.
		return blink.enabled && blink.Enable;
	}

	private static T Live<T>(Func<T, bool> _match) where T : Component
	{
		return UnityEngine.Object.FindObjectsOfType<T>().First(_match);
	}
}
