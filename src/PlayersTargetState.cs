/*
 * Models the player's goals and tutorial steps as serializable scene objects, where each concrete
 * subclass supplies its texts, activation and completion checks, reward and required level. Static
 * helpers keep one shared list in the game data manager and create each TargetType's instance
 * through Construct the first time it is looked up. ProcessTarget moves an entry through None,
 * NotActive, Active and Done. LoadPlayersTargets walks every enum value, while ProcessAll and
 * ProcessAllActive recheck entries already in the list. Completing a target pays its reward, shows
 * a message, may start the lowest-level pending targets when none is active, and refreshes the
 * on-screen counter of active targets.
 */
using System.Collections.Generic;

[System.Serializable]
public abstract class PlayersTargetState : SceneObjectState, IUIWindowTile
{
    /// <summary>
    /// Every value has an explicit number, so a name keeps its value wherever it is declared.
    /// Enum.GetValues returns the values in numeric order, which makes LoadPlayersTargets handle
    /// GetLvl_3 (46) before GetLvl_2 (47). Each value needs a matching case in Construct, or that
    /// method logs an error and returns null.
    /// </summary>
    public enum TargetType
    {
        [EnumDisplayTxt("Приветствие")]                                                  EduHello = 0,
        [EnumDisplayTxt("Покупка первого станка")]                                      EduFirstMachine = 1,
        [EnumDisplayTxt("Найм первых рабочих")]                                         EduFirstEmpl = 2,
        [EnumDisplayTxt("Информация об инженерах")]                                     EduEngineerInfo = 3,
        [EnumDisplayTxt("Покупка материалов")]                                          EduBuyMaterial = 4,
        [EnumDisplayTxt("Принять первый заказ")]                                        EduTakeOrder = 5,
        [EnumDisplayTxt("Посмотреть премиум исследования")]                             EduPremiumResearch = 6,
        [EnumDisplayTxt("Выполнен первый заказ")]                                       FirstOrderIsDone = 7,
        [EnumDisplayTxt("Принять одновременно 5 заказов")]                              Take5Orders = 8,
        [EnumDisplayTxt("Выполнить исследование «Сверхпрочные подшипники»")]            GetResearchStrongBearings = 9,
        [EnumDisplayTxt("Выполнить исследование «Курсы для рабочих»")]                  GetResearchEducationWorker = 10,
        [EnumDisplayTxt("Выполнить исследование «+1 дополнительный слот на складе материалов»")]    GetResearchStore1 = 11,
        [EnumDisplayTxt("Выполнить исследование «Токарные станки с ЧПУ»")]              GetResearchTurningCNC = 12,
        [EnumDisplayTxt("Достигни 10 уровня и получи 5 золотых монет")]                 GetLvl_10 = 13,
        [EnumDisplayTxt("Купить плоскошлифовальный и круглошлифовальный станки")]       BuyKSHAndPSHMachines = 14,
        [EnumDisplayTxt("Необходимо построить ещё один цех")]                            BuyWorkshop_2 = 15,
        [EnumDisplayTxt("Необходимо построить ещё один цех")]                            BuyWorkshop_3 = 16,
        [EnumDisplayTxt("Выполнить исследование «Облегчённые шестерни»")]                GetResearchLightGears = 17,
        [EnumDisplayTxt("Выполнить исследование «Курсы для ремонтников»")]               GetResearchEducationRepairer = 18,
        [EnumDisplayTxt("Выполнить исследование «+2 дополнительных слота на складе материалов»")]    GetResearchStore2 = 19,
        [EnumDisplayTxt("Выполнить исследование «Фрезерные станки с ЧПУ»")]             GetResearchVMC = 20,
        [EnumDisplayTxt("Достигни 20 уровня и получи 10 золотых монет!")]               GetLvl_20 = 21,
        [EnumDisplayTxt("Необходимо построить ещё один цех")]                            BuyWorkshop_4 = 22,
        [EnumDisplayTxt("Необходимо построить ещё один цех")]                            BuyWorkshop_5 = 23,
        [EnumDisplayTxt("Необходимо построить ещё один цех")]                            BuyWorkshop_6 = 24,
        [EnumDisplayTxt("Необходимо построить ещё один цех")]                            BuyWorkshop_7 = 25,
        [EnumDisplayTxt("Достигни 30 уровня и получи 15 золотых монет")]                GetLvl_30 = 26,
        [EnumDisplayTxt("Достигни 40 уровня и получи 20 золотых монет")]                GetLvl_40 = 27,
        [EnumDisplayTxt("Достигни 50 уровня и получи 25 золотых монет")]                GetLvl_50 = 28,
        [EnumDisplayTxt("Достигни 60 уровня и получи 30 золотых монет")]                GetLvl_60 = 29,
        [EnumDisplayTxt("Достигни 70 уровня и получи 35 золотых монет")]                GetLvl_70 = 30,
        [EnumDisplayTxt("Достигни 80 уровня и получи 40 золотых монет")]                GetLvl_80 = 31,
        [EnumDisplayTxt("Достигни 90 уровня и получи 50 золотых монет")]                GetLvl_90 = 32,
        [EnumDisplayTxt("Достигни 100 уровня и получи 60 золотых монет")]               GetLvl_100 = 33,
        [EnumDisplayTxt("Выполнить исследование «Титановые валы»")]                     GetResearchTitaniumShaft = 34,
        [EnumDisplayTxt("Выполнить исследование «Курсы для инженеров»")]                GetResearchEducationEngineer = 35,
        [EnumDisplayTxt("Выполнить исследование «+3 дополнительных слота на складе материалов»")]    GetResearchStore3 = 36,
        [EnumDisplayTxt("Выполнить исследование «Горизонтально-расточные станки»")]     GetResearchHorizontalBoringMachine = 37,
        [EnumDisplayTxt("Выполнить исследование «Высокооборотные двигатели»")]          GetResearchHighSpeedEngines = 38,
        [EnumDisplayTxt("Выполнить исследование «Курсы для Главного инженера»")]        GetResearchEducationMainEngineer = 39,
        [EnumDisplayTxt("Выполнить исследование «+4 дополнительных слота на складе материалов»")]    GetResearchStore4 = 40,
        [EnumDisplayTxt("Выполнить исследование «Токарно-карусельные станки»")]         GetResearchLatheBoringMachiningCenter = 41,

