/*
 * Shows one workshop in the workshop list. A built workshop gets its icon and its counts of
 * workers, engineers, machines and orders. A workshop under construction gets a placeholder icon,
 * a progress bar and an accelerate button. The tile for the workshop the player is in gets the
 * selected background and loses its go-to image. curValueIsConstructed records the construction
 * state last drawn; Update redraws the info when that state changes, and refreshes construction
 * progress every frame while building.
 */
using UnityEngine;
using UnityEngine.UI;

public class WindowTileIniterWorkshopGoTo : WindowTileIniter
{
	public  Image    doneWorkshopPanel;
	public  Image    constructingWorkshopPanel;
	
	public  Image    workshopIcon;
	public  Text     workshopName;
	public  Text     workersText;
	public  Text     engineersText;
	public  Text     machinesText;
	public  Text     ordersText;
	public  Text     progressText;
	public  Image    progressbarFull;
	
	public  Image    background;
	public  Image    goToImage;  // кнопка перехода

	public  Button   goToButton; 
	public  Button   accelerateButton;

	public  Sprite   constructingWorkshopIcon;
	public  Sprite   selectedBackgroundSprite;

	/// <summary>
	/// This holds the construction state last drawn; Update compares it with the live flag.
	/// </summary>
	protected bool curValueIsConstructed;

	protected WorkshopState workshopState;
	
	/// <summary>
	/// This overload takes a ready Sprite. A call with a file name string, as in
	/// InitConstructedWorkshop, still resolves to the inherited file-name version.
	/// </summary>
	public void SetSpriteImage(Image _image, Sprite _sprite, float _sizeFactor = 1) 
	{
		_image.sprite = _sprite;
	}
	
	protected void InitConstructedWorkshop() 
	{
		SetSpriteImage(workshopIcon, 
						workshopState.WorkshopDescription.FullIconFileName());
		
		workersText.text = workshopState.CountWorkersInsideStr(ManState.ManType.Worker);
		engineersText.text = workshopState.CountWorkersInsideStr(ManState.ManType.Engineer);
		machinesText.text = workshopState.CountMachinesInsideStr();
		ordersText.text = workshopState.CountOrdersInsideStr();
	}
	
	protected void InitConstructingWorkshop() 
	{
		SetSpriteImage(workshopIcon, constructingWorkshopIcon);
	}

	protected void UpdateConstructingProgress() {
		progressbarFull.fillAmount = workshopState.ConstructingProgressPercent(true);
		progressText.text = workshopState.ConstructingProgressText();
	}

	protected void InitWorkshopInfo() 
	{
		// The two panels are mutually exclusive, and the accelerate button only shows while the
		// workshop is under construction.
		doneWorkshopPanel.gameObject.SetActive(workshopState.isConstructed);
		constructingWorkshopPanel.gameObject.SetActive(!workshopState.isConstructed);

		accelerateButton.gameObject.SetActive(!workshopState.isConstructed);
		
		if (workshopState.isConstructed) 
		{
			InitConstructedWorkshop();
		}
		else 
		{
			InitConstructingWorkshop();
		}

		// Recorded last so that Update only redraws on a later change.
		curValueIsConstructed = workshopState.isConstructed;
	}
	
	public override void Init()
	{
		base.Init();

		workshopState = (WorkshopState)sceneObjectState;
		workshopName.text = workshopState.WorkshopName;
		
		// Compared against the current workshop held by Singleton; only a matching tile changes
		// its background and hides the go-to image.
		if (workshopState.WorkshopId == Singleton.Instance.workshopState.WorkshopId) // если мы находимся в этом цехе, то выделяем его и убираем оттуда кнопку "перейти"
		{
			background.sprite = selectedBackgroundSprite;
			goToImage.gameObject.SetActive(false);
		}

		InitWorkshopInfo();
	}
	
	public void GoToWorkshop() 
	{
		// Travels to the workshop this tile shows, passing true to the game manager.
		Singleton.Instance.gameManager.GoToWorkshop(workshopState.WorkshopId, true);
	}

	public void AccelerateConstructing() 
	{
		// Shows the main engineer's message for the construction-acceleration service, for this
		// tile's workshop.
		MainEngineerMessageWindowController.Instance.ShowMessage(PayableServiceItemDescription.AccelerateConstructingWorkshopService(), workshopState, true);
	}

	protected override void Update() 
	{
		base.Update();

		// When a workshop finishes building while the list is open, the tile switches panels here.
		if (curValueIsConstructed != workshopState.isConstructed) 
		{
			InitWorkshopInfo();
		}

		// Progress keeps updating every frame until construction finishes.
		if (!workshopState.isConstructed) 
		{
			UpdateConstructingProgress();
		}
	}
}
