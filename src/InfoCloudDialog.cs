/*
 * Shows a single cloud panel with a title, text and OK button at a given anchored position, and
 * drives two two-step hint sequences for machine buttons. In each sequence the first hint's OK
 * runs the second step, which closes the cloud and shows the next hint. The second hint's OK sets
 * a flag on the game data manager, and both steps check that flag, so the sequence stops
 * appearing. An instance bool also keeps the first step from repeating while this object lives.
 */
using UnityEngine;
using UnityEngine.UI;

public class InfoCloudDialog : MonoBehaviour 
{
	public const int FONT_SIZE_18 = 18;
	
	public GameObject cloudObject;
	public Text titleText;
	public Text infoText;
	public Button okButton;

	public CanvasScaler canvasScaller;

	public Vector2 botButtonsPos;
	public Vector2 machineStateRepairButton;
	public Vector2 machineStateFastRepairButton;

	protected bool repairMachineButtonInfoShown;
	protected bool fullDegradationMachineInfoShown;

	private static InfoCloudDialog instance;

    public static InfoCloudDialog Instance
    {
        get
        {
            // FindObjectsOfTypeAll finds the dialog even while it is inactive, which matters
            // because its active state is its visibility.
            if (!instance)
            {
                instance = Resources.FindObjectsOfTypeAll<InfoCloudDialog>()[0];
            }
            return instance;
        }
    }

	public void SetCloudObjectPos(Vector2 _pos)
	{
		var rt = cloudObject.GetComponent<RectTransform>();
		rt.anchoredPosition = _pos;
	}

	/// <summary>
	/// Ignored while the dialog is already active, so an open hint is never replaced. Listeners are
	/// cleared so handlers from an earlier showing don't fire. The close action is added before
	/// CloseDialog, so it runs first; with _closeDialog false, OK leaves the dialog open and the
	/// close action must deal with it.
	/// </summary>
	public void ShowDialog(string _titleText, string _text, Vector2 _pos, int _textSize, UnityEngine.Events.UnityAction _closeAction, float _matchWidthOrHeight = 1, bool _closeDialog = true)
	{
		if (!gameObject.activeSelf)
		{
			titleText.text = _titleText;
			infoText.text = _text;
			infoText.fontSize = _textSize;
			SetCloudObjectPos(_pos);
			canvasScaller.matchWidthOrHeight = _matchWidthOrHeight;
		
			okButton.onClick.RemoveAllListeners();
			okButton.onClick.AddListener(_closeAction);
			if (_closeDialog)	{okButton.onClick.AddListener(CloseDialog);}

			gameObject.SetActive(true);
		}
	}

	public void CloseDialog()
	{
		gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Passes false for _closeDialog, so OK leads straight into ShowFastRepairMachineButtonInfo,
	/// which closes the cloud itself.
	/// </summary>
	public static void ShowRepaiMachineButtonInfo ()
	{
		if (!Instance.repairMachineButtonInfoShown && Singleton.Instance.gameDataManager != null && !Instance.gameObject.activeSelf)
		{
			if (!Singleton.Instance.gameDataManager.repairButtonInfoShown)
			{
				Instance.repairMachineButtonInfoShown = true;
				Instance.ShowDialog("Починить станок", "Требуется свободный ремонтник, время ремонта зависит от уровня ремонтника.", Instance.machineStateRepairButton, FONT_SIZE_18, ShowFastRepairMachineButtonInfo, 1, false);
			}
		}
	}

	public static void ShowFastRepairMachineButtonInfo ()
	{
		{
			// Runs from the OK of the still-open first hint, so closing first is what lets the
			// activeSelf checks here and in ShowDialog pass.
			Instance.CloseDialog();
			if (Singleton.Instance.gameDataManager != null && !Instance.gameObject.activeSelf)
			{
				if (!Singleton.Instance.gameDataManager.repairButtonInfoShown)
				{
					// The persistent flag is set only when this second hint's OK is pressed.
					Instance.ShowDialog("Починить мгновенно", "Вы можете починить станок даже без наличия ремонтника.", Instance.machineStateFastRepairButton, FONT_SIZE_18, delegate() {Singleton.Instance.gameDataManager.repairButtonInfoShown = true;}, 1, true);
				}
			}
        }
	}

	public static void ShowRecoveryMachineButtonInfo ()
	{
		if (!Instance.fullDegradationMachineInfoShown && Singleton.Instance.gameDataManager != null && !Instance.gameObject.activeSelf)
		{
			if (!Singleton.Instance.gameDataManager.fullDegradationMachineInfoShown)
			{
				Instance.fullDegradationMachineInfoShown = true;
				// Reuses the repair sequence's two positions for the first and second hints.
				Instance.ShowDialog("Утилизировать станок", "Продажа станка со 100% износом по остаточной стоимости.", Instance.machineStateRepairButton, FONT_SIZE_18, ShowOverhaulMachineButtonInfo, 1, false);
			}
		}
	}
	
	public static void ShowOverhaulMachineButtonInfo ()
	{
		{
			Instance.CloseDialog();
			if (Singleton.Instance.gameDataManager != null && !Instance.gameObject.activeSelf)
			{
				if (!Singleton.Instance.gameDataManager.fullDegradationMachineInfoShown)
				{
					Instance.ShowDialog("Капремонт станка", "После капитального ремонта вы получите совершенно новый станок.", Instance.machineStateFastRepairButton, FONT_SIZE_18, delegate() {Singleton.Instance.gameDataManager.fullDegradationMachineInfoShown = true;}, 1, true);
				}
			}
        }
	}
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
