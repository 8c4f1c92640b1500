/*
 * Runs the rate-the-game window. The feedback state (None, Later or Done) is kept in PlayerPrefs.
 * NeedShowFeedbackWindow uses it, together with the player level and a later-date stored in
 * gameDataManager, to decide whether ShowDialog opens the window. Star presses fill the stars,
 * lock the buttons, pick a follow-up text and button by rating, and report the rating to
 * analytics. The Yes, No and Later actions update the state and close the window, and Yes also
 * opens the store page.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class FeedbackController : WindowController
{
    public const int FEEDBACK_LVL = 6;
    public const int GOOD_RATE = 4;

    public enum FeedbackState
    {
        None                = 0,
        Later               = 1,
        Done                = 2,
    }
    protected bool needShowDialog = true;

    public const string FEEDBACK_URL = "https://play.google.com/store/apps/details?id=com.norbetia.industry";
    public const string PREFS_VAR_NAME = "FeedbackState_v4";

    // Кнопки со звездами
    public Image starImage_1;
    public Image starImage_2;
    public Image starImage_3;
    public Image starImage_4;
    public Image starImage_5;
    public Button starButton_1;
    public Button starButton_2;
    public Button starButton_3;
    public Button starButton_4;
    public Button starButton_5;
    public Sprite goldStarSprite;
    public Sprite grayStarSprite;
    public Button yesButton;
    public Button noButton;
    public Text questionText;

    private static FeedbackController instance;
    public static FeedbackController Instance
    {
        get
        {
            if (!instance)
            {
                instance = Resources.FindObjectsOfTypeAll<FeedbackController>()[0];
            }
            return instance;
        }
    }
    public FeedbackState State
    {
        get
        {
            FeedbackState _result = FeedbackState.None;
            // Reading the state when the key is absent also writes None, so later reads find the
            // key.
            if (PlayerPrefs.HasKey(PREFS_VAR_NAME))
            {
                _result = (FeedbackState)PlayerPrefs.GetInt(PREFS_VAR_NAME);
            }
            else
            {
                PlayerPrefs.SetInt(PREFS_VAR_NAME, (int)_result);
            }
            return _result;
        }
        set
        {
            PlayerPrefs.SetInt(PREFS_VAR_NAME, (int)value);
        }
    }
    /// <summary>
    /// Можно ли показать окно фидбека
    /// </summary>
    /// <returns></returns>
    public bool NeedShowFeedbackWindow()
    {
        // Once the state is Done, the flag latches false for the rest of this session, and it is
        // never set back here.
        if (needShowDialog && State == FeedbackState.Done)
            needShowDialog = false;
        // The window shows in two cases. With no answer yet, the player must be at least level 6,
        // so level 5 is not shown and level 6 is. After Later, the current time must have reached
        // feedbackLater. Any Done state never shows it.
        bool _result = needShowDialog &&  Singleton.Instance.gameDataManager != null && ( 
                       (State == FeedbackState.None && Singleton.Instance.gameDataManager.playerState.Lvl >= FEEDBACK_LVL) ||
                       (State == FeedbackState.Later && DateTime.Now >= Singleton.Instance.gameDataManager.feedbackLater));
        return _result;
    }
    public void ShowDialog()
    {
        if (NeedShowFeedbackWindow())
        {
            ShowWindow();
        }
    }
    protected override void ShowWindow(int _activeTabNum = 0)
    {
        // This stops an already visible window from being opened again.
        if (gameObject.activeSelf)
            return;
        base.ShowWindow(_activeTabNum);
    }
    public void YesAction()
    {
        State = FeedbackState.Done;
        CloseWindow();
        // открыть маркет для фидбека
        Application.OpenURL(FEEDBACK_URL);
    }
    public void NoAction()
    {
        State = FeedbackState.Done;
        CloseWindow();
    }
    public void LaterAction()
    {
        State = FeedbackState.Later;
        // The window may reappear one day from now, once NeedShowFeedbackWindow sees that the date
        // has passed.
        Singleton.Instance.gameDataManager.feedbackLater = DateTime.Now.AddDays(1);
        CloseWindow();
    }
    public void PressStar(int _rate)
    {
        // Stars are filled cumulatively: a rate of 3 turns stars 1 to 3 gold. Each star button is
        // then disabled, so only one rating is accepted.
        if (_rate >= 1) starImage_1.sprite = goldStarSprite;
        if (_rate >= 2) starImage_2.sprite = goldStarSprite;
        if (_rate >= 3) starImage_3.sprite = goldStarSprite;
        if (_rate >= 4) starImage_4.sprite = goldStarSprite; 
        if (_rate >= 5) starImage_5.sprite = goldStarSprite;
        starButton_1.interactable = false;
        starButton_2.interactable = false;
        starButton_3.interactable = false;
        starButton_4.interactable = false;
        starButton_5.interactable = false;
        // A rate of 4 or 5 shows the store request and the Yes button. A rate of 1 to 3 shows
        // thanks and the No button.
        if (_rate >= GOOD_RATE)
        {
            questionText.text = string.Format("Мы будем очень признательны, если вы поставите такую же оценку в {0}. \r\nЭто не займет много времени. Спасибо!", DonateManager.StoreName());
            yesButton.gameObject.SetActive(true);
        }
        else
        {
            questionText.text = "Спасибо за оценку. Нам важно было узнать ваше мнение.";
            noButton.gameObject.SetActive(true);
        }
        // отправить оценку в Аналитику
        AnalyticsController.Instance.FeedbackGameEvent(_rate);
    }
}
