/*
 * Keeps two separate Scrollbar controls in step with the ScrollRect on the same object. Start
 * finds the ScrollRect, replaces its value-changed listeners with one that copies the normalized
 * positions into the bars, and sizes the bars. Update repeats both each frame, so the bars also
 * follow changes in content size.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ScrollRectFix : MonoBehaviour {

	public Scrollbar horizontalScrollbarCorrect;
	public Scrollbar verticalScrollbarCorrect;

	protected ScrollRect scrollRect;

	
	/// <summary>
	/// The passed value is ignored and the positions are read from the ScrollRect itself, so Update
	/// can pass an empty vector.
	/// </summary>
	protected void UpdateStateScrollbars(Vector2 _value) {
		if (horizontalScrollbarCorrect)
			horizontalScrollbarCorrect.value = scrollRect.horizontalNormalizedPosition;
		if (verticalScrollbarCorrect)
			verticalScrollbarCorrect.value = scrollRect.verticalNormalizedPosition;
	}

	protected void InitSizeScrollbar(Scrollbar _scrollBar){
		if (scrollRect && _scrollBar) {
			// The size is the visible fraction of the content's width, or of its height for the
			// vertical bar. For example, viewport 300 over content 900 gives 0.33. At 1 or more,
			// the bar is hidden.
			float scrollBarSize = _scrollBar == verticalScrollbarCorrect ? scrollRect.viewport.rect.height / scrollRect.content.rect.height : scrollRect.viewport.rect.width / scrollRect.content.rect.width;
			if (_scrollBar.size != scrollBarSize)
				_scrollBar.size = scrollBarSize;
			bool scrollIsActive = scrollBarSize < 1;
			if (_scrollBar.IsActive () != scrollIsActive)
				_scrollBar.gameObject.SetActive (scrollIsActive);
		}
	}

	public void UpdateScrollbarSize() {
		InitSizeScrollbar (horizontalScrollbarCorrect);
		InitSizeScrollbar (verticalScrollbarCorrect);
	}

	protected virtual void Start () {
		scrollRect = gameObject.GetComponent<ScrollRect> ();
		if (scrollRect) {
			// Clears the listeners added from code first, so this one is attached once.
			scrollRect.onValueChanged.RemoveAllListeners ();
			scrollRect.onValueChanged.AddListener (UpdateStateScrollbars);
		}
		UpdateScrollbarSize ();
	}

	protected  virtual void Update () {
		if (scrollRect) {
			UpdateStateScrollbars (new Vector2 ());
			UpdateScrollbarSize ();
		}
	}
}