        [EnumDisplayTxt("Купить 3 станка VTM 9")] BuyVTM9L_3 = 42,
        [EnumDisplayTxt("Купить 3 станка СТ61160")] BuyCT61160_3 = 43,
        [EnumDisplayTxt("Купить 3 станка PL 80")] BuySMECPL80_3 = 44,
        [EnumDisplayTxt("Купить 3 станка KTM 30")] BuyKTM25_3 = 45,

        [EnumDisplayTxt("Достигни 3 уровня и получи 3000 игровых рублей")]  GetLvl_3 = 46,
        [EnumDisplayTxt("Достигни 2 уровня и получи 2000 игровых рублей")]  GetLvl_2 = 47,
        [EnumDisplayTxt("Достигни 4 уровня и получи 4000 игровых рублей")]  GetLvl_4 = 48,
        [EnumDisplayTxt("Достигни 5 уровня и получи 5000 игровых рублей")]  GetLvl_5 = 49,
    }

    /// <summary>
    /// The lifecycle driven by ProcessTarget. None is a freshly added entry, NotActive has been
    /// seen but failed its activation check, and Active waits for its completion check. Done is
    /// left untouched by ProcessTarget.
    /// </summary>
    public enum TargetStatus
    {
        [EnumDisplayTxt("Цель еще не добавлена в список целей")]        None = 0,
        [EnumDisplayTxt("Не активно")]                                  NotActive = 1,
        [EnumDisplayTxt("Активно")]                                     Active = 2,
        [EnumDisplayTxt("Выполнено")]                                   Done = 3,
    }

    /// <summary>
    /// Only Education entries are excluded by CanBeActivatedEarly.
    /// </summary>
    public enum TargetKind
    {
        [EnumDisplayTxt("Обучение")]    Education = 0,
        [EnumDisplayTxt("Цель")]        Target    = 1,
    }

    /// <summary>
    /// Chooses how SetDone pays ProfitValue(): Rub and Gold through a purchase transaction in the
    /// matching currency, Exp as added experience, and None pays nothing. The display text is also
    /// used by ProfitText.
    /// </summary>
    public enum ProfitType
    {
        [EnumDisplayTxt("")] None = 0,
        [EnumDisplayTxt("Опыт")] Exp = 1,
        [EnumDisplayTxt("₽")] Rub = 2,
        [EnumDisplayTxt("Монет")] Gold = 3,
    }

