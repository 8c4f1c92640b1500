/*
 * Toggles the settings panel and switches the background track and other sounds, swapping the
 * button sprites to match. It asks for confirmation before a new game and quits only after saving.
 * QuitGame only raises a flag. Update then shows the save overlay and waits past the first frame,
 * and then until GameManager.canSave is true or quitTimer passes quitMaxTime. After that it makes
 * the backup save and the double backup, hides the overlay and calls Application.Quit.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class SettingController : MonoBehaviour {
	public GameObject settingPanel;
	public Button backTrackButton;
	public Button otherSoundsButton;
	public Button startNewGameButton;
	public Button quitButton;

	public Sprite backTrackButtonSpriteEnable;
	public Sprite backTrackButtonSpriteDisable;
	public Sprite otherSoundsButtonSpriteEnable;
	public Sprite otherSoundsButtonSpriteDisable;

	protected bool quit;
	protected int quitLoopCounter;
	public float quitMaxTime = 5.0f;
	protected float quitTimer;

	public float panelXSizeIOS = 420;

	public void ShowSettings() {
		settingPanel.SetActive (!settingPanel.activeSelf);
	}

	public void BacktrackButtonInitView() {
		if (SettingManager.Instance.PlayBacktrack)
			backTrackButton.image.sprite = backTrackButtonSpriteEnable;
		else
			backTrackButton.image.sprite = backTrackButtonSpriteDisable;
	}

	public void OtherSoundsButtonInitView() {
		if (SettingManager.Instance.PlayOtherSounds)
			otherSoundsButton.image.sprite = otherSoundsButtonSpriteEnable;
		else
			otherSoundsButton.image.sprite = otherSoundsButtonSpriteDisable;
	}

	public void InitViewButtons() {
		OtherSoundsButtonInitView ();
		BacktrackButtonInitView ();
	}

	public void BackTrackButtonOnClick() {
		SettingManager.Instance.PlayBacktrack = !SettingManager.Instance.PlayBacktrack;
		BacktrackButtonInitView ();
	}

	public void OtherSoundsButtonOnClick() {
		SettingManager.Instance.PlayOtherSounds = !SettingManager.Instance.PlayOtherSounds;
		OtherSoundsButtonInitView ();
	}

	public void StartNewGameButtonOnClick() {
		// Passed to the dialog as its action. ShowSettings flips the panel's active state, so
		// calling it here closes the open panel before the new game starts.
		UnityAction action = () => {
			ShowSettings ();
			Singleton.Instance.gameManager.StartNewGame ();
		};
		InfoActionDialogController.Instance ().ShowDialog (
			"Весь прогресс будет потрян. Начать игру заново?", 
			InfoActionDialogController.LEFT_BUTTON_OK_TXT, 
			"Отмена", 
			action, 
			null, 
			false,
			_leftButtonColor: InfoActionDialogController.COLOR_RED_BUTTON_STRING,
			_rightButtonColor: InfoActionDialogController.COLOR_GREEN_BUTTON_STRING,
			_title: InfoActionDialogController.DEFAULT_TITLE_TXT
		);
	}

	void Start() {
		InitViewButtons ();
	}

	public void QuitGame() {
		quit = true;
		quitTimer = 0;
	}

	//Корректное сохранение перед выходом из игры
	protected void Update() {
		if (quit) {

			if (!SaveDataPreloader.Instance.IsActive ())
				SaveDataPreloader.Instance.Show ();
			
			// Saving starts on a later frame than the one that shows the overlay.
			quitLoopCounter += 1;
			if (quitLoopCounter > 1) {
				// Example: with quitMaxTime 5, if canSave stays false, the save is forced after
				// about 5 seconds of accumulated frame time.
				if (GameManager.canSave || quitTimer > quitMaxTime) {
					// Cleared before saving, so this branch runs once per quit request.
					quit = false;
					//сохраняем данные
					try { 
						// Blocks other saves while this one runs, and lets them go again even if
						// SaveBkp throws.
						GameManager.canSave = false;
						Singleton.Instance.gameDataManager.SaveBkp (); 
					}
					catch { Debug.LogError ("SettingController.QuitGame() Singleton.Instance.gameDataManager.SaveBkp();"); }
					finally { GameManager.canSave = true; }
					
					// Runs whether or not SaveBkp failed, because that failure is caught and
					// logged.
					try { Singleton.Instance.gameDataManager.SaveDubleBkp (); }
					catch { Debug.LogError ("SettingController.QuitGame() Singleton.Instance.gameDataManager.SaveDubleBkp();"); }

					SaveDataPreloader.Instance.Hide ();
					//выходим
					try {
						Application.Quit ();
					} catch { Debug.LogError ("SettingController.QuitGame() Application.Quit();"); }

				} else {					
					quitTimer += Time.deltaTime;
				}
			}
		}
	}
}
