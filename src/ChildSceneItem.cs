/*
 * Attaches an object to a parent and positions it vertically relative to both sizes. Size is read
 * from a sprite when a subclass overrides IsSprite, and from the RectTransform otherwise.
 */
using UnityEngine;

public class ChildSceneItem : MonoBehaviour {

	public GameObject mainSprite;
	public float yOffset = 0.11f;
	protected GameObject parent;

	public const float PIVOT_VALUE = 0.5f;
	public const float Y_OFFSET = 0.11f;

	protected virtual bool IsSprite() { return false; }

	public virtual void Init(GameObject _parent, Vector2 _pivot, Vector3 _posOffset) {
		parent = _parent;
		gameObject.transform.SetParent(_parent.transform);
		var parentSpriteSize = Singleton.GetSpriteSize(_parent);
		var spriteSize = Vector2.zero;
		if (IsSprite()) {
			spriteSize = Singleton.GetSpriteSize(MainSprite());
		} else {
			spriteSize = Singleton.GetRectTrasformSize(gameObject);
		}
		
		// With pivot 0.5 the child sits half its own height plus half the parent's height above
		// the parent's origin. Example: a parent 1.0 tall and a child 0.4 tall give 0.7, and the
		// default yOffset adds 0.11 for 0.81.
		gameObject.transform.localPosition = new Vector3(0, spriteSize.y * _pivot.y + parentSpriteSize.y * _pivot.y);
		gameObject.transform.localPosition = gameObject.transform.localPosition + _posOffset;
	}

	public void Init(GameObject _parent, Vector3 _posOffset) {
		var pivotValue = new Vector2(PIVOT_VALUE, PIVOT_VALUE);
		Init(_parent, pivotValue, _posOffset);
	}

	public void Init(GameObject _parent) {
		var pivotValue = new Vector2(PIVOT_VALUE, PIVOT_VALUE);
		var posOffset = new Vector3(0, this.yOffset);
		Init(_parent, pivotValue, posOffset);
	}

	public virtual GameObject MainSprite() {
		return mainSprite ? mainSprite : gameObject;
	}
}