    /// <summary>
    /// Selects the text GetMessageByType returns: ActivateTxt for Activate, CompleteTxt for Done.
    /// </summary>
    public enum MessageType
    {
        [EnumDisplayTxt("Сообщение активации")] Activate = 0,
        [EnumDisplayTxt("Сообщение завершения")] Done = 1,
    }



    public const string INFO_TXT_TITLE = "Информация";
    public const string SCENEOBJECTID_PREFIX = "PlayersTarget_";

    /// <summary>
    /// Assigned by subclass constructors; AddTarget2List and FindOrCreate find list entries by this
    /// value.
    /// </summary>
    protected TargetType type;
    protected TargetStatus status;
    /// <summary>
    /// Defaults to Target, so a subclass is treated as non-tutorial unless it changes this.
    /// </summary>
    protected TargetKind kind = TargetKind.Target;
    /// <summary>
    /// Set by subclass constructors; if left at None, SetDone grants no reward.
    /// </summary>
    public ProfitType profitType;


    protected PlayersTargetState(string _itemId) : base(_itemId)
    {
    }

    public TargetKind Kind
    {
        get
        {
            return this.kind;
        }
    }

    public TargetType Type
    {
        get
        {
            return this.type;
        }
    }

    public TargetStatus Status
    {
        get
        {
            return this.status;
        }

        set
        {
            this.status = value;
        }
    }


    /// <summary>
    /// True for any non-Education target that is not yet Done, whatever the player's level.
    /// ActivateIfListEmpty uses it to start targets without running their ValidateActivate check.
    /// </summary>
    public virtual bool CanBeActivatedEarly()
    {
        return (kind != TargetKind.Education && Status != TargetStatus.Done);
    }

    /// <summary>
    /// Only Active and Done targets appear as tiles through Visible, and only Active ones among
    /// them count toward the alarm circle.
    /// </summary>
    public virtual bool ShowInList()
    {
        return Status == TargetStatus.Done || Status == TargetStatus.Active;
    }

    public override string SceneObjectIdPrefix()
    {
        return SCENEOBJECTID_PREFIX;
    }

    /// <summary>
    /// The default title is the display text of kind.
    /// </summary>
    public virtual string TitleTxt()
    {
        return kind.ToDescription();
    }

    /// <summary>
    /// An empty string from ActivateTxt or CompleteTxt makes ShowMessage open no window for that
    /// message type.
    /// </summary>
    public abstract string ActivateTxt();
    public abstract string CompleteTxt();
    public abstract string DescriptionTxt();


    /// <summary>
    /// ValidateActivate gates the move out of None or NotActive in ProcessTarget. ValidateDone is
    /// checked on every pass while the target is Active, and also right inside Activate.
    /// </summary>
    public abstract bool ValidateActivate();
    public abstract bool ValidateDone();

    /// <summary>
    /// ProfitValue is the reward paid in SetDone. PlayersLvl orders targets in ActivateIfListEmpty,
    /// which starts those with the lowest value first.
    /// </summary>
    public abstract int ProfitValue();
    public abstract int PlayersLvl();

    /// <summary>
    /// Advances one target by at most one status step per call, except that Activate may complete
    /// the target immediately. Done targets match no case and are left as they are.
    /// </summary>
    public static void ProcessTarget(PlayersTargetState _playersTargetState)
    {
        switch (_playersTargetState.Status)
        {
            case TargetStatus.None:
                {
                    // Set before the check so the entry is not seen as new on the next pass;
                    // Activate overwrites this status if the check passes.
                    _playersTargetState.Status = TargetStatus.NotActive;
                    // мы еще не встречались.
                    // Если принемлимо - запускаем.
                    if(_playersTargetState.ValidateActivate())
                    {
                        // Passing true lets a target that turns out to be already done start other
                        // targets when none remain active.
                        _playersTargetState.Activate(true);
                    }
                    break;
                }
            case TargetStatus.NotActive:
                {
                    // Проверяем еще условия
                    if (_playersTargetState.ValidateActivate())
                    {
                        _playersTargetState.Activate(true);
                    }
                    break;
                }
            case TargetStatus.Active:
                {
                    // Это только активные. Проверяем выполнена или нет
                    if(_playersTargetState.ValidateDone())
                    {
                        _playersTargetState.SetDone();
                    }
                    // InitView runs for every target that was Active on entry, including one that
                    // was just set Done above.
                    _playersTargetState.InitView();
                    break;
                }
        }
    }

