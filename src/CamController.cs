/*
 * Lets a single finger pan an orthographic camera across a bounded area, with the step scaled by
 * screen width, DPI and zoom. Start sets up the shared state first: it registers this camera with
 * Singleton, enlarges the view on screens wider than UIManager.DEFAULT_WIDTH, records that size as
 * maxCamSize, and derives slideSpeed from Screen.dpi. Update accumulates touch movement and, once
 * it passes the threshold, hands each frame's delta to MoveCamDelta. MoveCamDelta undoes any step
 * that would show space outside the four border points.
 */
using UnityEngine;

public class CamController : MonoBehaviour {

	public Camera mainCam;
	public Vector2 moveDelta = Vector2.zero;

	public const float MOVE_SENSITIVITY_X = 10f;
	public const float MOVE_SENSITIVITY_Y = 10f;
	public const float SLIDE_SPEED = 0.06f;
	public const float MIN_SLIDE_SPEED = 0.04f;
	public const float MAX_SLIDE_SPEED = 0.08f;
	public const float SLIDE_SPEED_DPI_FACTOR = 0.00023f;
	public const float CAM_MOV_SENSITIVE_FACTORE = 10f;
	public const float CAM_MOV_SENSITIVE_FACTORE_HIGH_DPI = 9f;
	public const float HIGH_DPI_FOR_CAM = 470f;

	public float slideSpeed = SLIDE_SPEED;

	public Vector3 leftTopBorder = new Vector3(-10f, 6.5f, -10f);
	public Vector3 leftBotBorder = new Vector3(-10f, -5.5f, -10f);
	public Vector3 rightTopBorder = new Vector3(12f, 6.5f, -10f);
	public Vector3 rightBotBorder = new Vector3(12f, -5.5f, -10f);

	public float orthoZoomSpeed = 1e-12f;
	public float minSizeCam = 1f;
	protected float maxCamSize = 2f;
	public const float MAX_CAM_SIZE = 3f;

	public bool isCamMoving;
	public float camMoveSensitive;

	public void DestroyObject(GameObject _gameObject) {
		Destroy(_gameObject);
	}

	/// <summary>
	/// Ratio of the current size to maxCamSize, so pans shrink proportionally when zoomed in; it
	/// equals 1 right after Start.
	/// </summary>
	protected float CalcZoomFactor() {
		return mainCam.orthographicSize / maxCamSize;
	}

	public void MoveCamDelta(Vector2 _delta) {
		// Negated so the camera moves opposite to the finger and the scene appears to follow it.
		var moveX = _delta.x * MOVE_SENSITIVITY_X * Time.deltaTime * -1;
		var moveY = _delta.y * MOVE_SENSITIVITY_Y * Time.deltaTime * -1;
		var oldPos = mainCam.transform.position;

		mainCam.transform.position += new Vector3(moveX, moveY, 0) * slideSpeed * CalcScreenFactor() * CalcZoomFactor();

		var leftBot = Camera.main.ScreenToWorldPoint(new Vector3(0, 0, 0));
		var leftTop = Camera.main.ScreenToWorldPoint(new Vector3(0, Camera.main.pixelHeight, 0));
		var rightTop = Camera.main.ScreenToWorldPoint(new Vector3(Camera.main.pixelWidth, Camera.main.pixelHeight, 0));
		var rightBot = Camera.main.ScreenToWorldPoint(new Vector3(Camera.main.pixelWidth, 0, 0));

		// Any corner past its border cancels the whole move rather than clamping it, so the camera
		// stays at the last valid position.
		if (leftBot.x < leftBotBorder.x || 
		    leftBot.y < leftBotBorder.y || 
		    leftTop.x < leftTopBorder.x || 
		    leftTop.y > leftTopBorder.y || 
		    rightTop.x > rightTopBorder.x || 
		    rightTop.y > rightTopBorder.y || 
		    rightBot.x > rightBotBorder.x || 
		    rightBot.y < rightBotBorder.y) {

			mainCam.transform.position = oldPos;	
		}
	}

