/*
 * Remembers a UI element's RectTransform sizeDelta once and can put it back later; only the first
 * SaveSize call is kept, and RestoreSize does nothing unless a positive size was saved.
 */
using UnityEngine;

public class ImageDefaultSize : MonoBehaviour
{
    protected float xSize;
	protected float ySize;
	protected bool sizeWasSaved;

	public bool SizeWasSaved {get{return sizeWasSaved;}}

	public void SaveSize()
	{
		if (!sizeWasSaved)
		{
			RectTransform myTransform = (RectTransform)gameObject.transform;
			xSize = myTransform.sizeDelta.x;
			ySize = myTransform.sizeDelta.y;
		
			sizeWasSaved = true;
		}
	}
	
	public void RestoreSize()
	{
		if (sizeWasSaved && xSize > 0 && ySize > 0)
		{
			RectTransform myTransform = (RectTransform)gameObject.transform;
			myTransform.sizeDelta = new Vector2(xSize, ySize);
		}
	}
}
