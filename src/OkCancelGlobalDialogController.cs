/*
 * Shows a global confirm/cancel dialog that runs the caller's actions and closes itself. While it
 * is open, UI arrows are switched off and, when requested, all colliders too; CloseWindow switches
 * them back on. ShowDialog stores disableColliders before calling ShowWindow, because both
 * ShowWindow and the later CloseWindow read that flag.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class OkCancelGlobalDialogController : WindowController 
{
	#region Объявления переменных

	private static OkCancelGlobalDialogController instance; 

	public Button okButton, cancelButton;
	public Text dialogText;
	protected bool disableColliders = false;

	public const float CANCEL_BUTTON_XPOS = 150;
    #endregion

    public static OkCancelGlobalDialogController Instance() 
    {
        if (!instance) 
        {
            instance = Resources.FindObjectsOfTypeAll(typeof(OkCancelGlobalDialogController))[0] as OkCancelGlobalDialogController;

            if (!instance) 
            {
                Debug.LogError("OkCancelGlobalDialogController не найден");
            }
        }

        return instance;
    }

    #region MonoBehaviour methods
    public override void CloseWindow()
    {
        base.CloseWindow();

        // Uses the flag from the last ShowDialog, undoing only what ShowWindow disabled.
        if (disableColliders) UIManager.SetActiveAllColliders(true);

        UIArrowController.ActivateAll(true);
    }
    
    protected override void ShowWindow(int _activeTabNum = 0)
    {
        UIArrowController.ActivateAll(false);
        
        base.ShowWindow(_activeTabNum);

        if (disableColliders) UIManager.SetActiveAllColliders(false);
    }
    #endregion
    
    public void ShowDialog(UnityAction _okAction, UnityAction _cancelAction, string _txt, bool _disableColliders = true, bool _camIsMoveble = false)
    {
        camIsMoveble = _camIsMoveble;
        disableColliders = _disableColliders;

        ShowWindow();

        okButton.onClick.RemoveAllListeners();
        
        // CloseWindow is attached only alongside an OK action and runs after it.
        if (_okAction != null) 
        {
            okButton.onClick.AddListener(_okAction);
            okButton.onClick.AddListener(CloseWindow);
        }
        // Without an OK action the OK button is hidden and cancel is centered at x = 0; otherwise
        // cancel sits at x = 150.
        okButton.gameObject.SetActive(_okAction != null);

        cancelButton.onClick.RemoveAllListeners();

        if (_cancelAction != null) cancelButton.onClick.AddListener(_cancelAction);

        // Cancel closes the dialog in every case, after the caller's cancel action when one is
        // given.
        cancelButton.onClick.AddListener(CloseWindow);

        Vector3 cancelButtonPosition = cancelButton.gameObject.transform.localPosition;
        cancelButtonPosition.x = _okAction == null ? 0 : CANCEL_BUTTON_XPOS;
        cancelButton.gameObject.transform.localPosition = cancelButtonPosition;

        dialogText.text = _txt;
    }
}
