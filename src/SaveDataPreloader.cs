/*
 * An overlay shown during saving that hides itself once its own Update has counted more than
 * timeOutConnect seconds. Show restarts that count. IsActive reports the object's own active flag,
 * not whether its parents are active.
 */
using UnityEngine;

public class SaveDataPreloader : MonoBehaviour
{
	private static SaveDataPreloader instance;

	public static SaveDataPreloader Instance {
		get {
			if (!instance) {
				instance = Resources.FindObjectsOfTypeAll<SaveDataPreloader> () [0];
				if (!instance)
					Debug.LogError ("SaveDataPreloader не найден");
			}
			return instance;
		}
	}

	protected float timeOutCounter;
	public float timeOutConnect = 15.0f;

	protected void ResetTimeOut() {
		timeOutCounter = 0;
	}

	public void Show() {
		ResetTimeOut ();
		gameObject.SetActive (true);
	}

	public void Hide() {
		gameObject.SetActive (false);
	}
		
	void Update () {
		if (timeOutCounter > timeOutConnect) {
			Hide ();
		} else {
			timeOutCounter += Time.deltaTime; 
		}
	}

	public bool IsActive() {
		return gameObject.activeSelf;
	}
}
