/*
 * Sets the workshop and door sprites to premium or default according to the current workshop
 * description. It hides the door sprite briefly when an employee appears at the spawn point.
 * HideDoors starts a timer, and Update shows the doors again once DOORS_HIDE_TIME, one second, has
 * passed.
 */
using UnityEngine;

public class WorkshopAnimator : MonoBehaviour {
	public Sprite defaultWorkshopSprite;
    public Sprite premiumWorkshopSprite;
    
	public Sprite defaultWorkshopDoorsSprite;
    public Sprite premiumWorkshopDoorsSprite;

	public SpriteRenderer workshopSpriteRender;
	public SpriteRenderer workshopDoorsSpriteRender;

	protected bool doorsIsHiden;
	protected float doorsHideTimer;
	public const float DOORS_HIDE_TIME = 1f;

	private static WorkshopAnimator instance = null;
	/// <summary>
	/// Found lazily with Resources.FindObjectsOfTypeAll, which also sees inactive objects, and the
	/// first one found is used. If none exists, an error is logged and null is returned.
	/// </summary>
	public     static WorkshopAnimator Instance
	{
		get
		{
			if (instance == null) 
			{
				WorkshopAnimator[] animators = Resources.FindObjectsOfTypeAll<WorkshopAnimator>();
				
				if (animators.Length > 0)
					instance = animators[0];
				else
					Debug.LogError("WorkshopAnimator не найден");
			}
			return instance;
		}
	}

	// Use this for initialization
	protected virtual void Start () 
	{
		
	}
	
	// Update is called once per frame
	protected virtual void Update () 
	{
		if (doorsIsHiden) 
		{
			// The timer adds frame time, so at 60 frames per second the doors come back after
			// about 60 frames.
			doorsHideTimer += Time.deltaTime;
			if (doorsHideTimer >= WorkshopAnimator.DOORS_HIDE_TIME) 
			{
				workshopDoorsSpriteRender.gameObject.SetActive(true);
			}
		}
	}

	public void HideDoors() 
	{
		doorsIsHiden = true;
		// Calling this again while the doors are hidden restarts the one-second timer.
		doorsHideTimer = 0f;
		workshopDoorsSpriteRender.gameObject.SetActive(false);
	}

	public void InitWorkshopView() 
	{
		// Reads the premium flag of the current workshop from Singleton and swaps both sprites
		// together.
		if (Singleton.Instance.workshopState.WorkshopDescription.isPremium) 
		{
			workshopSpriteRender.sprite = premiumWorkshopSprite;
			workshopDoorsSpriteRender.sprite = premiumWorkshopDoorsSprite;
		}
		else
		{
			workshopSpriteRender.sprite = defaultWorkshopSprite;
			workshopDoorsSpriteRender.sprite = defaultWorkshopDoorsSprite;
		}
	}
}
