/*
 * Drives the whole game through TestGame, which starts it over a data directory, runs text
 * commands such as clicks, drags, pause and resume, steps frames and reads the screen back as
 * text. Each test then compares the game state in TestGame.Data and Singleton.Instance with what
 * the screen shows. Restart tests keep the directory returned by the first Start and pass it to a
 * second Start, so what one run left on disk is what the next one loads. Every test ends with
 * TestGame.AssertNoExceptions as its last check.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Internal;
using Xunit;

/// <summary>
/// The game's life around the play: loading and saving, quitting, a new game, the settings, the
/// feedback prompt, notifications, the camera, the workers' walk and the HUD.
/// </summary>
public class GameLifeTests
{
	/// <summary>
	/// The message the info dialog shows when no save copy could be read; the tests look for it
	/// with the dialog's path prefix and also as bare text.
	/// </summary>
	const string Damaged = "Файл сохранений игры поврежден! Прогресс потерян.";

	[Fact]
	public void DamagedSaveWithNoGoodBackupShowsTheMessageAndTheGameGoesOn()
	{
		string dataDir = TestGame.Start();
		TestGame.Run("pause");
		// The main file and the BkpSave copy are overwritten with text that is not a save, and the
		// DubleBkpSave copy is deleted, so no copy can be read.
		File.WriteAllText(Path.Combine(dataDir, "GameDataManager__0001.dat"), "damaged");
		File.WriteAllText(Path.Combine(dataDir, "BkpSave", "GameDataManager__0001.dat"), "damaged");
		File.Delete(Path.Combine(dataDir, "DubleBkpSave", "GameDataManager__0001.dat"));

		// Starting again over the same directory makes the game read the broken files.
		TestGame.Start(dataDir);

		Assert.Contains("InfoActionDialog/messageText: " + Damaged, TestGame.Screen());
		TestGame.Run("click InfoActionDialog/CloseButton");
		Assert.DoesNotContain(Damaged, TestGame.Screen());
		// The game goes on as a fresh one: the balance is the 1999888 a new game starts with, and
		// the first workshop has its default name.
		Assert.Equal(1999888f, TestGame.Data.playerState.MoneyRUB);
		Assert.Contains("workshopNameText: Цех № 1", TestGame.Screen());
		TestGame.AssertNoExceptions();
	}

	[Fact]
	public void DamagedSaveIsTakenFromTheFirstGoodBackupWithoutAMessage()
	{
		string dataDir = TestGame.Start();
		string main = Path.Combine(dataDir, "GameDataManager__0001.dat");
		string bkp = Path.Combine(dataDir, "BkpSave", "GameDataManager__0001.dat");
		// The spend makes the saved balance differ from a new game's, so the later equality can
		// only come from a backup and not from a fresh start.
		TestGame.Data.playerState.CommitBuyTrans(Singleton.Currency.RUB, -100000f);
		TestGame.Run("pause");
		// Both backups are written after the spend, so they hold the lowered balance.
		TestGame.Data.SaveBkp();
		TestGame.Data.SaveDubleBkp();
		float money = TestGame.Data.playerState.MoneyRUB;
		// Only the main file is broken here, so the first good copy is the BkpSave one.
		File.WriteAllText(main, "damaged");

		TestGame.Start(dataDir);
		Assert.Equal(money, TestGame.Data.playerState.MoneyRUB);

		// Now the main file and the BkpSave copy are both broken, leaving the DubleBkpSave copy;
		// the balance must still match and no message may appear.
		File.WriteAllText(main, "damaged");
		File.WriteAllText(bkp, "damaged");
		TestGame.Start(dataDir);
		Assert.Equal(money, TestGame.Data.playerState.MoneyRUB);
		Assert.DoesNotContain(Damaged, TestGame.Screen());
		TestGame.AssertNoExceptions();
	}

	[Fact]
	public void GameIsSavedWhenTheAppEnds()
	{
		string dataDir = TestGame.Start();
		// No pause is run in this test, so the spent gold can only come back after the restart
		// from what is written when the app ends.
		TestGame.Data.playerState.CommitBuyTrans(Singleton.Currency.Gold, -50f);
		float gold = TestGame.Data.playerState.MoneyGold;

		PlayerLoop.Finish();
		TestGame.Start(dataDir);

		Assert.Equal(gold, TestGame.Data.playerState.MoneyGold);
		// Makes sure the spend really lowered the gold, so the equality above is not two fresh
		// games with the same start.
		Assert.True(gold < 1999888f);
		TestGame.AssertNoExceptions();
	}

	[Fact]
	public void QuitFromTheMenuWaitsForASaveThenWritesTheBackupsAndQuits()
	{
		string dataDir = TestGame.Start();
		TestGame.Run("pause");
		TestGame.Data.playerState.CommitBuyTrans(Singleton.Currency.RUB, -100000f);
		float money = TestGame.Data.playerState.MoneyRUB;
		// With canSave false the quit has to wait: ten frames later no quit is requested and a
		// SaveDataPreloader is still in the scene.
		GameManager.canSave = false;

		TestGame.Run("click SettingsButton");
		TestGame.Run("click QuitButton");
		TestGame.Frames(10);
		Assert.False(Engine.QuitRequested);
		Assert.NotNull(TestGame.Find<SaveDataPreloader>());
		// Once saving is allowed, a single frame is enough for the quit to go through and for the
		// preloader to be gone.
		GameManager.canSave = true;
		TestGame.Frames(1);

		Assert.True(Engine.QuitRequested);
		Assert.Null(TestGame.Find<SaveDataPreloader>());
		// The app ends before OnApplicationQuit: the backups, newer than the main file, bring the game back.
		TestGame.Start(dataDir);
		Assert.Equal(money, TestGame.Data.playerState.MoneyRUB);
		TestGame.AssertNoExceptions();
	}

	[Fact]
	public void NewGameFromTheSettingsPanelStartsAfreshOnlyAfterTheConfirm()
	{
		TestGame.Start();
		// A placed machine gives the new game something to wipe; the counter shows 1 before.
		TestGame.PlaceMachine();
		Assert.Contains("machineCounterText: 1", TestGame.Screen());

		TestGame.Run("click SettingsButton");
		TestGame.Run("click NewGameButton");
		Assert.Contains("InfoActionDialog/messageText: Весь прогресс будет потрян. Начать игру заново?", TestGame.Screen());
		// RightButton declines, so the machine stays; LeftButton below confirms.
		TestGame.Run("click InfoActionDialog/RightButton");
		Assert.Single(Singleton.Instance.workshopState.machinesInsideList);
		TestGame.Run("click NewGameButton");
		TestGame.Run("click InfoActionDialog/LeftButton");

		// After the confirm, the machine is gone from the state and the scene and the balance is
		// back to the start.
		Assert.Empty(Singleton.Instance.workshopState.machinesInsideList);
		Assert.Empty(UnityEngine.Object.FindObjectsOfType<MachineController>());
		Assert.Equal(1999888f, TestGame.Data.playerState.MoneyRUB);
		string screen = TestGame.Screen();
		Assert.Contains("machineCounterText: 0", screen);
		Assert.Contains("rubValueText: " + Singleton.Float2StrInt(1999888f), screen);
		// The settings panel is no longer on the screen after the new game.
		Assert.DoesNotContain("SettingPanel/NewGameButton", screen);
		// A separate GameDataManager loaded from disk shows the reset was also saved: a single
		// workshop with no machines and the starting balance.
		GameDataManager saved = new GameDataManager();
		saved.Load();
		Assert.Empty(saved.workshopList.Single().machinesInsideList);
		Assert.Equal(1999888f, saved.playerState.MoneyRUB);
		TestGame.AssertNoExceptions();
	}

	[Fact]
	public void MusicAndSoundsSwitchedOffStayOffAfterARestart()
	{
		string dataDir = TestGame.Start();
		// The background track is checked after forty frames here and again after the restart.
		TestGame.Frames(40);
		SoundManager sound = SoundManager.Instance();
		Assert.True(sound.audioSourceBackTrack.enabled);

		TestGame.Run("click SettingsButton");
		TestGame.Run("click BackTrackButton");
		TestGame.Run("click OtherSoundsButton");
		// Both switches are off in the state and their buttons show the Disable sprites.
		Assert.False(sound.audioSourceBackTrack.enabled);
		Assert.False(SettingManager.Instance.PlayOtherSounds);
		SettingController settingBefore = TestGame.Find<SettingController>();
		Assert.Contains("BackTrackButton sprite " + settingBefore.backTrackButtonSpriteDisable.name, TestGame.Screen());
		Assert.Contains("OtherSoundsButton sprite " + settingBefore.otherSoundsButtonSpriteDisable.name, TestGame.Screen());

		TestGame.Start(dataDir);
		TestGame.Frames(40);
		SettingController setting = TestGame.Find<SettingController>();
		Assert.False(SoundManager.Instance().audioSourceBackTrack.enabled);
		Assert.False(SettingManager.Instance.PlayOtherSounds);
		// The settings panel is opened again so its buttons are on the screen; after the restart
		// they must still show the Disable sprites.
		TestGame.Run("click SettingsButton");
		Assert.Contains("BackTrackButton sprite " + setting.backTrackButtonSpriteDisable.name, TestGame.Screen());
		Assert.Contains("OtherSoundsButton sprite " + setting.otherSoundsButtonSpriteDisable.name, TestGame.Screen());
		// One more click switches the track back on and the button back to its Enable sprite.
		TestGame.Run("click BackTrackButton");
		Assert.True(SoundManager.Instance().audioSourceBackTrack.enabled);
		Assert.Contains("BackTrackButton sprite " + setting.backTrackButtonSpriteEnable.name, TestGame.Screen());
		TestGame.AssertNoExceptions();
	}

	[Fact]
	public void GoingToTheBackgroundSchedulesNotificationsAndComingBackCancelsThem()
	{
		TestGame.Start();

		// Printed returns what was printed while the command ran, so the scheduling and cancelling
		// calls can be read as text.
		string paused = TestGame.Printed(() => TestGame.Run("pause"));
		string resumed = TestGame.Printed(() => TestGame.Run("resume"));

		// Exactly one printed line schedules the repeating reminder with id 1 and this text.
		Assert.Single(paused.Split('\n'), x => x.Contains("SetRepeatingNotification(1, 10800000, \"Промышленник\", \"Нужно проверить производство."));
		// Each printed line starting with [Android] and holding a Notification( call counts as one
		// scheduled notification; the ids are taken to run from 1 up to that count, so with 4
		// scheduled the resume must cancel 1 to 4 and no 5.
		int scheduled = paused.Split('\n').Count(x => x.StartsWith("[Android]") && x.Contains("Notification("));
		for (int id = 1; id <= scheduled; id++)
			Assert.Contains("UnityNotificationManager.CancelNotification(" + id + ")", resumed);
		Assert.DoesNotContain("CancelNotification(" + (scheduled + 1) + ")", resumed);
		TestGame.AssertNoExceptions();
	}

	[Fact]
	public void FeedbackFromLevelSixGoodRatingOpensTheStorePage()
	{
		TestGame.Start();
		// One level short of FEEDBACK_LVL a pause and resume bring up no prompt; at FEEDBACK_LVL
		// the same steps open it.
		TestGame.ReachLevel(FeedbackController.FEEDBACK_LVL - 1);
		TestGame.Run("pause");
		TestGame.Run("resume");
		Assert.Null(TestGame.Find<FeedbackController>());
		TestGame.ReachLevel(FeedbackController.FEEDBACK_LVL);

		TestGame.Run("pause");
		TestGame.Run("resume");
		Assert.NotNull(TestGame.Find<FeedbackController>());
		// Five stars lead to the question with a YesButton asking for the same rating in the
		// store.
		TestGame.Run("click StarButton5");
		Assert.Contains("YesButton", TestGame.Screen());
		Assert.Contains("questionText: Мы будем очень признательны, если вы поставите такую же оценку", TestGame.Screen());
		// The click's printed output is kept to find the OpenURL call with FEEDBACK_URL.
		string printed = TestGame.Printed(() => TestGame.Run("click YesButton"));

		Assert.Contains("OpenURL: " + FeedbackController.FEEDBACK_URL, printed);
		Assert.Null(TestGame.Find<FeedbackController>());
		// After Yes the prompt stays away on later resumes.
		TestGame.Run("pause");
		TestGame.Run("resume");
		Assert.Null(TestGame.Find<FeedbackController>());
		TestGame.AssertNoExceptions();
	}

	[Fact]
	public void FeedbackLaterAsksAgainADayLaterAndNoEndsIt()
	{
		TestGame.Start();
		TestGame.ReachLevel(FeedbackController.FEEDBACK_LVL);
		TestGame.Run("pause");
		TestGame.Run("resume");

		// Later hides the prompt and puts feedbackLater more than 23 hours ahead, so the next
		// resume shows nothing.
		TestGame.Run("click LaterButton");
		Assert.Null(TestGame.Find<FeedbackController>());
		Assert.True(TestGame.Data.feedbackLater > DateTime.Now.AddHours(23));
		TestGame.Run("pause");
		TestGame.Run("resume");
		Assert.Null(TestGame.Find<FeedbackController>());
		// Moving feedbackLater a day back stands in for the day passing: the next resume shows the
		// prompt again.
		TestGame.Data.feedbackLater = TestGame.Data.feedbackLater.AddDays(-1);
		TestGame.Run("pause");
		TestGame.Run("resume");
		Assert.NotNull(TestGame.Find<FeedbackController>());

		// Two stars only thank the player; No then closes the prompt and sets the state to Done.
		TestGame.Run("click StarButton2");
		Assert.Contains("questionText: Спасибо за оценку.", TestGame.Screen());
		TestGame.Run("click NoButton");
		Assert.Null(TestGame.Find<FeedbackController>());
		Assert.Equal(FeedbackController.FeedbackState.Done, FeedbackController.Instance.State);
		TestGame.AssertNoExceptions();
	}

	[Fact]
	public void DragPansTheCameraWithinItsBordersButNotWhileAMachineIsMoved()
	{
		TestGame.Start();
		TestGame.CloseMessages();
		Transform cam = Camera.main.transform;
		Vector3 start = cam.position;

		// A drag of -60 in x moves the camera to a greater x and leaves y as it was.
		TestGame.Run("drag -60 0");
		Vector3 panned = cam.position;
		Assert.True(panned.x > start.x, "a drag to the left moves the view to the right");
		Assert.Equal(start.y, panned.y);
		// The screen prints the camera position with two decimals in the invariant culture, so the
		// expected text is built the same way.
		Assert.Contains(string.Format(CultureInfo.InvariantCulture, "Camera Main Camera: {0:0.00}, {1:0.00}", panned.x, panned.y), TestGame.Screen());
		// Drags far past any border in both axes leave the camera where the first drag left it, so
		// that position is already at the border on both sides.
		TestGame.Run("drag -6000 0");
		TestGame.Run("drag 0 -6000");
		Assert.Equal(panned, cam.position);

		// Buying from the shop puts a machine in move mode: the same drag now changes the
		// machine's IsoPos and not the camera.
		TestGame.Run("click ShopButton");
		TestGame.Frames(1);
		TestGame.Run("click buyRUBButton");
		MachineController moved = UnityEngine.Object.FindObjectsOfType<MachineController>().Single();
		Vector2 before = moved.IsoPos;
		TestGame.Run("drag 200 100");
		Assert.NotEqual(before, moved.IsoPos);
		Assert.Equal(panned, cam.position);
		TestGame.AssertNoExceptions();
	}

	[Fact]
	public void HiredWorkerWalksFromTheDoorToHisMachineAroundPlacedMachines()
	{
		TestGame.Start();
		TestGame.PlaceMachine();
		// The new worker appears within one unit of SpawnPos and starts in transit.
		HireWorker();
		ManState man = Singleton.Instance.workshopState.workersInsideList.Single();
		ManController walker = man.GetController<ManController>();
		Assert.True((ManController.SpawnPos() - walker.IsoPos).magnitude < 1f);
		Assert.True(man.inTransit);

		// At most 900 frames; the loop ends early once the walk is over, and if the frames run out
		// the check after it fails.
		for (int i = 0; i < 900 && man.inTransit; i++)
		{
			TestGame.Frames(1);
			// The worker's position rounded to whole tiles must never be a tile in
			// unwalkableTilesList.
			Vector2 at = new Vector2(Mathf.Round(walker.IsoPos.x), Mathf.Round(walker.IsoPos.y));
			Assert.DoesNotContain(Singleton.Instance.workshopState.unwalkableTilesList, x => x.curIsoPos == at);
		}

		// The walk ends exactly on the worker place the machine gives through GetEmplPos.
		Assert.False(man.inTransit);
		Assert.Equal(man.targetIsoPos, walker.IsoPos);
		Assert.Equal(man.targetIsoPos, Singleton.Instance.workshopState.machinesInsideList.Single().GetEmplPos(ManState.ManType.Worker));
		TestGame.AssertNoExceptions();
	}

	[Fact]
	public void HudShowsLevelExperienceBalancesStaffMachinesAndSalaryPerDay()
	{
		string dataDir = TestGame.Start();
		TestGame.PlaceMachine();
		HireWorker();
		// The pause and restart make the HUD get built from the loaded data.
		TestGame.Run("pause");

		TestGame.Start(dataDir);
		// The experience bar fills up over the first frames.
		TestGame.Frames(90);
		PlayerState player = TestGame.Data.playerState;
		string screen = TestGame.Screen();
		Assert.Contains("InfoPanel/lvlText: " + player.Lvl, screen);
		// The bar shows experience over the experience needed for the next level.
		Assert.Contains("progressbarDynamicSimpleExp/percentText: " + player.Experience + "/" + player.GetExp4LvlUp(), screen);
		Assert.Contains("InfoPanel/machineCounterText: 1", screen);
		// Staff shows one hired man over the number CalcNeedEmpl returns.
		Assert.Contains("InfoPanel/emplInfoText: 1/" + Singleton.Instance.hrManager.CalcNeedEmpl(), screen);
		Assert.Contains("MoneyPanel/rubValueText: " + Singleton.Float2StrInt(player.MoneyRUB), screen);
		Assert.Contains("MoneyPanel/goldValueText: " + Singleton.Float2StrInt(player.MoneyGold), screen);
		// The staff list shows the daily rouble salary, 200 with one hired worker.
		TestGame.Run("click StaffListButton");
		TestGame.Frames(20);
		Assert.Contains("salaryInfoPanel/rubSalaryText: 200 ₽ в день", TestGame.Screen());

		// A payment runs the balance down on the panel step by step.
		MoneyPanelController moneyPanel = MoneyPanelController.Instance;
		// RubValue is the figure the panel shows, which follows the balance over frames rather
		// than at once.
		float shown = moneyPanel.RubValue;
		player.CommitBuyTrans(Singleton.Currency.RUB, -100000f);
		TestGame.Frames(30);
		// After 30 frames the shown value must lie strictly between the old and the new balance, a
		// rouble from each: e.g. with 1994888 shown and a new balance of 1894888 it must be in
		// 1894889 to 1994887.
		Assert.InRange(moneyPanel.RubValue, player.MoneyRUB + 1f, shown - 1f);
		Assert.Contains("MoneyPanel/rubValueText: " + Singleton.Float2StrInt(moneyPanel.RubValue), TestGame.Screen());
		TestGame.AssertNoExceptions();
	}

	[Fact]
	public void WindowsOpenedAgainKeepTheirTitleInPlaceAndTheirButtonsUsable()
	{
		TestGame.Start();
		TestGame.CloseMessages();
		foreach (string button in new[] { "MachineListButton", "ResearchButton" })
		{
			TestGame.Run("click " + button);
			// The only active WindowDefaultController is the window just opened; its title
			// transform is kept so its x can be compared after closing and opening again.
			Transform title = UnityEngine.Object.FindObjectsOfType<WindowDefaultController>().Single(x => x.gameObject.activeSelf)._windowTitleText.transform;
			float x = title.localPosition.x;
			TestGame.Run("click WindowDefault(Clone)/CloseButton");
			TestGame.Run("click " + button);
			// The title is at the same x on the second opening.
			Assert.Equal(x, title.localPosition.x);
			TestGame.Run("click WindowDefault(Clone)/CloseButton");
		}

		// An earlier use left the hidden dialog's button locked: closing all windows and showing the dialog unlock it.
		InfoActionDialogController dialog = InfoActionDialogController.Instance();
		// Both ways are checked in turn: CloseAllWindows and ShowMessage each make leftButton
		// interactable again.
		Assert.False(dialog.gameObject.activeSelf);
		dialog.leftButton.interactable = false;
		UIManager.CloseAllWindows();
		Assert.True(dialog.leftButton.interactable);
		dialog.leftButton.interactable = false;
		dialog.ShowMessage("Сообщение");
		Assert.True(dialog.leftButton.interactable);
		TestGame.AssertNoExceptions();
	}

	// Hires the first worker of the staff shop, confirmed.
	static void HireWorker()
	{
		TestGame.Run("click StaffShopButton");
		// One frame passes before the recruit button is clicked.
		TestGame.Frames(1);
		TestGame.Run("click recruitButton");
		TestGame.Run("click InfoActionDialog/LeftButton");
		// The staff shop window is closed, so the caller goes on from the main screen.
		TestGame.Run("click WindowDefault(Clone)/CloseButton");
	}

}
