/*
 * Shows a machine's status window: its state label, product and trash box fill, wear level, sell
 * price and the actions that fit its current status. ShowState is the entry point; it binds a
 * MachineController through InitFromMachineController and then opens the window, and CloseWindow
 * undoes this binding. While the window is open, Update calls UpdateControls every frame to
 * refresh the progress bars, text and button visibility from the shared MachineState. The action
 * methods (move, sell, store, repair, fast repair, overhaul, clear box) pass the work to the
 * machine manager, the machine state or dialogs, and most of them close the window afterwards.
 */
using UnityEngine;
using UnityEngine.UI;


public class WindowMachineStateController : WindowController
{
    /// <summary>
    /// Cached result of Instance(); found once by search and reused after that.
    /// </summary>
    private static WindowMachineStateController instance = null;

    /// <summary>
    /// Colour band for a progress value; CalcProgressLvl only ever returns Green, LightRed or Red,
    /// and None is just its starting value.
    /// </summary>
    public enum ProgressLvl
    {
        None,
        Green,
        LightRed,
        Red
    }

    public Text windowTitleText;

    public Text typeOfMachineText;

    public Text stateText;

    public Text depricationText;

    public Text salesPriceText;

    public Image iconImage;

    public Button moveMachineButton;

    public Button sellMachineButton;

    public Button toStoreMachineButton;

    public Text boxProductText;

    public Text boxTrashText;

    public Button repairMachineButton;

    public Button recoveryButton;

    public Button fastRepaiMachineButton;

    public Button overhaulMachineButton;

    public Image depricationProgressBackground;

    public Image depricationProgressFull;

    public Image boxProductProgressBackground;

    public Image boxProductProgressFull;

    public Image boxTrashProgressBackground;

    public Image boxTrashProgressFull;

    public Outline depricationPercentTextOutline;

    public Outline boxProductPercentTextOutline;

    public Outline boxTrashPercentTextOutline;

    public Sprite progressGreenBackgroundSprite;

    public Sprite progressGreenFullSprite;

    public Sprite progressLightRedBackgroundSprite;

    public Sprite progressLightRedFullSprite;

    public Sprite progressRedBackgroundSprite;

    public Sprite progressRedFullSprite;

    public Color greenColor;

    public Color blueColor;

    public Color lightRedColor;

    public Color redColor;

    public Color greenOutlineColor;

    public Color ligthRedOutlineColor;

    public Color redOutlineColor;

    /// <summary>
    /// Percent thresholds used by CalcProgressLvl; a value must be strictly above each one to move
    /// into the next band.
    /// </summary>
    public const float LIGHTRED_COLOR_PROGRESS_VALUE = 50f;

    public const float RED_COLOR_PROGRESS_VALUE = 80f;

    /// <summary>
    /// Shown in place of a percentage once a box is full, matching ClearMachineBox, which acts only
    /// on full boxes.
    /// </summary>
    public const string PRESS_TO_CLEAR_TXT = "Нажмите, чтобы очистить";

    public const string PERCENT_FORMAT_STR = "0.00";

    protected MachineController machineController;

    protected MachineState machineState;

    protected MachineDescription machineDescription;

    /// <summary>
    /// Set by InitFromMachineController; UpdateControls does nothing until it is true, so Update is
    /// harmless before a machine is bound.
    /// </summary>
    protected bool controllerIsInited = false;

    /// <summary>
    /// Static, so it is shared by every instance; ShowState refuses to rebind while it is true, and
    /// CloseWindow clears it.
    /// </summary>
    protected static bool isActive = false;

    protected WindowMachineStateController.ProgressLvl depricationProgressLvl;

    protected WindowMachineStateController.ProgressLvl boxProductProgressLvl;

    protected WindowMachineStateController.ProgressLvl boxTrashProgressLvl;

    /// <summary>
    /// actionState value seen at the last button-visibility refresh; -1 forces a refresh and is set
    /// again by ShowState on each open.
    /// </summary>
    protected int lastMachineState = -1;

    /// <summary>
    /// Last price written to salesPriceText; -1 makes the first UpdateControls call write the text.
    /// </summary>
    protected float machineSalesPrice = -1f;

    protected WindowTileIniterMachineList windowTileIniterMachineList;

