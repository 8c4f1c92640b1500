/*
 * Drags the main camera with the left mouse button. It offsets the camera from where it stood at
 * press time by the change in the cursor's normalized world direction, multiplied by SLIDE_SPEED.
 */
using UnityEngine;

//перетаскивание курсора мыши-------------------------------------------------------------
public class CamControllerMouse : MonoBehaviour {

	public Vector3 mousePos;
	public Vector3 inmousePos;
	public Vector3 startPos;
	public Vector3 newPos;

	public float newX;
	public float newY;
	
	public const float SLIDE_SPEED = 7f;
	
	void Start () {
		newPos = Camera.main.transform.position;
	}
	
	void Update () {
		if (Singleton.Instance.camIsMoveble) {
      		// normalized keeps only the direction from the world origin, so each axis difference
      		// stays within ±2 and the camera offset stays within ±14 units.
      		mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition).normalized;

			if (Input.GetMouseButtonDown(0)) {
				newX = 0;
				newY = 0;
				inmousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition).normalized;
				startPos = Camera.main.transform.position;
			}

			if (Input.GetMouseButtonUp(0)) {
				inmousePos = new Vector3(0, 0, 0);
				newX = 0;
				newY = 0;
				startPos = Camera.main.transform.position;
			}

			if (Input.GetMouseButton(0)) {
				newX = (inmousePos.x - mousePos.x) * SLIDE_SPEED;
				newY = (inmousePos.y - mousePos.y) * SLIDE_SPEED;
				newPos.x = startPos.x + newX;
				newPos.y = startPos.y + newY;
				
				Camera.main.transform.position = newPos;
			}
		}
	}
}
