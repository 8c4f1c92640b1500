/*
 * Holds anchor, pivot, offset and size values for a RectTransform and applies them in
 * InitRectTransform. A field left at zero keeps the transform's current value unless _withZero is
 * true, and a nonzero posOffset is added to the local position. The resolved edge and size values
 * are written back into the fields, so a second call reuses them.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIElementIniter
{
	public float left, right, top, bottom, width, height;

	public Vector2 anchorMin = Vector2.zero; //левый нижний угол
	public Vector2 anchorMax = Vector2.zero; //правый верхний
	public Vector2 pivot = Vector2.zero; //точка центра
	public Vector3 posOffset = Vector3.zero; //смещение

	public UIElementIniter() {		
		
	}

	public UIElementIniter(Vector2 _anchorMin, Vector2 _anchorMax, Vector2 _pivot, Vector2 _posOffset, float _left = 0, float _right = 0, float _top = 0, float _bottom = 0, float _width = 0, float _height = 0) {
		anchorMin = _anchorMin;
		anchorMax = _anchorMax;
		pivot = _pivot;
		// The Vector2 offset becomes a Vector3 with z set to 0.
		posOffset = (Vector3)_posOffset;
		
		left = _left;
		right = _right;
		top = _top;
		bottom = _bottom;
		width = _width;
		height = _height;
	}

	//переопределяет параметры _rectTransform, на цифры, инициированные в скрипте иницилизации префаба
	public void InitRectTransform(RectTransform _rectTransform, bool _withZero = false) {
		
		_rectTransform.anchorMin = _withZero || anchorMin != Vector2.zero ? anchorMin : _rectTransform.anchorMin;
		_rectTransform.anchorMax = _withZero || anchorMax != Vector2.zero ? anchorMax : _rectTransform.anchorMax;
		_rectTransform.pivot = _withZero || pivot != Vector2.zero ? pivot : _rectTransform.pivot;

		//смещение инициируем всегда
		if (posOffset != Vector3.zero)
			_rectTransform.localPosition += posOffset;

		left = _withZero || left != 0 ? left : _rectTransform.offsetMin.x;
		bottom = _withZero || bottom != 0 ? bottom : _rectTransform.offsetMin.y;
		right = _withZero || right != 0 ? right : _rectTransform.offsetMax.x;
		top = _withZero || top != 0 ? top : _rectTransform.offsetMax.y;
		width = _withZero || width != 0 ? width : _rectTransform.sizeDelta.x;
		height = _withZero || height != 0 ? height : _rectTransform.sizeDelta.y;
		_rectTransform.offsetMin = new Vector2 (left, bottom);
		_rectTransform.offsetMax = new Vector2 (right, top);
		// For a fully stretched rect, anchors (0,0) to (1,1), the size comes from the edges.
		// Example: left 10 and right -10 give a width of -20, which equals offsetMax.x minus
		// offsetMin.x.
		if (_rectTransform.anchorMin == Vector2.zero && _rectTransform.anchorMax == new Vector2(1.0f, 1.0f)) {
			width = right - left;
			height = top - bottom;
		}
		
		// For other anchors, setting sizeDelta after the offsets decides the final size.
		_rectTransform.sizeDelta = new Vector2 (width, height);
	}
}