    protected UIProgressbarDynamic progressbarDynamicTrashBox;

    protected UIProgressbarDynamic progressbarDynamicProducthBox;

    protected UIProgressbarDynamic progressbarDynamicDeprication;

    /// <summary>
    /// The three lazy properties below fetch the UIProgressbarDynamic from the matching background
    /// Image's GameObject on first use and cache it in the backing field.
    /// </summary>
    protected UIProgressbarDynamic ProgressbarDynamicTrashBox
    {
        get
        {
            if (progressbarDynamicTrashBox == null)
            {
                progressbarDynamicTrashBox = boxTrashProgressBackground.GetComponent<UIProgressbarDynamic>();
            }
            return progressbarDynamicTrashBox;
        }
    }

    protected UIProgressbarDynamic ProgressbarDynamicProductBox
    {
        get
        {
            if (progressbarDynamicProducthBox == null)
            {
                progressbarDynamicProducthBox = boxProductProgressBackground.GetComponent<UIProgressbarDynamic>();
            }
            return progressbarDynamicProducthBox;
        }
    }

    protected UIProgressbarDynamic ProgressbarDynamicDeprication
    {
        get
        {
            if (progressbarDynamicDeprication == null)
            {
                progressbarDynamicDeprication = depricationProgressBackground.GetComponent<UIProgressbarDynamic>();
            }
            return progressbarDynamicDeprication;
        }
    }

    /// <summary>
    /// Returns the cached window, or searches all loaded objects of this type, including inactive
    /// ones, and caches the first match; an error is logged if none is usable.
    /// </summary>
    public static WindowMachineStateController Instance()
    {
        if (!instance)
        {
            instance = (Resources.FindObjectsOfTypeAll(typeof(WindowMachineStateController))[0] as WindowMachineStateController);
            if (!instance)
            {
                Debug.LogError("MachineStateWindowController не найден");
            }
        }
        return instance;
    }

    /// <summary>
    /// Stops the machine sound started in ShowWindow, clears the static open flag so ShowState can
    /// run again, and drops the machine and list references.
    /// </summary>
    public override void CloseWindow()
    {
        base.CloseWindow();
        SoundManager.Instance().StopMachineWorkSound();
        isActive = false;
        machineController = null;
        windowTileIniterMachineList = null;
    }

    /// <summary>
    /// Needs machineState and machineDescription already set, so InitFromMachineController must
    /// come before it, as ShowState does. Bars are reset before the first Update writes new fill
    /// values.
    /// </summary>
    protected override void ShowWindow(int _activeTabNum = 0)
    {
        base.ShowWindow(_activeTabNum);
        ResetProgressbars();
        if (machineState.CurStatus == MachineState.Status.Work)
        {
            SoundManager.Instance().PlayMachineStateSound(machineDescription.kindOfMachine);
        }
        else if (machineState.IsRepaired)
        {
            SoundManager.Instance().PlayMachineStateSound(machineDescription.kindOfMachine, true);
        }
        isActive = true;
    }

    /// <summary>
    /// Binds the window to one machine and fills the parts that do not change while it is shown:
    /// icon, type text, and whether it can be sold or stored. Per-frame values are filled by the
    /// UpdateControls call.
    /// </summary>
    public void InitFromMachineController(MachineController _machineController)
    {
        machineController = _machineController;
        machineState = _machineController.MachineState;
        machineDescription = machineState.GetMachineDescription();
        controllerIsInited = true;
        iconImage.sprite = (Resources.Load(machineDescription.FullIconFileName()) as Sprite);
        typeOfMachineText.text = machineDescription.tileTxt;
        UpdateControls();
        UIManager.SetButtonInteractable(sellMachineButton, machineController.MachineState.CanBeSold());
        UIManager.SetButtonInteractable(toStoreMachineButton, machineController.MachineState.CanBeSold());
    }