    /// <summary>
    /// Makes sure an instance exists for every TargetType and runs ProcessTarget on each once. The
    /// try wraps the whole loop, so an exception from one target skips all remaining types and only
    /// logs an error.
    /// </summary>
    public static void LoadPlayersTargets()
    {
        try
        {
            foreach (PlayersTargetState.TargetType tt in System.Enum.GetValues(typeof(PlayersTargetState.TargetType)))
            {
                PlayersTargetState pts = PlayersTargetState.FindOrCreate(tt);

                ProcessTarget(pts);
            }
        }
        catch
        {
            UnityEngine.Debug.LogError("Ошибка загрузки целей");
        }
    }

    /// <summary>
    /// Rechecks every listed target, including NotActive ones that may now pass ValidateActivate.
    /// As in LoadPlayersTargets, a single exception ends the pass.
    /// </summary>
    public static void ProcessAll()
    {
        try
        {
            foreach (PlayersTargetState pts in Singleton.Instance.gameDataManager.playersTargetList)
            {
                ProcessTarget(pts);
            }

        }
        catch
        {
            UnityEngine.Debug.LogError("Ошибка проверки целей");
        }
    }

    public static void ProcessAllActive()
    {
        try
        {
            // FindAll takes a snapshot of the targets that are Active at the start, so targets
            // activated during this loop are not checked until the next pass.
            foreach (PlayersTargetState pts in Singleton.Instance.gameDataManager.playersTargetList.FindAll(x => x.Status == TargetStatus.Active))
            {
                ProcessTarget(pts);
            }

        }
        catch
        {
            UnityEngine.Debug.LogError("Ошибка проверки целей");
        }
    }

    /// <summary>
    /// Returns true only when a new entry was added; a type already in the list is left unchanged,
    /// keeping one instance per type. A new entry starts with status None, the enum's default.
    /// </summary>
    public static bool AddTarget2List(TargetType _targetType)
    {
        bool result = false;

        if (!Singleton.Instance.gameDataManager.playersTargetList.Exists(x => x.Type == _targetType))
        {
            Singleton.Instance.gameDataManager.playersTargetList.Add(PlayersTargetState.Construct(_targetType));
            result = true;
        }

        return result;
    }

    /// <summary>
    /// Returns the list entry for the type and adds it first if it is missing. A caught exception
    /// leaves the result null, which the static helpers below check for.
    /// </summary>
    public static PlayersTargetState FindOrCreate(TargetType _targetType)
    {
        PlayersTargetState result = null;

        try
        {
            // Проверяем есть ли такое обучение в списке. 
            //  Если такого нет - добавляем.
            AddTarget2List(_targetType);

            // Ищем экземпляр. Если его не нашли - выходим так как что-то не так.
            result = Singleton.Instance.gameDataManager.playersTargetList.Find(x => x.Type == _targetType);
        }
        catch
        {
            UnityEngine.Debug.LogError("PlayersTargetState.FindOrCreate() Ошибка поиска экземпляра обучения");
        }

        return result;
    }


