/*
 * Fills a research shop tile with RUB and gold buy buttons, a description, an icon, and a view
 * that follows the research state's status. In None the buy buttons show, in Started a progress
 * bar shows, and in Finished a done label shows. A button stays non-interactable when its label is
 * a lock text, as judged by IsLockButtonTxt, or when the research is unavailable. Each buy click
 * runs the shop listeners and then InitViewByState, so the tile switches view at once. When a
 * research finishes, the tiles showing the next research are re-initialised. Update refreshes
 * progress while the bar is visible and re-applies the button lock every frame.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;

public class WindowTileIniterResearch : WindowTileIniter {
	
	public  Button buyRUBButton;
	public  Button buyGoldButton;
	public Image lockIcon;
	public  Text productDescriptionText ;
	public  Image productIcon ;
	
	public  Text doneTxt ;
	
	public  Image progressBackGround;
	public  Image progressFull;
	public  Text progressText;
	
	/// <summary>
	/// These are set in Init from the button labels and combined with availability in LockTile, so
	/// a lock-text button stays disabled even when the research is available.
	/// </summary>
	protected bool buttonRubIsLockedTxt;
	protected bool buttonGoldIsLockedTxt;

	public const float TILE_SIZE_FACTOR = 1.5f;

	/// <summary>
	/// Every label change also sets interactability, so a button whose text is a lock text is
	/// disabled as soon as that text is set.
	/// </summary>
	public override void SetTextButton(Button _button, string _txt) 
	{
		base.SetTextButton(_button, _txt);

		UIManager.SetButtonInteractable(_button, !IsLockButtonTxt(_txt));
	}

	// Определяем на основе состояния исследования
	public void InitViewByState()
	{
		// Any status not listed leaves the buttons, done label and progress bar as they were.
		switch (ResearchState.CurrentStatus) // кнопка "купить" видна и доступна только на стадии None
		{
		case ResearchState.Status.None:
			buyRUBButton.gameObject.SetActive(true);
			buyGoldButton.gameObject.SetActive(true);
			doneTxt.gameObject.SetActive(false);
			progressBackGround.gameObject.SetActive(false);
			break;
			
		case ResearchState.Status.Started:
			buyRUBButton.gameObject.SetActive(false);
			buyGoldButton.gameObject.SetActive(false);
			doneTxt.gameObject.SetActive(false);
			progressBackGround.gameObject.SetActive(true);
			break;
			
		case ResearchState.Status.Finished:
			buyRUBButton.gameObject.SetActive(false);
			buyGoldButton.gameObject.SetActive(false);
			doneTxt.gameObject.SetActive(true);
			progressBackGround.gameObject.SetActive(false);
			// A finished research can unlock the next one, so its open tiles are redrawn here.
			UpdateViewNextTile();
			break;
		}

		// Passing true also updates the lock icon, which Update's per-frame lock leaves untouched.
		LockTile(!itemDescription.IsAvailable(), true);
	}

	// Обновляем тайл следующего исследования, если он создан, т.е. если найдется
	protected void UpdateViewNextTile() 
	{
		ResearchDescription nextResearch = ResearchDescription.GetNextResearch();
		// Nothing is done when there is no next research or no research tile in the scene.
		// Otherwise every tile showing the next research redraws its view.
		if (nextResearch != null && FindObjectOfType<WindowTileIniterResearch>())
		{
			List<WindowTileIniterResearch> nextTileList = FindObjectsOfType<WindowTileIniterResearch>().ToList().FindAll(x => x.ResearchDescription == nextResearch);
			foreach (WindowTileIniterResearch nextTile in nextTileList)
			{
				nextTile.InitViewByState();
			}
		}
	}
	
	public ResearchState ResearchState {
		get {
			return (ResearchState)sceneObjectState;
		}
	}

	public ResearchDescription ResearchDescription {
		get {
			return (ResearchDescription)itemDescription;
		}
	}

	public override void Init() 
	{
		base.Init();

		// Labels are set first because the lock flags below are read back from these labels.
		SetTextButton(buyRUBButton, itemDescription.priceRUB.ToString(DEFAULT_PRICE_STR_FORMAT));
		SetTextButton(buyGoldButton, itemDescription.priceGold.ToString(DEFAULT_PRICE_STR_FORMAT));

		productDescriptionText.text = itemDescription.TileTxt();
		
		SetSpriteImage(productIcon, itemDescription.FullIconFileName(), TILE_SIZE_FACTOR);
		
		// The flags must be cached before InitViewByState, since its LockTile call reads them.
		buttonRubIsLockedTxt = IsLockButtonTxt(GetTextButton(buyRUBButton));
		buttonGoldIsLockedTxt = IsLockButtonTxt(GetTextButton(buyGoldButton));
		
		InitViewByState();
	}
	
	public void LockTile(bool _lock, bool _updateLocIconState = true) 
	{
		// For example, if the research is available but the RUB label is a lock text, the RUB
		// button is disabled and the gold button stays enabled.
		UIManager.SetButtonInteractable(buyRUBButton, !_lock && !buttonRubIsLockedTxt);
		UIManager.SetButtonInteractable(buyGoldButton, !_lock && !buttonGoldIsLockedTxt);

		if (_updateLocIconState) 
		{	
			lockIcon.gameObject.SetActive(_lock);
		}
	}
	
	public void ShowReserchInfo() 
	{
		itemDescription.ShowInfo();
	}
	
	protected override void Start() 
	{
		base.Start();

		itemDescription.AddShopTileButtonListeners(buyRUBButton, this, Singleton.Currency.RUB);	
		// Registered after the shop listeners, so the view is rebuilt once the click has been
		// handled.
		buyRUBButton.onClick.AddListener(InitViewByState);

		itemDescription.AddShopTileButtonListeners(buyGoldButton, this, Singleton.Currency.Gold);	
		buyGoldButton.onClick.AddListener(InitViewByState);
	}
	
	protected override void Update() 
	{
		base.Update();

		//  Обновление отображения прогресса, если страница видна
		if (progressBackGround.gameObject.activeSelf) 
		{	
			// The bar's fill is the ratio of processed time to total time, and the text shows the
			// processed time as a time string.
			progressFull.fillAmount = ResearchState.ProcessedTime / ResearchState.TotalTime;
			progressText.text = UIManager.Int2TimeStr(this.ResearchState.GetProcessedTime4WindowTile());
		}

		// Passing false lets the buttons follow availability every frame while the lock icon keeps
		// what InitViewByState set.
		LockTile(!itemDescription.IsAvailable(), false);
	}
}
