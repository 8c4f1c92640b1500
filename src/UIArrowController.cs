using UnityEngine;

public class UIArrowController : MonoBehaviour {	

	//Активируем/деактивируем все стрелки в сцене
	public static void ActivateAll(bool _value) {
		// Includes inactive arrows, so they can be shown again; the prefabs, which belong to no
		// scene, stay as they are.
		foreach (UIArrowController _ch in Resources.FindObjectsOfTypeAll<UIArrowController>()) {
			if (_ch.gameObject.scene.IsValid ())
				_ch.gameObject.SetActive (_value);
		}
	}

	public static UIArrowController CreateArrow(GameObject _parent, GameObject _prefab) {
		UIArrowController _arrow = _parent.GetComponentInChildren <UIArrowController> ();
		if (!_arrow) {
			//возможно у родительского объекта потомок не прикреплен (например по причине неактивности), поэтому проверяем доп способом
			foreach (UIArrowController _ch in Resources.FindObjectsOfTypeAll<UIArrowController>()) {
				if (_ch.gameObject.transform.parent == _parent.transform) {
					_arrow = _ch;
					break;
				}
			}
		}
		if (!_arrow) {
			GameObject _goArrow = Singleton.Instance.gameManager.InstantiateUIObject (_prefab);
			// The false argument keeps the prefab's local layout under the new parent.
			_goArrow.transform.SetParent (_parent.transform, false);

			_arrow = _goArrow.GetComponent<UIArrowController> ();
		}
		return _arrow;
	}
}