    /// <summary>
    /// Maps each TargetType to its subclass and passes the enum name as the item id; for example
    /// TargetType.GetLvl_10 builds a PlayersTargetState_GetLvl_10 with id GetLvl_10. A value with
    /// no case is logged and yields null.
    /// </summary>
    public static PlayersTargetState Construct(TargetType _targetType)
    {
        PlayersTargetState result = null;

        switch (_targetType)
        {
            case PlayersTargetState.TargetType.EduHello:
                {
                    result = new PlayersTargetEduState_Hello(_targetType.ToString());
                    break;
                }
            case PlayersTargetState.TargetType.EduFirstMachine:
                {
                    result = new PlayersTargetEduState_FirstMachine(_targetType.ToString());
                    break;
                }
            case PlayersTargetState.TargetType.EduFirstEmpl:
                {
                    result = new PlayersTargetEduState_FirstEmpl(_targetType.ToString());
                    break;
                }
            case PlayersTargetState.TargetType.EduEngineerInfo:
                {
                    result = new PlayersTargetEduState_EngineerInfo(_targetType.ToString());
                    break;
                }
            case PlayersTargetState.TargetType.EduBuyMaterial:
                {
                    result = new PlayersTargetEduState_BuyMaterial(_targetType.ToString());
                    break;
                }
            case PlayersTargetState.TargetType.EduTakeOrder:
                {
                    result = new PlayersTargetEduState_TakeOrder(_targetType.ToString());
                    break;
                }
            case PlayersTargetState.TargetType.EduPremiumResearch:
                {
                    result = new PlayersTargetEduState_PremiumResearch(_targetType.ToString());
                    break;
                }
            case PlayersTargetState.TargetType.FirstOrderIsDone:
                {
                    result = new PlayersTargetState_1_FirstOrder(_targetType.ToString());
                    break;
                }
            case PlayersTargetState.TargetType.Take5Orders:
                {
                    result = new PlayersTargetState_Take5Orders(_targetType.ToString());
                    break;
                }
            case PlayersTargetState.TargetType.GetResearchStrongBearings:
                {
                    result = new PlayersTargetState_GetResStrongBearings(_targetType.ToString());
                    break;
                }
            case PlayersTargetState.TargetType.GetResearchEducationWorker:
                {
                    result = new PlayersTargetState_GetResEducationWorker(_targetType.ToString());
                    break;
                }
            case PlayersTargetState.TargetType.GetResearchStore1:
                {
                    result = new PlayersTargetState_GetResStore1(_targetType.ToString());
                    break;
                }
            case PlayersTargetState.TargetType.GetResearchTurningCNC:
                {
                    result = new PlayersTargetState_GetResTurningCNC(_targetType.ToString());
                    break;
                }
            case PlayersTargetState.TargetType.GetLvl_10:
                {
                    result = new PlayersTargetState_GetLvl_10(_targetType.ToString());
                    break;
                }
            case PlayersTargetState.TargetType.BuyKSHAndPSHMachines:
                {
                    result = new PlayersTargetState_BuyKSHAndPSHMachines(_targetType.ToString());
                    break;
                }
            case PlayersTargetState.TargetType.BuyWorkshop_2:
                {
                    result = new PlayersTargetState_BuyWorkshop_2(_targetType.ToString());
                    break;
                }
            case PlayersTargetState.TargetType.BuyWorkshop_3:
                {
                    result = new PlayersTargetState_BuyWorkshop_3(_targetType.ToString());
                    break;
                }
            case PlayersTargetState.TargetType.GetResearchLightGears:
                {
                    result = new PlayersTargetState_GetResearchLightGears(_targetType.ToString());
                    break;
                }
            case PlayersTargetState.TargetType.GetResearchEducationRepairer:
                {
                    result = new PlayersTargetState_GetResearchEducationRepairer(_targetType.ToString());
                    break;
                }
            case PlayersTargetState.TargetType.GetResearchStore2:
                {
                    result = new PlayersTargetState_GetResearchStore2(_targetType.ToString());
                    break;
                }
            case PlayersTargetState.TargetType.GetResearchVMC:
                {
                    result = new PlayersTargetState_GetResearchVMC(_targetType.ToString());
                    break;
                }
            case PlayersTargetState.TargetType.GetLvl_20:
                {
                    result = new PlayersTargetState_GetLvl_20(_targetType.ToString());
                    break;
                }
            case PlayersTargetState.TargetType.BuyWorkshop_4:
                {
                    result = new PlayersTargetState_BuyWorkshop_4(_targetType.ToString());
                    break;
                }
            case PlayersTargetState.TargetType.BuyWorkshop_5:
                {
                    result = new PlayersTargetState_BuyWorkshop_5(_targetType.ToString());
                    break;
                }
            case PlayersTargetState.TargetType.BuyWorkshop_6:
                {
                    result = new PlayersTargetState_BuyWorkshop_6(_targetType.ToString());
                    break;
                }
            case PlayersTargetState.TargetType.BuyWorkshop_7:
                {
                    result = new PlayersTargetState_BuyWorkshop_7(_targetType.ToString());
                    break;
                }
            case PlayersTargetState.TargetType.GetLvl_30:
                {
                    result = new PlayersTargetState_GetLvl_30(_targetType.ToString());
                    break;
                }
            case PlayersTargetState.TargetType.GetLvl_40:
                {
                    result = new PlayersTargetState_GetLvl_40(_targetType.ToString());
                    break;
                }
            case PlayersTargetState.TargetType.GetLvl_50:
                {
                    result = new PlayersTargetState_GetLvl_50(_targetType.ToString());
                    break;
                }
            case PlayersTargetState.TargetType.GetLvl_60:
                {
                    result = new PlayersTargetState_GetLvl_60(_targetType.ToString());
                    break;
                }
            case PlayersTargetState.TargetType.GetLvl_70:
                {
                    result = new PlayersTargetState_GetLvl_70(_targetType.ToString());
                    break;
                }
            case PlayersTargetState.TargetType.GetLvl_80:
                {
                    result = new PlayersTargetState_GetLvl_80(_targetType.ToString());
                    break;
                }
            case PlayersTargetState.TargetType.GetLvl_90:
                {
                    result = new PlayersTargetState_GetLvl_90(_targetType.ToString());
                    break;
                }
            case PlayersTargetState.TargetType.GetLvl_100:
                {
                    result = new PlayersTargetState_GetLvl_100(_targetType.ToString());
                    break;
                }
            case PlayersTargetState.TargetType.GetResearchTitaniumShaft:
                {
                    result = new PlayersTargetState_GetResearchTitaniumShaft(_targetType.ToString());
                    break;
                }
            case PlayersTargetState.TargetType.GetResearchEducationEngineer:
                {
                    result = new PlayersTargetState_GetResearchEducationEngineer(_targetType.ToString());
                    break;
                }
            case PlayersTargetState.TargetType.GetResearchStore3:
                {
                    result = new PlayersTargetState_GetResearchStore3(_targetType.ToString());
                    break;
                }
            case PlayersTargetState.TargetType.GetResearchHorizontalBoringMachine:
                {
                    result = new PlayersTargetState_GetResearchHorizontalBoringMachine(_targetType.ToString());
                    break;
                }
            case PlayersTargetState.TargetType.GetResearchHighSpeedEngines:
                {
                    result = new PlayersTargetState_GetResearchHighSpeedEngines(_targetType.ToString());
                    break;
                }
            case PlayersTargetState.TargetType.GetResearchEducationMainEngineer:
                {
                    result = new PlayersTargetState_GetResearchEducationMainEngineer(_targetType.ToString());
                    break;
                }
            case PlayersTargetState.TargetType.GetResearchStore4:
                {
                    result = new PlayersTargetState_GetResearchStore4(_targetType.ToString());
                    break;
                }
            case PlayersTargetState.TargetType.GetResearchLatheBoringMachiningCenter:
                {
                    result = new PlayersTargetState_GetResearchLatheBoringMachiningCenter(_targetType.ToString());
                    break;
                }
            case PlayersTargetState.TargetType.BuyVTM9L_3:
                {
                    result = new PlayersTargetState_BuyVTM9L_3(_targetType.ToString());
                    break;
                }
            case PlayersTargetState.TargetType.BuyCT61160_3:
                {
                    result = new PlayersTargetState_BuyCT61160_3(_targetType.ToString());
                    break;
                }
            case PlayersTargetState.TargetType.BuySMECPL80_3:
                {
                    result = new PlayersTargetState_BuySMECPL80_3(_targetType.ToString());
                    break;
                }
            case PlayersTargetState.TargetType.BuyKTM25_3:
                {
                    result = new PlayersTargetState_BuyKTM25_3(_targetType.ToString());
                    break;
                }
            case PlayersTargetState.TargetType.GetLvl_3:
                {
                    result = new PlayersTargetState_GetLvl_3(_targetType.ToString());
                    break;
                }
            case PlayersTargetState.TargetType.GetLvl_2:
                {
                    result = new PlayersTargetState_GetLvl_2(_targetType.ToString());
                    break;
                }
            case PlayersTargetState.TargetType.GetLvl_4:
                {
                    result = new PlayersTargetState_GetLvl_4(_targetType.ToString());
                    break;
                }
            case PlayersTargetState.TargetType.GetLvl_5:
                {
                    result = new PlayersTargetState_GetLvl_5(_targetType.ToString());
                    break;
                }
            default:
                {
                    UnityEngine.Debug.LogError(string.Format("PlayersTargetState.Construct() неизвестный тип {0}", _targetType));
                    break;
                }
        }

        return result;
    }


