/*
 * Fills a tile for one player status with its icon and name, and styles it by comparing its status
 * with the current one in PlayerStatusManager. Statuses before the current one are shown in color
 * with no progress bar. The current status gets the star and a progress bar filled from the
 * manager's progress fraction. Later statuses are grayed out and use the disabled text color.
 * SetGrayscale applies the gray state to every GrayscaleImage on the tile and its children.
 */
using UnityEngine;
using UnityEngine.UI;

public class WindowTileIniterPlayerStatus : WindowTileIniter
{	
	public Image iconImage;
	public Text statusNameText;
	public Image progressBackgroundImage;
	public Image progressFullImage;
	public Color enabledTextColor;
	public Color disabledTextColor;
	public UnityEngine.UI.Image starImage;
	public UIProgressbarDynamic uiProgressDynamic;

	public PlayerStatusDescription playerStatusDescription {
		get {return (PlayerStatusDescription)itemDescription;}
	}

	public override void Init() 
	{
		base.Init();
		
		SetSpriteImage(iconImage, itemDescription.FullIconFileName());
		
		statusNameText.text = itemDescription.tileTxt;
		
		// The star is hidden first, so only the InitAsCurrent branch turns it back on.
		starImage.gameObject.SetActive(false);
		
		// StatusType is compared by order with the current status, so any status ranked before the
		// current one counts as already reached.
		if (playerStatusDescription.StatusType < PlayerStatusManager.Instance.CurrentStatus) 
		{
			InitAsEnabled(false);
		}
		else if (playerStatusDescription.StatusType == PlayerStatusManager.Instance.CurrentStatus) 
		{
			InitAsCurrent();
		}
		else // остальные отключить.
		{
			InitAsDisabled();
		}
	}

	/// <summary>
	/// With _isCurrent false the progress bar is hidden. With true its visibility is left alone,
	/// and InitAsCurrent then turns it on.
	/// </summary>
	protected void InitAsEnabled(bool _isCurrent) 
	{
		SetGrayscale(false);
		
		if (!_isCurrent)
		{
			progressBackgroundImage.gameObject.SetActive(false);
		}

		statusNameText.color = enabledTextColor;
	}

	protected void InitAsCurrent() 
	{
		InitAsEnabled(true);
		progressBackgroundImage.gameObject.SetActive(true);

		starImage.gameObject.SetActive(true);

		// When a UIProgressbarDynamic is assigned, the fill goes through it after a reset.
		// Otherwise the fraction is written straight to progressFullImage.
		if (uiProgressDynamic)
		{
			uiProgressDynamic.ResetProgress();
			uiProgressDynamic.FillAmount = PlayerStatusManager.Instance.GetProgressFillAmount();
		}
		else
		{
			progressFullImage.fillAmount = PlayerStatusManager.Instance.GetProgressFillAmount();
		}
	}

	protected void InitAsDisabled() 
	{		
		SetGrayscale(true);
		progressBackgroundImage.gameObject.SetActive(false);
		statusNameText.color = disabledTextColor;
	}

	protected void SetGrayscale(bool _value) {
		GrayscaleImage grayImage = gameObject.GetComponent<GrayscaleImage>();
		if (grayImage) 
		{
			grayImage.SetGrayscale(_value);
		}
			
		GrayscaleImage[] childGrayImages = gameObject.GetComponentsInChildren<GrayscaleImage>();
		foreach (GrayscaleImage img in childGrayImages) 
		{
			img.SetGrayscale(_value);
		}
	}
}
