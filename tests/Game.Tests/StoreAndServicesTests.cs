/*
 * Exercises the donate store, rewarded adverts and the outside services the game reports to. Store
 * tests open the donate window and either leave the store unconnected, so that its waits run out,
 * or connect it and deliver a product through ConnectForTest and DeliverForTest. Purchase reports
 * are followed through the panel's private send queue, read by reflection. One test runs a local
 * HTTP server to read the form the game posts, and another looks for the uploaded save in a local
 * FTP folder. TestGame.Printed captures the console, where analytics events appear.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading.Tasks;
using System.Web;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

/// <summary>The donate store, rewarded adverts, the purchase report, the FTP report and analytics.</summary>
public class StoreAndServicesTests
{
	[Fact]
	public void UnpaidStoreNeverConnectsAndTheDonateWindowSaysSo()
	{
		TestGame.Start();
		MachineDescription ct16k20 = (MachineDescription)Singleton.Instance.machineItemRepository.Find("CT16k20");
		TestGame.Data.playerState.MoneyRUB = 0;
		// With no roubles the buy is refused, and the dialog it opens leads to the donate window
		// through its left button.
		Assert.False(Singleton.Instance.gameManager.ValidateBuy(ct16k20, Singleton.Currency.RUB));
		TestGame.Run("click InfoActionDialog/LeftButton");
		Assert.True(DonateWindowController.Instance.gameObject.activeSelf);

		// 460 frames of 1/30 s each is about 15.3 seconds of game time; after it, the store is
		// expected to be still unconnected and the timeout message shown.
		TestGame.Frames(460);

		Assert.False(IAPButton.IAPButtonStoreManager.Instance.StoreIsConnected);
		Assert.Contains("InfoActionDialog/messageText: Превышено время ожидания ответа от Магазин", TestGame.Screen());
		TestGame.Run("click InfoActionDialog/LeftButton");
		// Buying while unconnected first warns about the connection; confirming then ends in a
		// payment error with no waiting preloader and the balance still 0.
		TestGame.Run("click Buy_gold.50");
		Assert.Contains("messageText: " + DonateWindowController.CONNECTION_WARNING_MESSAGE, TestGame.Screen());
		TestGame.Run("click InfoActionDialog/LeftButton");
		Assert.Contains("messageText: Ошибка платежа!", TestGame.Screen());
		Assert.False(DonateStoreResponsePreloader.Instance.IsActive());
		Assert.Equal(0f, TestGame.Data.playerState.MoneyRUB);
		TestGame.AssertNoExceptions();
	}

	[Fact]
	public void ConnectedStoreDeliversBoughtGold()
	{
		string dataDir = TestGame.Start();
		TestGame.Data.playerState.MoneyGold = 100;
		ConnectAndBuy("Buy_gold.50");
		Assert.True(DonateStoreResponsePreloader.Instance.IsActive());
		string bkp = Path.Combine(dataDir, "BkpSave", "GameDataManager__0001.dat");
		string dubleBkp = Path.Combine(dataDir, "DubleBkpSave", "GameDataManager__0001.dat");
		// Both backups are removed so that their reappearance proves the delivery saved the game.
		File.Delete(bkp);
		File.Delete(dubleBkp);

		string printed = TestGame.Printed(() =>
		{
			IAPButton.IAPButtonStoreManager.Instance.DeliverForTest(DonateManager.GOLD50);
			TestGame.Frames(2);
		});

		// 100 gold set above plus the 50 of the delivered product.
		Assert.Equal(150f, TestGame.Data.playerState.MoneyGold);
		Assert.False(DonateStoreResponsePreloader.Instance.IsActive());
		Assert.Contains("messageText: Поздравляем! |  На ваш счет зачислено 50 ", TestGame.Screen());
		Assert.True(File.Exists(bkp));
		Assert.True(File.Exists(dubleBkp));
		Assert.Contains("[Analytics] Donate: PlayerLvl=1, Platform=LinuxPlayer, ProductId=gold.50", printed);
		TestGame.AssertNoExceptions();
	}

	[Fact]
	public void StoreThatDoesNotAnswerAPurchaseEndsTheWait()
	{
		TestGame.Start();
		ConnectAndBuy("Buy_PlayRUB.20000");
		Assert.True(DonateStoreResponsePreloader.Instance.IsActive());

		// 910 frames, about 30.3 seconds of game time, with no delivery; the preloader must close
		// on its own with the timeout message.
		TestGame.Frames(910);

		Assert.False(DonateStoreResponsePreloader.Instance.IsActive());
		Assert.Contains("messageText: Превышено время ожидания ответа от Магазин", TestGame.Screen());
		TestGame.AssertNoExceptions();
	}

	[Fact]
	public void RewardedAdvertsCreditRublesAndGoldForTheLevel()
	{
		TestGame.Start();
		TestGame.Data.playerState.MoneyRUB = 1000;
		TestGame.Data.playerState.MoneyGold = 10;
		TestGame.Run("click AddRubButton");

		string printed = TestGame.Printed(() => TestGame.Run("click AdvertRubButton"));

		// 1000 roubles set above plus the 250 the advert credits at level 1.
		Assert.Equal(1250f, TestGame.Data.playerState.MoneyRUB);
		string screen = TestGame.Screen();
		Assert.Contains("messageText: Поздравляем!  | На ваш счет зачислено 250 игровых рублей", screen);
		Assert.Contains("DonateWindow/rewardedAdvertDayCounterRub: 19", screen);
		Assert.Contains("[Analytics] ShownRewardedAdvert: PlayerLvl=1, Currency=RUB", printed);
		TestGame.Run("click InfoActionDialog/LeftButton");
		TestGame.Run("click AdvertGoldButton");
		Assert.Equal(11f, TestGame.Data.playerState.MoneyGold);
		screen = TestGame.Screen();
		Assert.Contains("messageText: Поздравляем!  | На ваш счет зачислена 1 Монета", screen);
		// The window shows 4 while the stored counter reads 1 after one gold advert, so the
		// displayed value and the stored count differ.
		Assert.Contains("DonateWindow/rewardedAdvertDayCounterGold: 4", screen);
		Assert.Equal(1, TestGame.Data.rewardedAdvertDayCounterGold);
		TestGame.AssertNoExceptions();
	}

	[Fact]
	public void AdvertButtonGoesOffAtTheDailyLimit()
	{
		TestGame.Start();
		TestGame.Data.playerState.MoneyGold = 10;
		// Starting from a stored count of 4, one gold advert brings the display to 0 and disables
		// the button.
		TestGame.Data.rewardedAdvertDayCounterGold = 4;
		TestGame.Run("click AddGoldButton");
		TestGame.Run("click AdvertGoldButton");
		TestGame.Run("click InfoActionDialog/LeftButton");

		// This second click changes nothing: gold stays at 11, the button is disabled and its
		// outline is off, while the rouble button stays active.
		TestGame.Run("click AdvertGoldButton");

		Assert.Equal(11f, TestGame.Data.playerState.MoneyGold);
		string screen = TestGame.Screen();
		Assert.Contains("Button DonateWindow/AdvertGoldButton (disabled)", screen);
		Assert.Contains("DonateWindow/rewardedAdvertDayCounterGold: 0", screen);
		Assert.Contains("Button DonateWindow/AdvertRubButton sprite ", screen);
		Assert.False(DonateWindowController.Instance.advertGoldButton_1.GetComponent<Outline>().enabled);
		TestGame.AssertNoExceptions();
	}

	[Fact]
	public void PurchaseReportStaysQueuedAndIsSentAgain()
	{
		TestGame.Start();
		InfoPanelController panel = InfoPanelController.Instance();
		IDictionary queue = SendQueue(panel);
		// The purchase id is the queue key; the remaining numbers are the before and after
		// balances, the same order the report form uses below.
		panel.SendPurchInfo2Server("test-purchase", DonateManager.GOLD50, 100, 100, 100, 150);

		// The report enters the queue, leaves it while it is being sent, and comes back once the
		// send does not succeed, so the queue keeps it for another try.
		FramesUntil(() => queue.Contains("test-purchase"));
		FramesUntil(() => !queue.Contains("test-purchase"));
		FramesUntil(() => queue.Contains("test-purchase"));

		// Each queue entry is an ArrayList whose second element is the product id.
		Assert.Equal(DonateManager.GOLD50, ((ArrayList)queue["test-purchase"])[1]);
		TestGame.AssertNoExceptions();
	}

	[Fact]
	public void DeliveredPurchaseIsReportedToThePurchaseServer()
	{
		// Port 0 lets the system pick a free port; the listener is stopped at once so HttpListener
		// can take that port.
		TcpListener freePort = new TcpListener(IPAddress.Loopback, 0);
		freePort.Start();
		string address = "http://127.0.0.1:" + ((IPEndPoint)freePort.LocalEndpoint).Port + "/";
		freePort.Stop();
		using (HttpListener server = new HttpListener())
		{
			server.Prefixes.Add(address);
			server.Start();
			// Waiting for the request starts before the game runs, so the first report sent is the
			// one captured.
			Task<HttpListenerContext> report = server.GetContextAsync();
			// Points the game's purchase report at the local server instead of its usual address.
			Environment.SetEnvironmentVariable("GAME_PURCHASE_REPORT_URL", address + "iap_android.php");
			try
			{
				TestGame.Start();
				InfoPanelController panel = InfoPanelController.Instance();
				IDictionary queue = SendQueue(panel);
				TestGame.Data.playerState.MoneyGold = 100;
				int rub = (int)TestGame.Data.playerState.MoneyRUB;
				ConnectAndBuy("Buy_gold.50");

				string printed = TestGame.Printed(() =>
				{
					IAPButton.IAPButtonStoreManager.Instance.DeliverForTest(DonateManager.GOLD50);
					FramesUntil(() => report.IsCompleted);
					HttpListenerContext received = report.Result;
					Assert.Equal("/iap_android.php", received.Request.Url.AbsolutePath);
					// The body is read as a URL-encoded form.
					NameValueCollection form = HttpUtility.ParseQueryString(new StreamReader(received.Request.InputStream).ReadToEnd());
					// Closing the response lets the game's request complete, which the printed
					// upload message and the empty queue depend on.
					received.Response.Close();
					Assert.StartsWith("test-transaction-", form["PurchId"]);
					Assert.Equal(DonateManager.GOLD50, form["ProductId"]);
					// Only gold changes, from 100 to 150; the rouble balance before and after
					// equals the value read before the purchase.
					Assert.Equal(new[] { rub.ToString(), "100", rub.ToString(), "150" }, new[] { form["BeforeRub"], form["BeforeGold"], form["AfterRub"], form["AfterGold"] });
					// One second of real clock lets the game handle the finished request inside
					// the captured output.
					TestGame.Wait(1);
				});

				Assert.Contains("Purch Form upload complete!", printed);
				Assert.Empty(queue);
				TestGame.AssertNoExceptions();
			}
			finally
			{
				// Cleared so later tests in the process do not post to this server after it is
				// gone.
				Environment.SetEnvironmentVariable("GAME_PURCHASE_REPORT_URL", null);
			}
		}
	}

	[Fact]
	public void ErrorReportUploadsTheSaveToTheFtpServer()
	{
		string dataDir = TestGame.Start();
		// One second earlier allows for the coarse timestamps of the file system, so an upload
		// made right after the click still counts.
		DateTime before = DateTime.Now.AddSeconds(-1);
		TestGame.Run("click SettingsButton");

		TestGame.Run("click SendReportButton");

		Assert.Contains("messageText: Отчет об ошибке отправлен", TestGame.Screen());
		byte[] save = File.ReadAllBytes(Path.Combine(dataDir, "GameDataManager__0001.dat"));
		Stopwatch clock = Stopwatch.StartNew();
		bool arrived = false;
		// The upload runs outside the frame loop, so the folder is polled every 100 ms for up to
		// 20 seconds.
		while (!arrived && clock.Elapsed.TotalSeconds < 20)
		{
			System.Threading.Thread.Sleep(100);
			// Only files written since the click whose bytes equal the local save count, so older
			// uploads of another test cannot pass it.
			arrived = new DirectoryInfo("/tmp/game-ftp").GetFiles("*_GameDataManager__0001.dat")
				.Where(f => f.LastWriteTime >= before).Any(f => File.ReadAllBytes(f.FullName).SequenceEqual(save));
		}
		Assert.True(arrived);
		TestGame.AssertNoExceptions();
	}

	[Fact]
	public void AnalyticsEventsArePrintedWithTheirValues()
	{
		string printed = TestGame.Printed(() => TestGame.Start());

		// Starting a new game sends the level-up event with the starting balances and zero counts.
		Assert.Contains("[Analytics] PlayerLvlUp: PlayerGold=1999888, PlayerRub=1999888, PlayerLvl=1, WorkshopCount=1, MachinesCount=0, RepairersCount=0, DoneOrdersCount=0", printed);
		TestGame.AssertNoExceptions();
	}

	// The donate window opened, the store connected by the test's own call, then the product's buy button pressed.
	private static void ConnectAndBuy(string _button)
	{
		Singleton.Instance.uiManager.ShowBuyPlayMoneyWindow(false);
		IAPButton.IAPButtonStoreManager.Instance.ConnectForTest();
		TestGame.Frames(2);
		TestGame.Run("click " + _button);
	}

	// The purchase reports waiting to be sent again, by purchase id.
	private static IDictionary SendQueue(InfoPanelController _panel)
	{
		// The private field sendList is read directly because the panel exposes no way to inspect
		// the queue.
		return (IDictionary)typeof(InfoPanelController).GetField("sendList", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(_panel);
	}

	// Frames, one at a time, until the condition holds (the web request runs on the real clock).
	private static void FramesUntil(Func<bool> _condition)
	{
		Stopwatch clock = Stopwatch.StartNew();
		while (!_condition())
		{
			Assert.True(clock.Elapsed.TotalSeconds < 30, "timed out");
			TestGame.Frames(1);
			System.Threading.Thread.Sleep(1);
		}
	}
}
