/*
 * Drives a bottom panel of four automation buttons. Once the player reaches START_LVL, DoUpdate
 * runs every frame. It counts machines with a full product or trash box, broken machines,
 * employees owed salary and the premium engineer research state, then sets counter texts, badge
 * visibility and button interactability from those results. If any button is usable the panel
 * slides up to its anchor; otherwise it slides down to hidenPos, which Start sets to minus the
 * panel height. While the global OK/Cancel dialog is open it snaps hidden instead. The four click
 * handlers only forward to PayableServiceItemDescription, and the first full showing raises an
 * info cloud until its callback records it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class BotButtonsController : MonoBehaviour
{
    /// <summary>
    /// Update skips DoUpdate entirely below this player level, so the panel stays where Start left
    /// it, hidden.
    /// </summary>
    public const int START_LVL = 5;
    
    public UnityEngine.UI.Button clearAllBoxesButton;
    public UnityEngine.UI.Button repaireAllMachinesButton;
    public UnityEngine.UI.Button payAllSalaryButton;
    public UnityEngine.UI.Button mainEngineerPremiumButton;
    public UnityEngine.UI.Text boxCounterText;
    public UnityEngine.UI.Text machinesCounterText;
    public UnityEngine.UI.Image boxCounterBackground;
    public UnityEngine.UI.Image machineCounterBackground;
    
    protected bool panelIsActive = false;
    /// <summary>
    /// True only once the panel has reached its shown position (y == 0), false once fully hidden or
    /// snapped hidden; it gates the first-time info dialog.
    /// </summary>
    protected bool currentActiveStatus = false;
    
    protected bool isHiden = false;
        
    /// <summary>
    /// Slide speed in anchored-position units per second, because it is scaled by Time.deltaTime;
    /// with 1 and a 120-unit-high panel a full slide takes 120 seconds.
    /// </summary>
    public float hideSpeed = 1f;
    public float updateDeley = 0.3f;
    protected float updateDeleyCounter = 0.3f;
    /// <summary>
    /// Hidden anchored position; x stays 0 and Start sets y to minus the panel height.
    /// </summary>
    protected Vector2 hidenPos = Vector2.zero;
    
    private static BotButtonsController instance;
    protected RectTransform rectTransform;
    
    public static BotButtonsController Instance
    {
        get
        {
            if(!instance)
            {
                // FindObjectsOfTypeAll also returns inactive objects, so the panel is found even
                // while disabled; the first match is cached.
                instance = Resources.FindObjectsOfTypeAll<BotButtonsController>()[0];
            }
            return instance;
        }
    }  
    
    public static ResearchState MainEngineerResearchState
    {
        get
        {
            // Null when the research list has no PremiumMainEngineer entry.
            return Singleton.Instance.gameDataManager.researchList.Find(x => x.ResearchType == ResearchDescription.ResearchType.PremiumMainEngineer);
        }
    }
    
    public RectTransform ThisRectTransform
    {
        get
        {
            if(!rectTransform)
            {
                rectTransform = gameObject.GetComponent<RectTransform>();
            }
            return rectTransform;
        }
    }

    public static int CountFullBoxes()
    {
        // A machine with both boxes full is counted once, because FindAll tests each machine a
        // single time.
        int ret =
                Singleton
                    .Instance
                    .machineManager
                    .GetMachineList()
                    .FindAll(x => 
                                x.BoxIsFull(MachineController.BoxType.Product) || 
                                x.BoxIsFull(MachineController.BoxType.Trash)
                            ).Count;
        return ret;
    }
    
    public static int CountBrokenMachines()
    {
        int ret =
                Singleton
                    .Instance
                    .machineManager
                    .GetMachineList()
                    .FindAll(x => x.IsBroken
                            ).Count;
        return ret;
    }
    
    
    public static bool PayAllSalaryButtonIsActive()
    {
        // True as soon as one employee has a positive salary debt.
        bool ret = Singleton.Instance.hrManager.GetEmpsList().Exists(x => x.SalaryDebt > 0);
        return ret;
    }
    
    public static bool MainEngineerPremiumIsActive()
    {
        // Defaults to usable when the research entry is missing; otherwise usable in any status
        // except Started, so the premium button is blocked only while that research runs.
        bool ret = true;
        if(MainEngineerResearchState != null)
        {
            ret = !(MainEngineerResearchState.CurrentStatus == ResearchState.Status.Started);
        }
        return ret;
    }
    
    
    
    public void HideFast()
    {
        
        if(ThisRectTransform)
        {
            // Jumps without animation and marks the panel inactive; the next DoUpdate slides on
            // from here.
            ThisRectTransform.anchoredPosition = hidenPos;
            currentActiveStatus = false;
        }
    }
    
    public void ShowFast()
    {
        if(ThisRectTransform)
        {
            ThisRectTransform.anchoredPosition = Vector2.zero;
            currentActiveStatus = true;
        }
    }
    
    public void ClearAllBoxes()
    {
        PayableServiceItemDescription.ClearAllBoxesMEMessage();
    }
    
    public void RepairAllMachines()
    {
        PayableServiceItemDescription.RepairAllMachinesMEMessage();
    }
    
    public void PayAllSalary()
    {
        PayableServiceItemDescription.PayAllSalaryMEMessage();
    }
    
    public void MainEngineerPremium()
    {
        PayableServiceItemDescription.MainEngineerPremiumMEMessage();
    }
    
    // Use this for initialization
    void Start()
    {
        if(ThisRectTransform)
        {
            Vector2 panelSize = ThisRectTransform.sizeDelta;
            // Places the panel one full height below its anchor, e.g. height 120 gives hidenPos
            // (0, -120).
            hidenPos.y = -panelSize.y;
        }
        HideFast();
    }
    
    public void DoUpdate(bool _showInfoDialog = true)
    {
        updateDeleyCounter = 0;
        int countBoxes = CountFullBoxes();
        int countBrokenMachines = CountBrokenMachines();
        bool clearAllBoxesButtonActive = countBoxes > 0;
        bool repaireAllMachinesButtonActive = countBrokenMachines > 0;
        // Texts and badge states are written only when they differ, so the per-frame call does not
        // reassign unchanged values.
        if(Singleton.Int2Str(countBoxes) != boxCounterText.text)
        {
            boxCounterText.text = Singleton.Int2Str(countBoxes);
        }
        if(Singleton.Int2Str(countBrokenMachines) != machinesCounterText.text)
        {
            machinesCounterText.text = Singleton.Int2Str(countBrokenMachines);
        }
        if(boxCounterBackground.gameObject.activeSelf != clearAllBoxesButtonActive)
        {
            boxCounterBackground.gameObject.SetActive(clearAllBoxesButtonActive);
        }
        if(machineCounterBackground.gameObject.activeSelf != repaireAllMachinesButtonActive)
        {
            machineCounterBackground.gameObject.SetActive(repaireAllMachinesButtonActive);
        }
        clearAllBoxesButton.interactable = clearAllBoxesButtonActive;
        repaireAllMachinesButton.interactable = repaireAllMachinesButtonActive;
        payAllSalaryButton.interactable = PayAllSalaryButtonIsActive();
        mainEngineerPremiumButton.interactable = MainEngineerPremiumIsActive();
        // Read back from the buttons just set, so it reflects all four conditions.
        bool anyButtonIsActive = clearAllBoxesButton.interactable || repaireAllMachinesButton.interactable || payAllSalaryButton.interactable || mainEngineerPremiumButton.interactable;
        
        // While the OK/Cancel dialog is shown the panel is forced hidden rather than animated.
        if(!OkCancelGlobalDialogController.Instance().gameObject.activeSelf)
        {
            if(anyButtonIsActive)
            {
                if(ThisRectTransform.anchoredPosition.y < 0)
                {
                    Vector2 newPos = ThisRectTransform.anchoredPosition;
                    // Moves up by hideSpeed * deltaTime per frame; the else branch clamps any
                    // overshoot back to 0 and only then marks the panel active.
                    newPos.y += hideSpeed * Time.deltaTime;
                    ThisRectTransform.anchoredPosition = newPos;
                }
                else
                {
                    if(ThisRectTransform.anchoredPosition.y > 0)
                    {
                        ThisRectTransform.anchoredPosition = Vector2.zero;
                    }
                    currentActiveStatus = true;
                }
            }
            else
            {
                // Moves down until y reaches hidenPos.y, then clamps and marks the panel inactive,
                // so currentActiveStatus changes only at the two end positions.
                if(ThisRectTransform.anchoredPosition.y > hidenPos.y)
                {
                    Vector2 newPos = ThisRectTransform.anchoredPosition;
                    newPos.y -= hideSpeed * Time.deltaTime;
                    ThisRectTransform.anchoredPosition = newPos;
                }
                else
                {
                    if(ThisRectTransform.anchoredPosition.y < hidenPos.y)
                    {
                        ThisRectTransform.anchoredPosition = hidenPos;
                    }
                    currentActiveStatus = false;
                }
            }
        }
        else
        {
            if(ThisRectTransform.anchoredPosition != hidenPos)
            {
                HideFast();
            }
        }
        // The hint appears only with the panel fully shown and the saved flag unset; the flag is
        // set solely by the InfoDialogShown callback passed below.
        if(_showInfoDialog && currentActiveStatus && Singleton.Instance.gameDataManager != null && !Singleton.Instance.gameDataManager.botButtonsInfoShown)
        {
            InfoCloudDialog.Instance.ShowDialog(
                                                "Панель автоматизации",
                                                "Данные кнопки помогают автоматизировать управление заводом. Вы по прежнему можете выполнять очистку ящиков, ремонт и выплату зарплаты в ручном режиме или воспользоваться панелью автоматизации производства.",
                                                InfoCloudDialog.Instance.botButtonsPos,
                                                14,
                                                InfoDialogShown,
                                                0f,
                                                true
                                                );
        }
    }
    
    public void InfoDialogShown()
    {
        // Stored in game data so the hint is not offered again.
        Singleton.Instance.gameDataManager.botButtonsInfoShown = true;
    }
    
    // Update is called once per frame
    void Update()
    {
        if(Singleton.Instance.gameDataManager != null && Singleton.Instance.gameDataManager.playerState.Lvl >= START_LVL) 
        {
            DoUpdate();
        }
    }
}