    /// <summary>
    /// Does anything only when no target is Active. It finds the smallest PlayersLvl among targets
    /// allowed by CanBeActivatedEarly and activates every such target at that level, skipping
    /// ValidateActivate. Example: eligible targets needing levels 5, 2 and 5 give minLvl 2, so only
    /// the level-2 target starts. With no eligible target, minLvl stays int.MaxValue and the second
    /// search returns nothing.
    /// </summary>
    public static void ActivateIfListEmpty()
    {
        //Активируем первое из возможных если список пуст
        if (Singleton.Instance.gameDataManager.playersTargetList.Find(x => x.Status == PlayersTargetState.TargetStatus.Active) == null)
        {
            int minLvl = int.MaxValue;

            List<PlayersTargetState> targetList = Singleton.Instance.gameDataManager.playersTargetList.FindAll(x => x.CanBeActivatedEarly());

            foreach(PlayersTargetState pts in targetList)
            {
                if (pts.PlayersLvl() < minLvl)
                    minLvl = pts.PlayersLvl();
            }

            targetList = Singleton.Instance.gameDataManager.playersTargetList.FindAll(x => x.PlayersLvl() == minLvl && x.CanBeActivatedEarly());

            foreach (PlayersTargetState pts in targetList)
            {
                // Passing false keeps a target that completes at once from calling back into this
                // method through SetDone.
                pts.Activate(false);
            }

        }
    }


