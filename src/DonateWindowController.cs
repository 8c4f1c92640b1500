/*
 * Runs a donation window that combines store purchases with two rewarded video ads, one paying
 * game rubles and one paying gold. Each frame, Update counts time while the store is disconnected
 * and shows a timeout message once, initializes IAPButton titles once the store connects, and
 * re-runs InitAdvertButtons about once a second. InitAdvertButtons sets each ad button's
 * interactability, loader and remaining-views label from ad readiness and the daily counters on
 * the game data manager. A finished ad reaches RewardAdvert, which credits the player, increments
 * that currency's counter and refreshes the buttons.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using System;


public class DonateWindowController : WindowController 
{
	/// <summary>
	/// Shown by ValidateStoreConnection when a purchase is attempted without a store connection.
	/// </summary>
	public const string CONNECTION_WARNING_MESSAGE = "Для совершения покупки необходимо интернет соединение. Пожалуйста, проверьте подключение и попробуйте снова.";

	/// <summary>
	/// Seconds between the periodic ad-button refreshes in Update.
	/// </summary>
	public const float ADVERT_BUTTONS_UPDATE_DELEY = 1;
	/// <summary>
	/// Placement id passed to Advertisement.IsReady and Advertisement.Show for both the ruble and
	/// the gold ad.
	/// </summary>
	public const string REWARDED_ADVERT_NAME = "rewardedVideo";
	/// <summary>
	/// The gold reward per finished ad is fixed; the ruble reward is chosen by player level in
	/// GetRewardAdvert.
	/// </summary>
	public const int REWARD_VALUE_GOLD_ADVERT = 1;
	
	/// <summary>
	/// Seconds the store may stay disconnected while the window is active before the not-responding
	/// message appears.
	/// </summary>
	public float timeOutConnect = 15f;
	
	public Button advertRubButton_400;
	public Button advertGoldButton_1;

	public Text rewardedAdvertDayCounterRub;
	public Text rewardedAdvertDayCounterGold;

	public Text rewardAdvertValueRubText;
	public Text rewardAdvertValueGoldText;

	public ButtonInteractionIniter buttonInterIniterAdvertRub;
	public ButtonInteractionIniter buttonInterIniterAdvertGold;

	public GameObject advertLoaderRub;
	public GameObject advertLoaderGold;

	/// <summary>
	/// Grows by Time.deltaTime only while the store is disconnected, and is reset on Start and on
	/// each OnEnable.
	/// </summary>
	protected float timeOutCounter;
	/// <summary>
	/// Limits the timeout message to one showing per reset.
	/// </summary>
	protected bool messageIsShown;
	protected float advertButtonsUpdateDeleyCounter;
	
	/// <summary>
	/// Set after the IAPButton titles are initialized and never cleared here, so that pass runs at
	/// most once per instance.
	/// </summary>
	protected bool donateButtonTitlesInited;
	
	private static DonateWindowController instance;
	
	public static DonateWindowController Instance
	{
		get
		{
			if (!instance) // если экземпляр не задан в инспекторе
			{
				// Resources.FindObjectsOfTypeAll also returns inactive objects, so the window can
				// be found while it is hidden.
				instance = UnityEngine.Resources.FindObjectsOfTypeAll<DonateWindowController>() [0];
				if (!instance)
				{
					Debug.LogError("DonateWindowController не найден");
				}
			}
			return instance;
		}
	}

	/// <summary>
	/// Opens the window through the base controller's ShowWindow, passing 0.
	/// </summary>
	public void ShowDonateWindow()
	{
		ShowWindow(0);
	}
	
	/// <summary>
	/// Both store callbacks only forward the product, and the failure reason, to DonateManager.
	/// </summary>
	public void DonateCopmlete(Product _product)
	{
		DonateManager.Instance.CompleteDonate(_product);
	}
	
	public void DonateFailed(Product _product, PurchaseFailureReason _reasone)
	{
		DonateManager.Instance.DonateFailed(_product, _reasone);
	}
	
	/// <summary>
	/// Called from Start and OnEnable, so each opening of the window gets a fresh timeout period
	/// and may show the timeout message again.
	/// </summary>
	protected void ResetTimeOut()
	{
		timeOutCounter = 0;
		messageIsShown = false;
	}
	
	protected override void Start() 
	{
		base.Start();
		ResetTimeOut();
	}
	
	/// <summary>
	/// First syncs both assigned ButtonInteractionIniter helpers to the buttons' current state,
	/// then recomputes the ad buttons at once instead of waiting up to a second for Update.
	/// </summary>
	void OnEnable()
	{
		ResetTimeOut();

		buttonInterIniterAdvertRub.UpdateState(advertRubButton_400.interactable);
		buttonInterIniterAdvertGold.UpdateState(advertGoldButton_1.interactable);

		InitAdvertButtons();
	}
	
	/// <summary>
	/// Builds three flags: the button is clickable when the ad is ready and the daily limit isn't
	/// reached, the loader shows when the limit isn't reached but the ad isn't ready, and the
	/// counter shows whenever the loader doesn't. For example, with the ad not ready and 3 of 5
	/// views used, the button is off, the loader is on and the counter is hidden; at the limit, the
	/// button and loader are off and the counter shows.
	/// </summary>
	protected void EnableAdvertButtons(Singleton.Currency _currency)
	{
		bool rewardedAdvertCanBeShown = RewardedAdvertCanBeShown(_currency);
		bool isReady = Advertisement.IsReady(DonateWindowController.REWARDED_ADVERT_NAME);
		
		bool btnInteractable = isReady && rewardedAdvertCanBeShown;
		bool showLoader = !isReady && rewardedAdvertCanBeShown;
		bool showCounter = !showLoader;

		if (_currency == Singleton.Currency.RUB)
		{
			// State is written only when it differs, so the once-a-second refresh doesn't keep
			// reapplying unchanged values.
			if (advertRubButton_400.interactable != btnInteractable)
			{
				UIManager.SetButtonInteractable(advertRubButton_400, btnInteractable);

				// Updates both any helper on the button's own object and the separately assigned
				// helper.
				InitButtonInteractionIniter(advertRubButton_400, btnInteractable);
				buttonInterIniterAdvertRub.UpdateState(btnInteractable);
			}

			if (rewardedAdvertDayCounterRub.gameObject.activeSelf != showCounter)
			{
				rewardedAdvertDayCounterRub.gameObject.SetActive(showCounter);
			}

			if (advertLoaderRub.activeSelf != showLoader)
			{
				advertLoaderRub.SetActive(showLoader);
			}
		}

		if (_currency == Singleton.Currency.Gold)
		{
			if (advertGoldButton_1.interactable != btnInteractable)
			{
				UIManager.SetButtonInteractable(advertGoldButton_1, btnInteractable);
				
				InitButtonInteractionIniter(advertGoldButton_1, btnInteractable);
				buttonInterIniterAdvertGold.UpdateState(btnInteractable);
			}
			
			if (rewardedAdvertDayCounterGold.gameObject.activeSelf != showCounter)
			{
				rewardedAdvertDayCounterGold.gameObject.SetActive(showCounter);
			}
			
			if (advertLoaderGold.activeSelf != showLoader)
			{
				advertLoaderGold.SetActive(showLoader);
			}
		}
	}

	/// <summary>
	/// Does nothing when the button's GameObject has no ButtonInteractionIniter.
	/// </summary>
	protected void InitButtonInteractionIniter(Button _button, bool _value)
	{
		ButtonInteractionIniter buttonInteractionIniter = _button.gameObject.GetComponent<ButtonInteractionIniter>();
		if (buttonInteractionIniter)	{buttonInteractionIniter.UpdateState(_value);}
	}
	
	/// <summary>
	/// Runs on enable, every ADVERT_BUTTONS_UPDATE_DELEY seconds from Update, and after each
	/// reward. Any exception is caught and only logged, so a failure can leave the labels partly
	/// updated while Update keeps running.
	/// </summary>
	protected void InitAdvertButtons()
	{
		try
		{
			EnableAdvertButtons(Singleton.Currency.RUB);
			EnableAdvertButtons(Singleton.Currency.Gold);
			
			// The labels need the game data manager for the counters and the player level; without
			// it only the button states are refreshed.
			if (Singleton.Instance.gameDataManager != null)
			{
				rewardedAdvertDayCounterRub.text = Singleton.Int2Str(RemainsToLookAdvertPerDay(Singleton.Currency.RUB));
				rewardedAdvertDayCounterGold.text = Singleton.Int2Str(RemainsToLookAdvertPerDay(Singleton.Currency.Gold));

				// Reward labels are prefixed with a plus sign; the gold value is always
				// REWARD_VALUE_GOLD_ADVERT, and the ruble value depends on the player's level.
				rewardAdvertValueGoldText.text = string.Format("+{0}", Singleton.Int2Str(GetRewardAdvert(Singleton.Currency.Gold)));
				rewardAdvertValueRubText.text = string.Format("+{0}", Singleton.Int2Str(GetRewardAdvert(Singleton.Currency.RUB)));
			}
		}
		catch
		{
			Debug.LogError("DonateWindowController.InitAdvertButtons() error");
		}
	}
	
	protected override void Update() 
	{
		base.Update();
		
		// The counter is not reset when the store connects, so a later disconnection resumes from
		// the value already accumulated. Once the counter passes timeOutConnect it stops growing,
		// and the message is shown only once.
		if (!IAPButton.IAPButtonStoreManager.Instance.StoreIsConnected)
		{
			if (timeOutCounter > timeOutConnect)
			{
				if (!messageIsShown)
				{
					ShowStoreNotRespondMessage();
					messageIsShown = true;
				}
			}
			else
			{
				timeOutCounter += Time.deltaTime;
			}
		}
		
		// инициализация заголовков кнопок для рублёвых донатов
		if (!donateButtonTitlesInited && IAPButton.IAPButtonStoreManager.Instance.StoreIsConnected)
		{
			// FindObjectsOfType returns only active objects, and the flag is set afterwards
			// regardless, so buttons that are inactive at this moment are not visited later.
			IAPButton[] allDonateButtons = GameObject.FindObjectsOfType<IAPButton>();
			foreach (IAPButton donateButton in allDonateButtons)
			{
				if (!donateButton.TitlesIsInited)
				{
					donateButton.InitButtonTitles();
				}
			}
			donateButtonTitlesInited = true;
		}
		
		// With a delay of 1, the refresh fires on the first frame after more than one second has
		// accumulated, and the count then restarts from 0.
		if (advertButtonsUpdateDeleyCounter > ADVERT_BUTTONS_UPDATE_DELEY)
		{
			InitAdvertButtons();
			advertButtonsUpdateDeleyCounter = 0;
		}
		else
		{
			advertButtonsUpdateDeleyCounter += Time.deltaTime;
		}
	}
	
	/// <summary>
	/// Shows the store-response preloader when connected; otherwise shows the connection warning.
	/// </summary>
	public void ValidateStoreConnection()
	{
		if (IAPButton.IAPButtonStoreManager.Instance.StoreIsConnected)
		{
			DonateStoreResponsePreloader.Instance.Show();
		}
		else
		{
			ShowConnectionWarningMessage();
		}
	}

	public static void ShowConnectionWarningMessage()
	{
		InfoActionDialogController.Instance().ShowMessage(CONNECTION_WARNING_MESSAGE);
	}
	
	public static void ShowStoreNotRespondMessage()
	{
		InfoActionDialogController.Instance().ShowMessage(String.Format("Превышено время ожидания ответа от {0}", DonateManager.StoreName()));
	}

	/// <summary>
	/// Checks readiness before showing the ad; the outcome arrives at RewardGoldAdvert through
	/// ShowOptions.resultCallback. ShowRubRewardedAdvert follows the same path with
	/// RewardRubAdvert.
	/// </summary>
	public void ShowGoldRewardedAdvert()
	{
		// проверяем готов ли рекламный ролик к показу
		if (Advertisement.IsReady(REWARDED_ADVERT_NAME))
		{
			var options = new ShowOptions { resultCallback = RewardGoldAdvert };
			Advertisement.Show(REWARDED_ADVERT_NAME, options);
		}
		else
		{
			InfoActionDialogController.Instance().ShowMessage("Ошибка. Пожалуйста, проверьте интернет соединение и повторите попытку.");
		}
	}

	/// <summary>
	/// Only ShowResult.Finished grants a reward; Skipped and Failed only log and show a message,
	/// and the same rules hold in RewardRubAdvert.
	/// </summary>
	public void RewardGoldAdvert(ShowResult _result)
	{
		switch (_result)
		{
		    case ShowResult.Finished:
			{
				Debug.Log("The ad was successfully shown GOLD.");
				RewardAdvert(Singleton.Currency.Gold);
				break;
			}
			case ShowResult.Skipped:
			{
				Debug.LogWarning("The ad was skipped before reaching the end GOLD.");
				InfoActionDialogController.Instance().ShowMessage("Просмотр рекламы был остановлен.");
				break;
			}
			case ShowResult.Failed:
			{
				Debug.LogError("The ad failed to be shown GOLD.");
				InfoActionDialogController.Instance().ShowMessage("Ошибка. Пожалуйста, проверьте интернет соединение и повторите попытку.");
				break;
			}
		}
	}

	public void ShowRubRewardedAdvert()
	{
		// проверяем готов ли рекламный ролик к показу
		if (Advertisement.IsReady(REWARDED_ADVERT_NAME))
		{
			var options = new ShowOptions { resultCallback = RewardRubAdvert };
			Advertisement.Show(REWARDED_ADVERT_NAME, options);
		}
		else
		{
			InfoActionDialogController.Instance().ShowMessage("Ошибка. Пожалуйста, проверьте интернет соединение и повторите попытку.");
		}
	}
	
	public void RewardRubAdvert(ShowResult _result)
	{
		switch (_result)
		{
		    case ShowResult.Finished:
			{
				Debug.Log("The ad was successfully shown RUB.");
				RewardAdvert(Singleton.Currency.RUB);
				break;
			}
			case ShowResult.Skipped:
			{
				Debug.LogWarning("The ad was skipped before reaching the end RUB.");
				InfoActionDialogController.Instance().ShowMessage("Просмотр рекламы был остановлен.");
				break;
			}
			case ShowResult.Failed:
			{
				Debug.LogError("The ad failed to be shown RUB.");
				InfoActionDialogController.Instance().ShowMessage("Ошибка. Пожалуйста, проверьте интернет соединение и повторите попытку.");
				break;
			}
		}
	}

	/// <summary>
	/// Credits the reward through CommitBuyTrans with 0 as the third argument, then increments that
	/// currency's daily counter, which lowers RemainsToLookAdvertPerDay and can disable the button
	/// on the refresh below. Analytics is reported even when there is no game data manager.
	/// </summary>
	public void RewardAdvert(Singleton.Currency _currency)
	{
		int reward = GetRewardAdvert(_currency);
		if (Singleton.Instance.gameDataManager != null)
		{
			Singleton.Instance.gameDataManager.playerState.CommitBuyTrans(_currency, reward, 0);

			if (_currency == Singleton.Currency.RUB) {Singleton.Instance.gameDataManager.rewardedAdvertDayCounterRub++;}
			if (_currency == Singleton.Currency.Gold) {Singleton.Instance.gameDataManager.rewardedAdvertDayCounterGold++;}
			
			// Argument {2} comes first in the text, so the verb form, then the amount, then the
			// currency word are each chosen to match the currency.
			InfoActionDialogController.Instance().ShowMessage(String.Format("Поздравляем! \nНа ваш счет {2} {0} {1}", 
			                                                                reward,
			                                                                _currency == Singleton.Currency.RUB ? "игровых рублей" : "Монета",
			                                                                _currency == Singleton.Currency.RUB ? "зачислено" : "зачислена"));

			InitAdvertButtons();
		}
		
		AnalyticsController.Instance.ShownRewardedAdvert(_currency);
	}

	/// <summary>
	/// Ads are allowed when there is no game data manager; otherwise the count must be below the
	/// limit. For example, gold at level 12 has a limit of 6, so after 6 views 6 &lt; 6 is false.
	/// </summary>
	public static bool RewardedAdvertCanBeShown(Singleton.Currency _currency)
	{
		bool result = true;
		if (Singleton.Instance.gameDataManager != null)
		{
			result = (GetCurrentAdvertPerDay(_currency) < GetMaxAdvertPerDay(_currency));
		}
		return result;
	}

	/// <summary>
	/// Currencies other than RUB and Gold give 0.
	/// </summary>
	public static int GetCurrentAdvertPerDay(Singleton.Currency _currency)
	{
		int result = 0;
		if (_currency == Singleton.Currency.RUB) {result = Singleton.Instance.gameDataManager.rewardedAdvertDayCounterRub;}
		if (_currency == Singleton.Currency.Gold) {result = Singleton.Instance.gameDataManager.rewardedAdvertDayCounterGold;}
		return result;
	}

	/// <summary>
	/// Rubles have a flat limit of 20 a day. Gold follows level bands: up to 9 gives 5, 10–14 gives
	/// 6, 15–19 gives 7, 20–24 gives 8, 25–29 gives 9, and 30 or more gives 10.
	/// </summary>
	public static int GetMaxAdvertPerDay(Singleton.Currency _currency)
	{
		int result = 20;
		if (_currency == Singleton.Currency.Gold)
		{
			int playerLvl = Singleton.Instance.gameDataManager.playerState.Lvl;
			
			if (playerLvl <=  9) {result = 5;}
			else
				if (playerLvl <= 14) {result = 6;}	
			else
				if (playerLvl <= 19) {result = 7;}
			else
				if (playerLvl <= 24) {result = 8;}
			else
				if (playerLvl <= 29) {result = 9;}
			else
				{result = 10;}
		}
		return result;
	}
	
	/// <summary>
	/// Gold and any currency other than RUB return REWARD_VALUE_GOLD_ADVERT. Rubles by level: up to
	/// 9 gives 250, up to 14 gives 300, up to 19 gives 400, up to 24 gives 500, up to 29 gives 600,
	/// and above that 1000.
	/// </summary>
	public static int GetRewardAdvert(Singleton.Currency _currency)
	{
		
		int reward = REWARD_VALUE_GOLD_ADVERT;
		if (_currency == Singleton.Currency.RUB)
		{
			int playerLvl = Singleton.Instance.gameDataManager.playerState.Lvl;
			
			if (playerLvl <=  9) {reward = 250;}
			else
			if (playerLvl <= 14) {reward = 300;}
			else
			if (playerLvl <= 19) {reward = 400;}
			else
			if (playerLvl <= 24) {reward = 500;}
			else
			if (playerLvl <= 29) {reward = 600;}
			else
			{reward = 1000;}
		}
		return reward;
	}

	/// <summary>
	/// Not clamped. For example, gold at level 16 after 3 views gives 7 - 3 = 4.
	/// </summary>
	public static int RemainsToLookAdvertPerDay(Singleton.Currency _currency)
	{
		int result = GetMaxAdvertPerDay(_currency) - GetCurrentAdvertPerDay(_currency);
		return result;
	}

	/// <summary>
	/// Zeroes both counters, and has no effect when there is no game data manager.
	/// </summary>
	public static void ResetRewardedAdvertDayCounter()
	{
		if (Singleton.Instance.gameDataManager != null)
		{
			Singleton.Instance.gameDataManager.rewardedAdvertDayCounterRub = 0;
			Singleton.Instance.gameDataManager.rewardedAdvertDayCounterGold = 0;
		}
	}
}
