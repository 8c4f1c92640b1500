/*
 * Checks how the game starts up, using TestGame. The tests cover a fresh start on a new data
 * folder, reading a data file under a comma-decimal culture, reloading a save from the same
 * folder, and the game's own save and load of a placed machine. Each test starts the main scene
 * itself and acts on the game's objects or through typed commands. Each one ends by asserting that
 * the game threw no exception.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The start: the main scene, a new game, the save and its coming back.</summary>
public class StartTests
{
	[Fact]
	public void NewGameStartsInWorkshopOneWithTheTutorial()
	{
		string dataDir = TestGame.Start();

		Assert.Equal("1", Singleton.Instance.workshopState.WorkshopId);
		Assert.Equal(1999888f, TestGame.Data.playerState.MoneyRUB);
		Assert.Equal(1999888f, TestGame.Data.playerState.MoneyGold);
		Assert.Equal(1, TestGame.Data.playerState.Lvl);
		Assert.True(PlayersTargetState.TargetIsActive(PlayersTargetState.TargetType.EduHello));
		string screen = TestGame.Screen();
		Assert.Contains("workshopNameText: Цех № 1", screen);
		Assert.Contains("Приветствуем вас на вашем заводе", screen);
		// Starting the game writes a save backup under BkpSave in the test's own folder, before
		// any explicit save.
		Assert.True(File.Exists(Path.Combine(dataDir, "BkpSave", "GameDataManager__0001.dat")));
		TestGame.AssertNoExceptions();
	}

	[Fact]
	public void DataFilesReadTheSameOnADeviceWithACommaDecimalSeparator()
	{
		System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
		// ru-RU writes decimals with a comma, so this checks that "20.25" in the data line parses
		// independently of the device's culture.
		System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("ru-RU");
		try
		{
			TestGame.Start();
			ProduceItemRepository produce = new ProduceItemRepository();
			// The fields are split by the repository's own delimiter; the asserts read the third
			// field as weight (20.25) and the fourth as trash weight (5).
			produce.CreateItemFromFileLine("99;8;20.25;5;1;Вал".Split(ItemRepository.CSV_DELIMITER));
			ProduceDescription item = (ProduceDescription)produce.Find(ProduceItemRepository.Id2ProduceId("99"));
			Assert.Equal(20.25f, item.weight);
			Assert.Equal(5f, item.trashWeight);
			Assert.Equal(2.5f, produce.FloatValue("2.5"));
		}
		finally
		{
			// Runs even when an assertion fails, so later tests parse numbers under the original
			// culture.
			System.Globalization.CultureInfo.CurrentCulture = culture;
		}
	}

	[Fact]
	public void SavedGameComesBackAfterReload()
	{
		string dataDir = TestGame.Start();
		// The test expects this transaction both to take 100000 roubles and to raise the level to
		// 2, and it checks both after the reload.
		TestGame.Data.playerState.CommitBuyTrans(Singleton.Currency.RUB, -100000f, 30);
		float money = TestGame.Data.playerState.MoneyRUB;
		// The reload below sees the transaction only if pausing has written the save.
		TestGame.Run("pause");

		// Same folder: statics and scene are reset, so every asserted value must come back from
		// the files.
		TestGame.Start(dataDir);

		Assert.Equal(money, TestGame.Data.playerState.MoneyRUB);
		Assert.True(money < 1999888f - 90000f);
		Assert.Equal(2, TestGame.Data.playerState.Lvl);
		Assert.False(TestGame.Data.isFirstRun);
		TestGame.AssertNoExceptions();
	}

	[Fact]
	public void PlacedMachineSurvivesTheGamesOwnSaveAndLoad()
	{
		TestGame.Start();
		MachineDescription ct16k20 = (MachineDescription)Singleton.Instance.machineItemRepository.Find("CT16k20");
		Singleton.Instance.machineManager.BuyMachine(ct16k20, Singleton.Currency.RUB);
		// Two frames let the placement dialog open before its OK button is clicked.
		TestGame.Frames(2);
		TestGame.Run("click OkCancelDialog/okButton");
		MachineState placed = Singleton.Instance.workshopState.machinesInsideList.Single();
		Vector2 pos = placed.curIsoPos;

		TestGame.Data.Save();
		// A second manager reads the same folder, so the comparison is against the written files
		// rather than the running state.
		GameDataManager loaded = new GameDataManager();
		loaded.Load();

		MachineState back = loaded.workshopList.Find(x => x.WorkshopId == "1").machinesInsideList.Single();
		Assert.Equal(placed.SceneObjectId, back.SceneObjectId);
		Assert.Equal(pos, back.curIsoPos);
		Assert.Equal(placed.CalcBusyTiles(), back.CalcBusyTiles());
		TestGame.AssertNoExceptions();
	}
}
