/*
 * Shows the level-up window. ShowLevelInfo takes the reward amount and currency (0 and RUB here)
 * and writes "+amount currency" into both windows' reward texts. It shows the player's level, then
 * picks the big window when newInLvl has an entry for that level and the small one otherwise. It
 * enables both x2 buttons and opens the window, and OkOnClick closes it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class NewLevelInfoController : WindowController {

	public GameObject smallWindow;
	public GameObject bigWindow;
	public Text lvlText;
	public Text rewardSmallWindow;
	public Text rewardBigWindow;
	public Button addButtonX2SmallWindow;
	public Button addButtonX2BigWindow;

	protected int currentReward;
	protected Singleton.Currency currentRewardCurrency;

	private static NewLevelInfoController instance;

	
	public static NewLevelInfoController Instance
	{
		get
		{
			if (!instance)
			{
				// Indexing [0] needs at least one controller, found even if inactive; the result
				// is cached afterwards.
				instance = Resources.FindObjectsOfTypeAll<NewLevelInfoController>()[0]; 
			}
			
			return instance;
		}
	}

	/// <summary>
	/// Maps a level to its item descriptions. Only the presence of the current level's key is used,
	/// and it selects the big window.
	/// </summary>
	protected Dictionary<int, List<ItemDescription>> newInLvl = new Dictionary<int, List<ItemDescription>>();

	protected bool IsBigWindow()
	{
		return newInLvl.ContainsKey(Singleton.Instance.gameDataManager.playerState.Lvl);
	}

	public int GetReward4Lvl()
	{
		return 0;
	}

	public Singleton.Currency GetRewardCurrency()
	{
		return Singleton.Currency.RUB;
	}

	protected void InitRewardText()
	{
		// For example, a reward of 0 in RUB gives "+" followed by the formatted 0 and the
		// currency's description. The big window copies the same text.
		rewardSmallWindow.text = string.Format("+{0} {1}",Singleton.Int2Str(currentReward), currentRewardCurrency.ToDescription());
		rewardBigWindow.text = rewardSmallWindow.text;
	}

	public void ShowLevelInfo()
	{
		// Both fields must be set before InitRewardText reads them.
		currentReward = GetReward4Lvl();
		currentRewardCurrency = GetRewardCurrency();
		InitRewardText();

		lvlText.text = Singleton.Int2Str(Singleton.Instance.gameDataManager.playerState.Lvl);
		
		bool isBigWindow = IsBigWindow();

		bigWindow.SetActive(isBigWindow);
		smallWindow.SetActive(!isBigWindow);
		
		// Both x2 buttons are activated whichever window is visible.
		addButtonX2SmallWindow.gameObject.SetActive(true);
		addButtonX2BigWindow.gameObject.SetActive(true);

		base.ShowWindow ();
	}

	protected override void Update()
	{
		base.Update();
	}

	public void OkOnClick()
	{
		CloseWindow();
	}

	public void ShowAdvert()
	{
	}

	public void InitDictionary()
	{
	}
}