    public virtual void SetDone(bool _showMessage = true, bool _activateIfEmpty = true)
    {
        // Set before the reward and before ActivateIfListEmpty, so this target no longer counts as
        // Active when that method looks for one.
        status = TargetStatus.Done;

        switch (profitType)
        {
            case ProfitType.Rub:
                Singleton.Instance.gameDataManager.playerState.CommitBuyTrans(Singleton.Currency.RUB, ProfitValue());
                break;
            case ProfitType.Gold:
                Singleton.Instance.gameDataManager.playerState.CommitBuyTrans(Singleton.Currency.Gold, ProfitValue());
                break;
            case ProfitType.Exp:
                Singleton.Instance.gameDataManager.playerState.AddExp(ProfitValue());
                break;
        }

        // False when Activate completes a target whose ShowMessageIfDoneInActivation returns
        // false.
        if (_showMessage)
        {
            ShowMessage(MessageType.Done);
        }

        // Follow-up targets are started after this target's completion message, and the alarm
        // refresh comes last so its count includes any target just started.
        if(_activateIfEmpty)
        {
            ActivateIfListEmpty();
        }

        RefrashTargetsAlarmCircle();
    }

    /// <summary>
    /// Subclasses override this to hide the completion message when a target is already done at the
    /// moment it is activated.
    /// </summary>
    public virtual bool ShowMessageIfDoneInActivation()
    {
        return true;
    }
    /// <summary>
    /// Marks the target Active, then checks completion at once. A target whose condition already
    /// holds goes straight to SetDone and never shows its activation message. _activateOtherIfEmpty
    /// is passed on to SetDone.
    /// </summary>
    public virtual void Activate(bool _activateOtherIfEmpty = true)
    {
        status = TargetStatus.Active;

        if (ValidateDone())
        {
            SetDone( ShowMessageIfDoneInActivation(), _activateOtherIfEmpty);
        }
        else
        {
            ShowMessage(MessageType.Activate);
        }

        RefrashTargetsAlarmCircle();
    }

    /// <summary>
    /// The reward line is appended only to Done messages and only when _withProfitTex is true.
    /// ShowMessage calls without the flag, so its emptiness check sees the bare text.
    /// </summary>
    public virtual string GetMessageByType(MessageType _messageType, bool _withProfitTex = false)
    {
        string result = string.Empty;

        switch (_messageType)
        {
            case MessageType.Activate:
                {
                    result = ActivateTxt();
                    break;
                }
            case MessageType.Done:
                {
                    result = CompleteTxt();

                    if (_withProfitTex)
                        result += string.Format("\n\nВознаграждение: {0}", ProfitText());

                    break;
                }
        }

        return result;
    }

