/*
 * After delayTime seconds, loads sceneName in the background with activation held back, shows the
 * progress as a percentage, and lets the scene activate once loading reaches 0.9. Update counts
 * the delay, LoadSceneAsync starts the load, and LevelCoroutine drives the text and the
 * activation.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PreloaderController : MonoBehaviour {
	public string sceneName;

	public Image loadingBar;
	public Text textPourcentage;
	private bool estActive;
	private AsyncOperation async;

	public float delayTime;
	protected float curDelayValue;
	protected bool loadingIsStarted;

	void Start() {
		
	}

	public void LoadSceneAsync(string _nom) {
		estActive = true;
		async = SceneManager.LoadSceneAsync (_nom);
		async.allowSceneActivation = false;
	}

	void Update() {
		if (estActive) {
			StartCoroutine (LevelCoroutine ());
		}

		if (!loadingIsStarted) {
			curDelayValue += Time.deltaTime;
			if (curDelayValue >= delayTime && sceneName != string.Empty) {
				LoadSceneAsync(sceneName);
				loadingIsStarted = true;
			}
		}
	}

	IEnumerator LevelCoroutine() {
		float pourcentage = 0;
		while (!async.isDone) {
			// While allowSceneActivation is false, Unity holds progress at 0.9, so reaching it
			// means only activation is left.
			if (async.progress < 0.9f) {
				pourcentage = async.progress * 100;
				textPourcentage.text = (int)pourcentage + "%";
			} else {
				async.allowSceneActivation = true;
			}
			yield return null;
		}
		yield return async;
	}
}