    /// <summary>
    /// Static, so it can build the label for any machine state, not only the bound one; with
    /// _withColor the label is wrapped by UIManager.BuildTextColor and the working time goes on a
    /// second line.
    /// </summary>
    public static string GetMachineStateTxt(MachineState _machineState, bool _withColor = false)
    {
        string result = string.Empty;
        switch (_machineState.CurStatus)
        {
            case MachineState.Status.Work:
                // If no active order matches OrderId, the time part stays empty: "Работает: "
                // without colour, or just the label and a newline with colour.
                OrderActiveState orderActiveState = OrderActiveState.Find(_machineState.OrderId);
                string timeLeftStr = string.Empty;
                if (orderActiveState != null)
                {
                    timeLeftStr = orderActiveState.TimeLeftStrWithNoDays();
                }
                if (_withColor)
                {
                    result = UIManager.BuildTextColor("Работает", "0DEE0DFF", _withColor) + "\n" + timeLeftStr;
                }
                else
                {
                    result = string.Format("Работает: {0}", timeLeftStr);
                }
                break;

            case MachineState.Status.Broke:
                result = UIManager.BuildTextColor("Сломан", "FFB42FFF", _withColor);
                break;

            case MachineState.Status.FullDegradation:
                result = UIManager.BuildTextColor("Изношен", "FF5C5CFF", _withColor);
                break;

            // Any other status counts as idle; the text changes only if a worker is assigned and
            // their SalaryDebt is above zero.
            default:
                ManState emplState = _machineState.GetEmplState(ManState.ManType.Worker);
                if (emplState != null && emplState.SalaryDebt > 0f)
                {
                    result = "Рабочий ждёт ЗП";
                }
                else
                {
                    result = "Простаивает";
                }
                break;
        }
        return result;
    }

    /// <summary>
    /// Maps the bound machine's status to one of the inspector colours, with blue for every status
    /// outside the three named ones, like the idle branch of GetMachineStateTxt.
    /// </summary>
    protected Color GetStateTextColor()
    {
        Color result = Color.white;
        switch (machineState.CurStatus)
        {
            case MachineState.Status.Work:
                result = greenColor;
                break;

            case MachineState.Status.Broke:
                result = lightRedColor;
                break;

            case MachineState.Status.FullDegradation:
                result = redColor;
                break;

            default:
                result = blueColor;
                break;
        }
        return result;
    }

    /// <summary>
    /// Worked values: 50 gives Green because the check is strictly greater, 65 and 80 give
    /// LightRed, 80.5 gives Red.
    /// </summary>
    protected ProgressLvl CalcProgressLvl(float _value)
    {
        ProgressLvl result = ProgressLvl.None;
        if (_value > LIGHTRED_COLOR_PROGRESS_VALUE)
        {
            if (_value > RED_COLOR_PROGRESS_VALUE)
            {
                result = ProgressLvl.Red;
            }
            else
            {
                result = ProgressLvl.LightRed;
            }
        }
        else
        {
            result = ProgressLvl.Green;
        }
        return result;
    }

    /// <summary>
    /// This method and the two after it map a level to inspector assets; None and Green both fall
    /// through to the green asset.
    /// </summary>
    public Sprite GetProgressBackgroundSpriteByLvl(ProgressLvl _lvl)
    {
        Sprite result = null;
        switch (_lvl)
        {
            case ProgressLvl.Red:
                result = progressRedBackgroundSprite;
                break;

            case ProgressLvl.LightRed:
                result = progressLightRedBackgroundSprite;
                break;

            default:
                result = progressGreenBackgroundSprite;
                break;
        }
        return result;
    }

    public Sprite GetProgressFullSpriteByLvl(ProgressLvl _lvl)
    {
        Sprite result = null;
        switch (_lvl)
        {
            case ProgressLvl.Red:
                result = progressRedFullSprite;
                break;

            case ProgressLvl.LightRed:
                result = progressLightRedFullSprite;
                break;

            default:
                result = progressGreenFullSprite;
                break;
        }
        return result;
    }

    public Color GetOutLineColorByProgressLvl(ProgressLvl _lvl)
    {
        Color result = Color.white;
        switch (_lvl)
        {
            case ProgressLvl.Red:
                result = redOutlineColor;
                break;

            case ProgressLvl.LightRed:
                result = ligthRedOutlineColor;
                break;

            default:
                result = greenOutlineColor;
                break;
        }
        return result;
    }