    /// <summary>
    /// Opens the engineer message window only for non-empty text, so targets whose ActivateTxt
    /// returns string.Empty, such as the level-based ones, start without a window.
    /// </summary>
    public virtual void ShowMessage(MessageType _messageType)
    {
        if (GetMessageByType(_messageType) != string.Empty)
        {
            MainEngineerMessageWindowController.Instance.ShowMessage(this, _messageType);
        }
    }

    /// <summary>
    /// Hook called by ProcessTarget for targets that were Active; empty in the base class.
    /// </summary>
    public virtual void InitView()
    {

    }

    public virtual string OkButtonText()
    {
        return "Продолжить";
    }

    public virtual void CloseMessageAction()
    {

    }


    public virtual bool IsDone()
    {
        return status == TargetStatus.Done;
    }

    public virtual bool IsActive()
    {
        return status == TargetStatus.Active;
    }

    /// <summary>
    /// This and the helpers below go through FindOrCreate, so querying a type not yet listed adds
    /// it with status None; TargetIsDone and TargetIsActive then return false.
    /// </summary>
    public static void ActivateTarget(TargetType _targetType)
    {
        PlayersTargetState targetTmp = PlayersTargetState.FindOrCreate(_targetType);

        if (targetTmp != null)
        {
            // Uses Activate's default of true, unlike ActivateIfListEmpty, so completing here can
            // start the next targets.
            targetTmp.Activate();
        }
    }

    public static bool TargetIsDone(TargetType _targetType)
    {
        bool result = false;
        PlayersTargetState targetTmp = PlayersTargetState.FindOrCreate(_targetType);

        if (targetTmp != null)
        {
            result = targetTmp.IsDone();
        }

        return result;
    }

    public static bool TargetIsActive(TargetType _targetType)
    {
        bool result = false;
        PlayersTargetState targetTmp = PlayersTargetState.FindOrCreate(_targetType);

        if (targetTmp != null)
        {
            result = targetTmp.IsActive();
        }

        return result;
    }


    public static void TargetSetDone(TargetType _targetType)
    {
        PlayersTargetState targetTmp = PlayersTargetState.FindOrCreate(_targetType);

        if (targetTmp != null)
        {
            // Uses the defaults, so the completion message is shown and follow-up targets are
            // activated.
            targetTmp.SetDone();
        }
    }



    public ItemDescription GetItemDescription()
    {
        // A new PlayersTargetDescription with an empty id is created on every call.
        return new PlayersTargetDescription(string.Empty);
    }

    public UnityEngine.GameObject GetTilePrefab(ItemDescription.ItemPrefabType _prefabType = ItemDescription.ItemPrefabType.Default)
    {
        // The same prefab is returned whatever _prefabType is.
        return Singleton.Instance.uiManager.prefabWindowTilePlayersTarget;

    }

    public SceneObjectState GetSceneObjectState()
    {
        return this;
    }

    public bool Visible()
    {
        // Tile visibility follows ShowInList, so None and NotActive targets stay hidden.
        return ShowInList();
    }

    /// <summary>
    /// Example: a ProfitValue of 5 with ProfitType.Gold gives +5 followed by a space and the Gold
    /// display text.
    /// </summary>
    public virtual string ProfitText()
    {
        return string.Format("+{0} {1}", ProfitValue(), profitType.ToDescription());
    }

    /// <summary>
    /// Counts targets that are Active and Visible, shows the alarm circle only when the count is
    /// above zero, and writes the count through Singleton.Int2Str. The status field is read
    /// directly, so subclass overrides of IsActive are not used.
    /// </summary>
    public static void RefrashTargetsAlarmCircle()
    {
        int count = Singleton.Instance.gameDataManager.playersTargetList.FindAll(x => x.status == TargetStatus.Active && x.Visible()).Count;

        Singleton.Instance.uiManager.targetAlarmCircle.SetActive(count > 0);
        Singleton.Instance.uiManager.targetAlarmText.text = Singleton.Int2Str(count);
    }

}