	void Start() {
		camMoveSensitive = CamMoveSensitive();

		mainCam = Camera.main;
		Singleton.Instance.Init();
		Singleton.Instance.camController = mainCam.GetComponent<CamController>();

		if (CalcScreenFactor() < 1) {
			// Example: size 2 with a screen factor of 0.5 gives 2 + 2 * 0.5 * 1.2 = 3.2, which is
			// then capped to MAX_CAM_SIZE 3.
			mainCam.orthographicSize = mainCam.orthographicSize + mainCam.orthographicSize * (1 - CalcScreenFactor()) * 1.2f;

			if (mainCam.orthographicSize > MAX_CAM_SIZE) {
				mainCam.orthographicSize = MAX_CAM_SIZE;
			}
		}

		// The adjusted size becomes both the zoom-out limit and the base for CalcZoomFactor.
		maxCamSize = mainCam.orthographicSize;

		if (!UIManager.IsBigScreen()) {
			Vector3 newCamPos = new Vector3(mainCam.transform.position.x, -1.5f, mainCam.transform.position.z);
			mainCam.transform.position = newCamPos;
		}

		// Example: 326 dpi gives about 0.075, which is kept; 160 dpi gives 0.0368, which is raised
		// to MIN_SLIDE_SPEED 0.04. Unity reports dpi 0 when unknown, which also lands on the
		// minimum.
		slideSpeed = Screen.dpi * SLIDE_SPEED_DPI_FACTOR;

		if (slideSpeed > MAX_SLIDE_SPEED) {
			slideSpeed = MAX_SLIDE_SPEED;
		} else if (slideSpeed < MIN_SLIDE_SPEED) {
			slideSpeed = MIN_SLIDE_SPEED;
		}
	}

	public static float CamMoveSensitive() {
		float result = 1f;

		// Example: 480 dpi gives 480 / 9, about 53.3 pixels of drag before panning starts; 400 dpi
		// gives 400 / 10 = 40.
		if (Screen.dpi > HIGH_DPI_FOR_CAM) {
			result = Screen.dpi / CAM_MOV_SENSITIVE_FACTORE_HIGH_DPI;
		} else {
			result = Screen.dpi / CAM_MOV_SENSITIVE_FACTORE;
		}

		return result;
	}

	void Update() {
		if (Singleton.Instance.camIsMoveble) {
			Touch[] myTouches = Input.touches;

			// Deltas accumulate across Moved frames until one axis passes camMoveSensitive. After
			// that, isCamMoving keeps every later delta applied without rechecking. Frames with a
			// single stationary touch change nothing.
			if (myTouches.Length == 1) {
				if (myTouches[0].phase == TouchPhase.Moved) {
					var delta = myTouches[0].deltaPosition;
					moveDelta = moveDelta + delta;
					if (isCamMoving || 
						moveDelta.x < -camMoveSensitive || 
						moveDelta.x > camMoveSensitive || 
					    moveDelta.y < -camMoveSensitive || 
					    moveDelta.y > camMoveSensitive) {

						MoveCamDelta(delta);
						isCamMoving = true;
					}
				}
			} else {
				// No touch, or a multi-touch gesture, ends the drag and rearms the threshold.
				moveDelta = Vector2.zero;
				isCamMoving = false;
			}
		}
	}

	/// <summary>
	/// Pinch zoom: fingers moving apart make difference negative and shrink orthographicSize, and
	/// the result is clamped to minSizeCam..maxCamSize.
	/// </summary>
	protected void ZoomCam() {
		if(Input.touchCount == 2) {
			var touchZero = Input.GetTouch(0);
			var touchOne = Input.GetTouch(1);  
			var touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;  
			var touchOnePrevPos = touchOne.position - touchOne.deltaPosition;
			var prevMagnitude = (touchZeroPrevPos - touchOnePrevPos).magnitude;  
			var currentMagnitude = (touchZero.position - touchOne.position).magnitude;  
			var difference = prevMagnitude - currentMagnitude;  
			mainCam.orthographicSize += difference * orthoZoomSpeed;
			mainCam.orthographicSize = Mathf.Max(mainCam.orthographicSize, minSizeCam);
			mainCam.orthographicSize = Mathf.Min(mainCam.orthographicSize, maxCamSize);
		}
	}

	public static float CalcScreenFactor() {
		var result = 1f;
		// Returns 1 when Screen.width is 0 to avoid dividing by zero; the result is above 1 on
		// screens narrower than DEFAULT_WIDTH.
		if (Screen.width != 0) {
			result = (float)UIManager.DEFAULT_WIDTH / Screen.width;
		}
		return result;
	}
}
