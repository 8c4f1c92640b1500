/*
 * Shows a single shared message dialog with up to two buttons and an optional slider, and queues
 * plain OK messages that arrive while it is already open. ShowDialog rebuilds text, colors,
 * positions and click handlers only when the dialog is inactive. When it is active, a call shaped
 * exactly like ShowMessage is appended to the shared gameDataManager.messageQueue.
 * ShowMessageFromQueue shows the oldest queued message, so it has to be called after the dialog
 * closes for the queue to drain. ShowMessage and ShowDialogAddMoney are presets over ShowDialog.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using System.Linq;
using System.Collections.Generic;

public class InfoActionDialogController : WindowController 
{
	#region Объявления переменных

	private static InfoActionDialogController instance; 


	public Text titleText, messageText;
	public Text leftButtonTxt, rightButtonTxt;
	public Button leftButton, rightButton;
	public Slider slider;
	public Text sliderText;

	/// <summary>
	/// Unused.
	/// </summary>
	private static UnityAction nn;

	public const string COLOR_WHITE_STRING = "#FFFFFFFF", COLOR_GREEN_BUTTON_STRING = "#00FF56FF", COLOR_RED_BUTTON_STRING = "#FD5E5EFF";
	public const float DEFAULT_LEFT_BUTTON_POSX = -106, OFFSETED_LEFT_BUTTON_POSX = 20;
	public const string DEFAULT_TITLE_TXT = "Сообщение";
	public const int DEFAULT_SLIDER_MAXVALUE = 20, DEFAULT_SLIDER_MINVALUE = 1;
	public const string LEFT_BUTTON_OK_TXT = "Ок";
    #endregion

    /// <summary>
    /// Lazily looks up and caches the instance; FindObjectsOfTypeAll also returns inactive objects,
    /// which this dialog is while hidden.
    /// </summary>
    public static InfoActionDialogController Instance() 
    {
        if (!instance) 
        {
            instance = Resources.FindObjectsOfTypeAll(typeof(InfoActionDialogController))[0] as InfoActionDialogController;

            if (!instance) 
            {
                Debug.LogError("InfoActionDialogController не найден");
            }
        }
        return instance;
    }

    public void ShowDialogAddMoney(string _message)
    {
        // The left button closes the dialog and then opens the play-money purchase window with
        // false; the right button only closes it.
        ShowDialog(_message, "Добавить", "Отмена",
            delegate ()
            {
                Singleton.Instance.uiManager.ShowBuyPlayMoneyWindow(false);
            }, CloseWindow, false, COLOR_GREEN_BUTTON_STRING, COLOR_RED_BUTTON_STRING);
    }

    public void ShowMessage(string _message)
    {
        // These exact arguments match the queueing test in ShowDialog, so a message sent while the
        // dialog is open is queued rather than dropped.
        ShowDialog(_message, LEFT_BUTTON_OK_TXT, string.Empty,null, null, false, COLOR_WHITE_STRING, COLOR_WHITE_STRING);
    }

    #region MonoBehaviour methods
    public void ShowDialog(string _message = "", string _leftButtonTxt = "", string _rightButtonTxt = ""
        , UnityAction _leftButtonAction = null, UnityAction _rightButtonAction = null, bool _showSlider = false
        , string _leftButtonColor = COLOR_WHITE_STRING, string _rightButtonColor = COLOR_WHITE_STRING
        , string _title = DEFAULT_TITLE_TXT
        , int _sliderMaxValue = DEFAULT_SLIDER_MAXVALUE, int _sliderMinValue = DEFAULT_SLIDER_MINVALUE, int _sliderValue = DEFAULT_SLIDER_MINVALUE)
    {

        // Only a hidden dialog is reconfigured, so an open dialog keeps its content and handlers.
        if (!gameObject.activeSelf)
        {
            Button[] buttons = gameObject.GetComponentsInChildren<Button>(true);

            // The true argument includes inactive children, so every button starts interactable on
            // each showing.
            for (int i = 0; i < buttons.Length; i++) buttons[i].interactable = true;

            ShowWindow();

            slider.maxValue = _sliderMaxValue;
            slider.minValue = _sliderMinValue;
            // With the defaults the label reads "1/20"; it is set from _sliderValue even when the
            // education branch below overrides the value.
            sliderText.text = string.Format("{0}/{1}", _sliderValue, _sliderMaxValue);

            if (Singleton.Instance.gameDataManager.educationIsActive)
            {
                // While the education mode's EduBuyMaterial target is active, the slider starts at
                // 2 whatever value was passed.
                if (PlayersTargetState.TargetIsActive(PlayersTargetState.TargetType.EduBuyMaterial))
                {
                    slider.value = 2;
                }
                else
                    slider.value = _sliderValue;

            }
            else
                slider.value = _sliderValue;

            titleText.text = _title;

            messageText.text = _message;
            messageText.gameObject.SetActive(_message != string.Empty);

            //button left
            leftButtonTxt.text = _leftButtonTxt;
            leftButton.gameObject.GetComponent<Image>().color = Singleton.ParseHexStringColor(_leftButtonColor);
            // A button is shown only when its text is non-empty, and only a shown button gets
            // CloseWindow.
            leftButton.gameObject.SetActive(_leftButtonTxt != string.Empty);

            leftButton.onClick.RemoveAllListeners();

            // CloseWindow is added before the caller's action, so on click the dialog closes first
            // and the action runs second.
            if (leftButton.gameObject.activeSelf) leftButton.onClick.AddListener(CloseWindow);
            if (_leftButtonAction != null) leftButton.onClick.AddListener(_leftButtonAction);

            Vector3 leftButtonPosition = leftButton.gameObject.transform.localPosition;
            // With a right button the left one sits at x = -106; alone it moves to x = 20.
            leftButtonPosition.x = _rightButtonTxt != string.Empty ? DEFAULT_LEFT_BUTTON_POSX : OFFSETED_LEFT_BUTTON_POSX;
            leftButton.gameObject.transform.localPosition = leftButtonPosition;

            //right button
            rightButtonTxt.text = _rightButtonTxt;
            rightButton.gameObject.GetComponent<Image>().color = Singleton.ParseHexStringColor(_rightButtonColor);
            rightButton.gameObject.SetActive(_rightButtonTxt != string.Empty);

            rightButton.onClick.RemoveAllListeners();

            if (rightButton.gameObject.activeSelf) rightButton.onClick.AddListener(CloseWindow);
            if (_rightButtonAction != null) rightButton.onClick.AddListener(_rightButtonAction);

            slider.gameObject.SetActive(_showSlider);
        }
        else
        {
            // While open, only a plain OK message (no actions, "Ок" left text, no right text) is
            // queued; any other call is ignored.
            if (_leftButtonAction == null && _rightButtonAction == null && _leftButtonTxt == LEFT_BUTTON_OK_TXT && _rightButtonTxt == string.Empty)
            {
                // The queue is created on first use.
                if (Singleton.Instance.gameDataManager.messageQueue == null) Singleton.Instance.gameDataManager.messageQueue = new List<string>();

                Singleton.Instance.gameDataManager.messageQueue.Add(_message);
            }
        }
    }

    public void ShowMessageFromQueue()
    {
        // Does nothing while the dialog is visible or the queue is missing or empty; messages come
        // out oldest first.
        if (!gameObject.activeSelf && Singleton.Instance.gameDataManager != null && Singleton.Instance.gameDataManager.messageQueue != null && Singleton.Instance.gameDataManager.messageQueue.Count > 0)
        {
            string message = Singleton.Instance.gameDataManager.messageQueue.First();

            Singleton.Instance.gameDataManager.messageQueue.RemoveAt(0);

            ShowDialog(message, LEFT_BUTTON_OK_TXT, string.Empty, null, null, false, COLOR_WHITE_STRING, COLOR_WHITE_STRING);
        }
    }

    #endregion
}