    /// <summary>
    /// The fraction is dropped by the int cast, so 42.9 becomes "42%"; 100 or more shows the clear
    /// prompt.
    /// </summary>
    protected string BuildBoxPercentString(float _percentValue)
    {
        string result = PRESS_TO_CLEAR_TXT;
        if (_percentValue < 100f)
        {
            result = string.Format("{0}%", Singleton.Int2Str((int)_percentValue));
        }
        return result;
    }

    protected void ResetProgressbars()
    {
        ProgressbarDynamicTrashBox.ResetProgress();
        ProgressbarDynamicProductBox.ResetProgress();
        ProgressbarDynamicDeprication.ResetProgress();
    }

    /// <summary>
    /// Runs every frame through Update. The fill amounts and state text are refreshed each call,
    /// while button visibility and the text colour change only when actionState changes.
    /// </summary>
    public void UpdateControls()
    {
        if (controllerIsInited)
        {
            stateText.text = GetMachineStateTxt(machineState);
            // The trash and product values come from the state's percent methods with true passed
            // in, and wear comes from DegradationPartOfOne.
            ProgressbarDynamicTrashBox.FillAmount = machineState.BoxTrashValuePercent(true);
            ProgressbarDynamicProductBox.FillAmount = machineState.BoxProductValuePercent(true);
            ProgressbarDynamicDeprication.FillAmount = machineState.DegradationPartOfOne();
            if (lastMachineState != machineState.actionState)
            {
                stateText.color = GetStateTextColor();
                // Sell and store show only for a machine that is neither broken nor fully worn;
                // repair and fast repair only for a broken one that is not fully worn; recovery
                // and overhaul only for a fully worn one.
                sellMachineButton.gameObject.SetActive(!machineState.IsBroken && machineState.CurStatus != MachineState.Status.FullDegradation);
                toStoreMachineButton.gameObject.SetActive(!machineState.IsBroken && machineState.CurStatus != MachineState.Status.FullDegradation);
                repairMachineButton.gameObject.SetActive(machineState.IsBroken && machineState.CurStatus != MachineState.Status.FullDegradation);
                fastRepaiMachineButton.gameObject.SetActive(machineState.IsBroken && machineState.CurStatus != MachineState.Status.FullDegradation);
                recoveryButton.gameObject.SetActive(machineState.CurStatus == MachineState.Status.FullDegradation);
                overhaulMachineButton.gameObject.SetActive(machineState.CurStatus == MachineState.Status.FullDegradation);
                lastMachineState = machineState.actionState;
            }
            // These hint calls run on every frame that the buttons are visible, not once when they
            // appear.
            if (repairMachineButton.gameObject.activeSelf)
            {
                InfoCloudDialog.ShowRepaiMachineButtonInfo();
            }
            if (recoveryButton.gameObject.activeSelf)
            {
                InfoCloudDialog.ShowRecoveryMachineButtonInfo();
            }
            // While a repair is already under way the repair button stays visible but cannot be
            // pressed.
            if (machineState.IsBroken)
            {
                UIManager.SetButtonInteractable(repairMachineButton, !machineState.IsRepaired);
            }
            // The text is rewritten only when the computed price changes, which avoids rebuilding
            // the string each frame.
            if (machineSalesPrice != machineState.CalcSellPrice())
            {
                machineSalesPrice = machineState.CalcSellPrice();
                salesPriceText.text = Singleton.Float2StrInt(machineSalesPrice) + " ₽";
            }
        }
    }

    /// <summary>
    /// Ignored while the window is already open or when the controller is missing or destroyed. The
    /// list window reference is optional and is used only by the move, sell and store actions.
    /// </summary>
    public void ShowState(MachineController _machineController, WindowTileIniterMachineList _windowTileIniter = null)
    {
        if (isActive)
        {
            return;
        }
        if (!_machineController)
        {
            return;
        }
        // Reset so the first UpdateControls after opening recomputes button visibility for this
        // machine, whatever the last one showed.
        lastMachineState = -1;
        windowTileIniterMachineList = _windowTileIniter;
        InitFromMachineController(_machineController);
        ShowWindow();
    }

    /// <summary>
    /// The controller is saved first because CloseWindow sets machineController to null before the
    /// manager needs it.
    /// </summary>
    public void MoveMachine()
    {
        MachineController machineControllerBak = machineController;
        try
        {
            if (windowTileIniterMachineList && windowTileIniterMachineList.ParentWindowController)
            {
                // The parent's back2CurrentWorkshop flag is cleared only for this close and then
                // restored, so the move does not change the setting for later closes.
                bool back2CurrentWorkshop = windowTileIniterMachineList.ParentWindowController.back2CurrentWorkshop;
                windowTileIniterMachineList.ParentWindowController.back2CurrentWorkshop = false;
                windowTileIniterMachineList.ParentWindowController.CloseWindow();
                windowTileIniterMachineList.ParentWindowController.back2CurrentWorkshop = back2CurrentWorkshop;
            }
        }
        catch
        {
            Debug.Log("Ошибка закрытия окна списка станков при перемещении станка MoveMachine");
        }
        CloseWindow();
        Singleton.Instance.machineManager.MoveMachine(machineControllerBak);
    }

    /// <summary>
    /// Asks for confirmation, showing the price computed when the dialog opens; the delegate holds
    /// the actual sale.
    /// </summary>
    public void SellMachine()
    {
        InfoActionDialogController.Instance().ShowDialog(
            string.Format("Вы действительно хотите продать станок за {0} руб?", machineController.MachineState.CalcSellPrice()),
            "Да",
            "Нет",
            delegate
            {
                try
                {
                    // The tile is hidden only when the window was opened from the machine list;
                    // sale and close still run if hiding throws.
                    if (windowTileIniterMachineList)
                    {
                        Singleton.Instance.uiManager.HideUITileByState(machineController.MachineState, WindowTab.MACHINE_LIST_TABID);
                    }
                }
                catch
                {
                    Debug.LogError("Ошибка скрытия плитки окна списка станков SellMachine");
                }
                // The sale comes before CloseWindow, which nulls machineController.
                Singleton.Instance.machineManager.SellMachineFromWorkshop(machineController);
                CloseWindow();
            });
    }
    public void ToStoreMachine()
    {
        InfoActionDialogController.Instance().ShowDialog(
            "Переместить станок из цеха на склад оборудования?",
            "Да",
            "Нет",
            delegate
            {
                // The manager's bool result decides the path: on success the list is rebuilt and
                // the window closes; on failure the window stays open and a no-space dialog is
                // shown.
                if (Singleton.Instance.machineManager.ToStoreMachine(machineController))
                {

                    try
                    {
                        if (windowTileIniterMachineList)
                        {
                            windowTileIniterMachineList.Init();
                        }
                    }
                    catch
                    {
                        Debug.LogError("Ошибка обновления плитки окна списка станков ToStoreMachine");
                    }
                    CloseWindow();
                }
                else
                {
                    InfoActionDialogController.Instance().ShowDialog(
                        "Недостаточно места на складе оборудования",
                        "На склад",
                        string.Empty,
                        delegate
                        {
                            // The dialog's button closes every window and opens the default Store
                            // window with 1 as the tab argument.
                            UIManager.CloseAllWindows();
                            Singleton.Instance.uiManager.ShowDefaultWindow((int)WindowDefaultController.DefaultWindowType.Store, 1);
                        });
                }
            });
    }

    /// <summary>
    /// Passes the repair to the state; UpdateControls then sees IsRepaired and disables the repair
    /// button.
    /// </summary>
    public void RepairMachine()
    {
        machineState.RepairMachine();
    }

    protected override void Update()
    {
        base.Update();
        UpdateControls();
    }

    /// <summary>
    /// _boxType comes in as an int, so it can be wired from a UI event, and is cast to
    /// MachineController.BoxType; a box that is not full is left alone.
    /// </summary>
    public void ClearMachineBox(int _boxType)
    {
        if (machineController.MachineState.BoxIsFull((MachineController.BoxType)_boxType))
        {
            machineController.ClearBox((MachineController.BoxType)_boxType);
        }
    }

    /// <summary>
    /// Fast repair and overhaul pass the bound state to PayableServiceItemDescription and do not
    /// close the window.
    /// </summary>
    public void FastRepairMachine()
    {
        PayableServiceItemDescription.FastRepairMachineMEMessage(machineState);
    }

    public void OverhaulMachine()
    {
        PayableServiceItemDescription.OverhaulMachineMEMessage(machineState);
    }
}
