/*
 * Drives one workshop machine's on-screen view and touch handling from the MachineState it is
 * bound to. Each frame, Update drags the machine while in Move mode. InitView then re-derives box
 * sprites, blink alarms, the animation index, the repair progress bar and the reward popup from
 * the state, and ViewAlarms blinks full boxes during an order. A touch release goes through
 * OnClick, which collects a pending reward first; otherwise it empties a full box, opens the state
 * window, or hands the machine to OrderSelectMode in Select mode. The ColorBlink components,
 * progress bar and reward popup are created lazily and attached to MachineSprite, and
 * InitColorBlinks must run before any blink field is read.
 */
using UnityEngine;
using UnityEngine.UI;

public class MachineController : IsoObject {

    /// <summary>
    /// Interaction mode: Move lets MoveMachine drag the machine, Select makes the next tap report
    /// it to OrderSelectMode, and None gives the normal tap handling in OnClick.
    /// </summary>
    public enum Mode
    {
        [EnumDisplayTxt("")]
        None,
        [EnumDisplayTxt("Перемещение")]
        Move,
        [EnumDisplayTxt("Выбор")]
        Select
    }

    /// <summary>
    /// Animation indices: GetCurrentAnimation returns these as int for SetAnimation, and
    /// InitFullDegradationView compares the state's actionState with FullDegradation.
    /// </summary>
    public enum ActionState
    {
        [EnumDisplayTxt("Простаивает")]
        Idle = 0,          //0
        [EnumDisplayTxt("Работает")]
        Work = 1,          //1
        [EnumDisplayTxt("Сломан")]
        Broken = 2,        //2
        [EnumDisplayTxt("Изношен")]
        FullDegradation = 3      //3
    };


    public enum BoxType
    {
        Product,
        Trash
    }

    /// <summary>
    /// Drawn box state, chosen by InitBoxesView: Closed when the machine's OrderId is empty, Full
    /// at capacity, otherwise Empty.
    /// </summary>
    public enum BoxState
    {
        Empty,
        Full,
        Closed
    }

    /// <summary>
    /// Margin added to the candidate screen position before it is compared with the camera border
    /// corners in MoveMachine.
    /// </summary>
    public const float MACHINE_BORDER_OFFSET = 0.1f;

    /// <summary>
    /// Scales the per-frame drag delta, together with Time.deltaTime and the screen factor, before
    /// it builds up in the move offset.
    /// </summary>
    public const float MACHINE_MOVE_SENSITIVE = 0.27f;
    /// <summary>
    /// Used as a percentage in MoveMachine: pixelWidth / 100 is integer division, so a 1080-pixel
    /// width gives an edge band of 10 * 15 = 150 pixels on each side.
    /// </summary>
    public const float SCREEN_PART_MOVE_FACTOR = 15; // 1/N of dragarea
    /// <summary>
    /// Camera pan applied per frame on each axis whose screen edge band the dragging touch is in.
    /// </summary>
    public const float SCREEN_MOVE_DISTANCE = 1.8f; // 1/N of dragarea

    public GameObject backgroundTile;
    public GameObject boxProduct;
    public GameObject boxTrash;
    public Vector2 rewardOffset = new Vector2(0, 0);
    public Vector2 progresBarOffset = new Vector2(0, 0);
    public GameObject machineSprite;

    /// <summary>
    /// Object that carries the visual children, the three machine blinks, the progress bar and the
    /// reward popup: the assigned machineSprite, or this GameObject when none is set.
    /// </summary>
    public GameObject MachineSprite
    {
        get
        {
            GameObject res = null;
            if (machineSprite)
            {
                res = machineSprite;
            }
            else
            {
                res = this.gameObject;
            }
            return res;
        }
    }

    public Animator machineAnimator;

    public Sprite boxEmptySprite;
    public Sprite boxFullTrashSprite;
    public Sprite boxFullProductSprite;
    public Sprite boxClosedSprite;

    protected Mode mode = Mode.None;

    /// <summary>
    /// Fractional drag built up since the last accepted tile move; MoveMachine subtracts it from
    /// IsoPos and resets it only when a move is accepted.
    /// </summary>
    protected Vector2 newPosMachineIsoOffset;
    /// <summary>
    /// Set once the finger has moved during the current touch so edge panning starts; cleared only
    /// when no finger is down.
    /// </summary>
    protected bool wasMoved = false;

    /// <summary>
    /// Last visibility applied to the repair bar, so SetActive is called only on change.
    /// </summary>
    protected bool repairProgressBarIsActive = false;
    /// <summary>
    /// True from the start of the reward animation until OnClick collects the reward; while set,
    /// taps collect instead of doing anything else.
    /// </summary>
    protected bool rewardIsActive = false;

    protected SceneProgressbar repairProgressBar;

    /// <summary>
    /// Created on first access as a hidden child of MachineSprite at progresBarOffset;
    /// InitRepairPrgressBarView decides when it shows.
    /// </summary>
    protected SceneProgressbar RepairProgressBar
    {
        get
        {
            if (repairProgressBar == null)
            {
                repairProgressBar = (SceneProgressbar)Singleton.Instance.uiManager.CreateChildSceneItem(this.MachineSprite, Singleton.Instance.uiManager.prefabSceneProgressBar, this.progresBarOffset);
                repairProgressBar.gameObject.SetActive(false);
            }

            return repairProgressBar;
        }
    }

    protected RewardController rewardController;

    /// <summary>
    /// Created hidden on first access under MachineSprite at rewardOffset, like RepairProgressBar;
    /// InitProfitAnimation and OnClick then run its animations.
    /// </summary>
    protected RewardController RewardController
    {
        get
        {
            if (rewardController == null)
            {
                rewardController = (RewardController)Singleton.Instance.uiManager.CreateChildSceneItem(this.MachineSprite, Singleton.Instance.uiManager.prefabMachineReward, this.rewardOffset);
                rewardController.gameObject.SetActive(false);
            }

            return rewardController;
        }
    }

    /// <summary>
    /// Blink components, all created once by InitColorBlinks: two on the boxes and three on
    /// MachineSprite.
    /// </summary>
    protected ColorBlink colorBlinkBoxProduct;
    protected ColorBlink colorBlinkBoxTrash;
    protected ColorBlink colorBlinkMachineBroken;
    protected ColorBlink colorBlinkMachineSelectMode;
    protected ColorBlink colorBlinkMachineFullDegradation;


    public MachineDescription machineDescription;
    /// <summary>
    /// Typed view of the bound state; the cast throws if sceneObjectState holds another type.
    /// </summary>
    public MachineState MachineState
    {
        get { return (MachineState)sceneObjectState; }
    }

    /// <summary>
    /// Last box states drawn, so a sprite is set only when a state changes; boxStatesInited forces
    /// the first call, since both defaults already equal Empty.
    /// </summary>
    protected BoxState preProductBoxState;
    protected BoxState preTrashBoxState;
    protected bool boxStatesInited = false;

    /// <summary>
    /// After the base class binds the new state, the boxes and broken blink are refreshed at once;
    /// InitBrokenView also creates the blink components if Start has not yet done so.
    /// </summary>
    public override void InitFromObjectState(SceneObjectState _sceneObjectState)
    {
        base.InitFromObjectState(_sceneObjectState);
        InitBoxesView();
        InitBrokenView();
    }

    protected SpriteRenderer boxProductSpriteRenderer;
    protected SpriteRenderer boxTrashSpriteRenderer;

    /// <summary>
    /// Picks the box's renderer and its full sprite by type, then swaps in the empty sprite for
    /// Empty, and for Closed the closed sprite or else the empty one. Missing inspector sprites
    /// fall back to the UI manager's and are stored in the fields, so each lookup happens once.
    /// </summary>
    protected void SetBoxSprite(BoxType _boxType, BoxState _boxState)
    {
        // ссылки на спрайтрендеры ящиков
        SpriteRenderer boxSpriteRenderer = null;
        Sprite boxSprite = null;

        switch (_boxType)
        {
            case BoxType.Product:
                {
                    if (!boxProductSpriteRenderer)
                    {
                        boxProductSpriteRenderer = boxProduct.GetComponent<SpriteRenderer>();
                    }

                    boxSpriteRenderer = boxProductSpriteRenderer;

                    if (!boxFullProductSprite)
                    {
                        boxFullProductSprite = Singleton.Instance.uiManager.boxFullProductSprite;                       
                    }
                    boxSprite = boxFullProductSprite;
                }
                break;

            case BoxType.Trash:
                {
                    if (!boxTrashSpriteRenderer)
                    {
                        boxTrashSpriteRenderer = boxTrash.GetComponent<SpriteRenderer>();
                    }

                    boxSpriteRenderer = boxTrashSpriteRenderer;

                    if (!boxFullTrashSprite)
                    {
                        boxFullTrashSprite = Singleton.Instance.uiManager.boxFullTrashSprite;                        
                    }
                    boxSprite = boxFullTrashSprite;
                }
                break;
        }


        if (_boxState == BoxState.Empty)
        {
            if (!boxEmptySprite)
            {
                boxEmptySprite = Singleton.Instance.uiManager.boxEmptySprite;                
            }
            boxSprite = boxEmptySprite;
        }
        else if (_boxState == BoxState.Closed)
        {
            if (boxClosedSprite)
            {
                boxSprite = boxClosedSprite;
            }
            else
            {
                if (!boxEmptySprite)
                {
                    boxEmptySprite = Singleton.Instance.uiManager.boxEmptySprite;
                }
                boxSprite = boxEmptySprite;
            }
        }

        // Nothing is changed if the renderer or the chosen sprite is still missing.
        if ((boxSpriteRenderer) && (boxSprite))
        {
            boxSpriteRenderer.sprite = boxSprite;
        }
    }


    /// <summary>
    /// Example: with a trash capacity of 10, a count of 10 or more draws Full and 9 draws Empty; an
    /// empty OrderId closes both boxes whatever the counts.
    /// </summary>
    public void InitBoxesView()
    {
        //trash
        BoxState curTrashState = BoxState.Empty;

        if (MachineState.OrderId == string.Empty)
        {
            curTrashState = BoxState.Closed;
        }
        else if (MachineState.BoxSizeTrash >= MachineState.MachineDescription.boxSizeTrash)
        {
            curTrashState = BoxState.Full;
        }
      
        if ((preTrashBoxState != curTrashState) || (!boxStatesInited))
        {
            SetBoxSprite(BoxType.Trash, curTrashState);
            preTrashBoxState = curTrashState;
        }


        //product
        BoxState curProductState = BoxState.Empty;

        if (MachineState.OrderId == string.Empty)
        {
            curProductState = BoxState.Closed;
        }
        else if (MachineState.BoxSizeProduct >= MachineState.MachineDescription.boxSizeProduct)
        {
            curProductState = BoxState.Full;
        }


        if ((preProductBoxState != curProductState) || (!boxStatesInited) )
        {
            SetBoxSprite(BoxType.Product, curProductState);
            preProductBoxState = curProductState;
        }


        boxStatesInited = true;
    }

    /// <summary>
    /// Within a broken machine this is the exact complement of the repair bar's condition: it
    /// blinks red until IsRepaired turns true, then shows the progress bar instead.
    /// </summary>
    protected bool NeedMachineBrokenAlarm()
    {
        return ((MachineState.IsBroken) && (!MachineState.IsRepaired));
    }

    /// <summary>
    /// Creates the blinks if needed, then syncs the red broken blink with NeedMachineBrokenAlarm,
    /// writing Enable only when it differs.
    /// </summary>
    public void InitBrokenView()
    {
        InitColorBlinks();
        // производим инициализацию мигающего красным алфа-канала для
        // машины. По логике, нужно бы для спрайта в машине, но для спрайта машины не работает.
        // потому делаем так, как делали для ящиков.
        if (colorBlinkMachineBroken.Enable != NeedMachineBrokenAlarm())
        {
            colorBlinkMachineBroken.Enable = NeedMachineBrokenAlarm();     	
        }
    }
    

    /// <summary>
    /// In Move mode the tile turns green and the dialog's OK button enables when the spot is free,
    /// or red with the button disabled otherwise; outside Move mode the tile resets to white and
    /// the button is left untouched.
    /// </summary>
    public void SetBackgroundTileColorMoveMode(bool _placeIsFree)
    {
        if (mode == Mode.Move)
        {
            if (_placeIsFree)
            {
                backgroundTile.GetComponent<SpriteRenderer>().color = Color.green;
                OkCancelGlobalDialogController.Instance().okButton.GetComponent<Button>().interactable = true;
            }
            else
            {
                backgroundTile.GetComponent<SpriteRenderer>().color = Color.red;
                OkCancelGlobalDialogController.Instance().okButton.GetComponent<Button>().interactable = false;
            }
        }
        else
        {
            backgroundTile.GetComponent<SpriteRenderer>().color = Color.white;
        }
    }

    /// <summary>
    /// The tile turns yellow and MachineSprite blinks green while marked; this needs
    /// InitColorBlinks to have run.
    /// </summary>
    public void MarkMachine4Select(bool _enable)
    {
        backgroundTile.GetComponent<SpriteRenderer>().color = CalcBackgrounTileColorSelectMode(_enable);
        colorBlinkMachineSelectMode.Enable = _enable;
    }

    protected Color CalcBackgrounTileColorSelectMode(bool _enable)
    {
        Color res = Color.white;

        if (_enable)
        {
            res = Color.yellow;
        }

        return res;
    }

    /// <summary>
    /// Checks every tile the machine occupies at its current position; an empty tile list counts as
    /// free.
    /// </summary>
    protected bool CheckFreePlace()
    {
        bool res = true;

        MachineState curMachineState = (MachineState) sceneObjectState;
        var busyPosList = curMachineState.CalcUnwalkableTilesList();
        // Each tile must keep a one-tile margin inside the workshop: with GetLenX() of 20, x from
        // 1 to 18 passes and 0 or 19 fails. A tile also fails if any busy tile shares its
        // position, and the first failure ends the scan.
        foreach (Vector2 busyPos in busyPosList)
        {
            // нельзя превышать размеры цеха
            if ((busyPos.x < 1) || (busyPos.y < 1) || (busyPos.x >= Singleton.Instance.workshop.GetLenX()-1) || (busyPos.y >= Singleton.Instance.workshop.GetLenY()-1))
            {
                res = false;
                break;
            }

            // проверка на пересечение с занятым рабочей зоной
            if (Singleton.Instance.workshopState.busyTilesList.Exists(x => ((x.curIsoPos.x == busyPos.x) && ((x.curIsoPos.y == busyPos.y) ))))
            {
                res = false;
                break;
            }
        }

        
        return res;
    }

    /// <summary>
    /// Camera moving is switched off for the whole of Move mode and back on when it ends; the tile
    /// color then follows the new mode, so leaving resets it to white.
    /// </summary>
    public void MovebleMode(bool _enable)
    {
        if (_enable)
        {
            mode = Mode.Move;
        }
        else
        {
            mode = Mode.None;

        }

        Singleton.Instance.camIsMoveble = !_enable;

        SetBackgroundTileColorMoveMode(CheckFreePlace());
    }

    /// <summary>
    /// Entering or leaving Select mode also toggles the yellow tile and the green blink.
    /// </summary>
    public void SelectMode(bool _enable)
    {
        if (_enable)
        {
            mode = Mode.Select;
        }
        else
        {
            mode = Mode.None;
        }

        MarkMachine4Select(_enable);
    }

    public override Vector3 ZeroTilePos()
    {
        return machineDescription.zeroTilePos;
    }

    /// <summary>
    /// After the base moves the object, child sprites of machineSprite get sorting orders counted
    /// up from this object's own SpriteRenderer order, so that renderer must exist when
    /// machineSprite is set; the boxes are then sorted by their positions from the description.
    /// </summary>
    public override void SetPositionIso(Vector2 _pos)
    {
        base.SetPositionIso(_pos);

        if (machineSprite)
        {
            AddOffsetLayerToChild(machineSprite.transform, GetComponent<SpriteRenderer>().sortingOrder);
        }
        
        SetSortOrder(boxProduct, _pos, machineDescription.boxProductPos);
        SetSortOrder(boxTrash, _pos, machineDescription.boxWastePos);
    }

    /// <summary>
    /// Runs each frame but acts only in Move mode with exactly one finger down. The touch delta,
    /// converted to iso units and negated, builds up in newPosMachineIsoOffset, so subtracting it
    /// from IsoPos moves the candidate along the drag.
    /// </summary>
    public void MoveMachine()
    {
        if (mode != Mode.Move) return;

        Touch[] touches = Input.touches;

        if (touches.Length == 1)
        {
            if (touches[0].phase == TouchPhase.Moved)
            {
                wasMoved = true;

                Vector2 curTouchDeltaPos = Singleton.Instance.isoWorld.FromScreenToIso(touches[0].deltaPosition);
                float deltaX = (curTouchDeltaPos.x * MACHINE_MOVE_SENSITIVE * Time.deltaTime * -1) * CamController.CalcScreenFactor();
                float deltaY = (curTouchDeltaPos.y * MACHINE_MOVE_SENSITIVE * Time.deltaTime * -1) * CamController.CalcScreenFactor();

                newPosMachineIsoOffset += new Vector2(deltaX, deltaY);

                // Example: IsoPos (5, 5) with an offset of (-0.6, 0) gives 5.6, which rounds to
                // tile (6, 5); smaller offsets round back to the current tile, so nothing moves
                // until the drag reaches about half a tile.
                Vector2 newPosIso = IsoPos - newPosMachineIsoOffset;
                
                newPosIso.x = Mathf.Round(newPosIso.x);
                newPosIso.y = Mathf.Round(newPosIso.y);

                // возможно, необходимо делать перемещение по tile
                Vector3 newPosScreen = Singleton.Instance.isoWorld.ToScreenFromIso2(newPosIso);

                // Only a new tile is tested. Its screen position with the zero-tile offset,
                // shifted by MACHINE_BORDER_OFFSET, must lie right of both left border corners,
                // left of both right corners, above the bottom ones and below the top ones.
                if (newPosIso != IsoPos)
                {
                    // проверяем, не попадает ли объект под рамку на панели
                    newPosScreen = CalcPositionIsoWithZeroTileOffset(newPosIso);
                    if ((newPosScreen.x + MACHINE_BORDER_OFFSET >= Singleton.Instance.camController.leftBotBorder.x) &&
                        (newPosScreen.y + MACHINE_BORDER_OFFSET >= Singleton.Instance.camController.leftBotBorder.y) &&
                        (newPosScreen.x + MACHINE_BORDER_OFFSET >= Singleton.Instance.camController.leftTopBorder.x) &&
                        (newPosScreen.y + MACHINE_BORDER_OFFSET <= Singleton.Instance.camController.leftTopBorder.y) &&
                        (newPosScreen.x + MACHINE_BORDER_OFFSET <= Singleton.Instance.camController.rightTopBorder.x) &&
                        (newPosScreen.y + MACHINE_BORDER_OFFSET <= Singleton.Instance.camController.rightTopBorder.y) &&
                        (newPosScreen.x + MACHINE_BORDER_OFFSET <= Singleton.Instance.camController.rightBotBorder.x) &&
                        (newPosScreen.y + MACHINE_BORDER_OFFSET >= Singleton.Instance.camController.rightBotBorder.y))
                    {

                        // Accepted: move, recheck the place, recolor, and drop the built-up
                        // offset; a rejected tile leaves the offset growing.
                        SetPositionIso(newPosIso);
                        bool placeIsFree = CheckFreePlace();
                        SetBackgroundTileColorMoveMode(placeIsFree);
                        newPosMachineIsoOffset = new Vector2();
                    }
                }

            }

            // Edge panning runs every frame while the finger stays down after any drag, even when
            // the finger is still. Example on a 1080-pixel-wide screen: the band is 150 pixels, so
            // a touch at x = 1000 gives guiDelta.x = -1.8 and one at x = 100 gives +1.8.
            Vector2 guiDelta = Vector2.zero;
            if (wasMoved)
            {
                if (touches[0].position.x > Camera.main.pixelWidth - (Camera.main.pixelWidth / 100 * SCREEN_PART_MOVE_FACTOR))
                {
                    guiDelta.x -= SCREEN_MOVE_DISTANCE;
                }

                if (touches[0].position.x < (Camera.main.pixelWidth / 100 * SCREEN_PART_MOVE_FACTOR))
                {
                    guiDelta.x += SCREEN_MOVE_DISTANCE;
                }

                if (touches[0].position.y > Camera.main.pixelHeight - (Camera.main.pixelHeight / 100 * SCREEN_PART_MOVE_FACTOR))
                {
                    guiDelta.y -= SCREEN_MOVE_DISTANCE;
                }

                if (touches[0].position.y < (Camera.main.pixelHeight / 100 * SCREEN_PART_MOVE_FACTOR))
                {
                    guiDelta.y += SCREEN_MOVE_DISTANCE;
                }

                if (guiDelta != Vector2.zero)
                {
                    Singleton.Instance.camController.MoveCamDelta(guiDelta);
                }
            }
        }

        // Lifting all fingers ends the drag; with two or more fingers down nothing changes.
        if (touches.Length == 0)
        {
            wasMoved = false;
        }
    }

    public Vector2 GetEmplPos(ManState.ManType _manType)
    {
        MachineState curMachineState = (MachineState)sceneObjectState;
        return curMachineState.GetEmplPos(_manType);
    }

    /// <summary>
    /// Does nothing unless the box is full; the sound plays only when something is emptied.
    /// </summary>
    public void ClearBox(BoxType _boxType)
    {
        if (MachineState.BoxIsFull(_boxType))
        {
            SoundManager.Instance().PlayClearBox();
            MachineState.ClearBox(_boxType);
        }
    }

    /// <summary>
    /// A full box blinks only while the machine is doing an order, so full boxes on a machine with
    /// no order stay still.
    /// </summary>
    public void ViewAlarms()
    {
        bool enableAlarmProduct = (MachineState.BoxIsFull(BoxType.Product) && MachineState.IsDoingOrder());

        if (colorBlinkBoxProduct.Enable != enableAlarmProduct)
        {
            colorBlinkBoxProduct.Enable = enableAlarmProduct;
        }

        bool enableAlarmTrash = (MachineState.BoxIsFull(BoxType.Trash) && MachineState.IsDoingOrder());
        if (colorBlinkBoxTrash.Enable != enableAlarmTrash)
        {
            colorBlinkBoxTrash.Enable = enableAlarmTrash;
        }
    }

    /// <summary>
    /// Order matters: the drag moves the machine first, InitView then rebuilds the view and creates
    /// any missing blinks, and ViewAlarms uses those blinks.
    /// </summary>
    protected override void Update()
    {
        MoveMachine();
        InitView();
        ViewAlarms();

        base.Update();
    }

    /// <summary>
    /// Each ColorBlink is added once and kept; the three machine blinks are set to also update
    /// child objects.
    /// </summary>
    public void InitColorBlinks()
    {
        if (!colorBlinkBoxProduct)
        {
            colorBlinkBoxProduct = boxProduct.AddComponent<ColorBlink>();
            colorBlinkBoxProduct.InitAsAlarm();
        }

        if (!colorBlinkBoxTrash)
        {
            colorBlinkBoxTrash = boxTrash.AddComponent<ColorBlink>();
            colorBlinkBoxTrash.InitAsAlarm();
        }

        if (colorBlinkMachineBroken == null)
        {
            colorBlinkMachineBroken = MachineSprite.AddComponent<ColorBlink>();
            colorBlinkMachineBroken.updateChildren = true;
            colorBlinkMachineBroken.InitAsAlarm();
        }

        if (colorBlinkMachineSelectMode == null)
        {
            colorBlinkMachineSelectMode = MachineSprite.AddComponent<ColorBlink>();
            colorBlinkMachineSelectMode.updateChildren = true;
            colorBlinkMachineSelectMode.InitAsGreen(200);
        }

        if (colorBlinkMachineFullDegradation == null)
        {
            colorBlinkMachineFullDegradation = MachineSprite.AddComponent<ColorBlink>();
            colorBlinkMachineFullDegradation.updateChildren = true;
            colorBlinkMachineFullDegradation.InitAsBlue();
        }

    }

    /// <summary>
    /// Unlike the fallbacks in SetBoxSprite, this overwrites inspector-assigned sprites too.
    /// </summary>
    protected void InitBoxSprites()
    {
        boxEmptySprite = Singleton.Instance.uiManager.boxEmptySprite;
        boxFullProductSprite = Singleton.Instance.uiManager.boxFullProductSprite;
        boxFullTrashSprite = Singleton.Instance.uiManager.boxFullTrashSprite;
    }

    /// <summary>
    /// The animator is taken from the inspector field, not from this object's own component, and
    /// the blinks exist before the first InitView.
    /// </summary>
    protected override void Start()
    {
        base.Start();

        animator = machineAnimator;

        InitColorBlinks();

        newPosMachineIsoOffset = new Vector2();

        InitView();
    }

    /// <summary>
    /// The tap is handled before the base class finishes its touch-up handling.
    /// </summary>
    public override void OnTouchUp()
    {
        OnClick();
        base.OnTouchUp();
    }

    public override bool CreateEventTriggers()
    {
        return true;
    }

    /// <summary>
    /// Taps over UI, or taps that were drags, are ignored. A pending reward takes priority over
    /// every mode, and in Move mode a tap does nothing.
    /// </summary>
    public void OnClick()
    {
        if ((!IsPointerOverUIObject()) && (!IsMoveTouch()))
        {
        	if (rewardIsActive)
        	{
        		MachineState.CommitProfit();
        		// If profit stays nonzero after CommitProfit, the next InitView starts the reward
        		// animation again, since only the flag was cleared.
        		ResetReward();
        		this.RewardController.RunHideAnimation();
        	}
        	else{     
	            switch (mode)
	            {
	                case Mode.None:
	                    {
	                        // While order selection is running, a tap in None mode is ignored.
	                        // Otherwise one tap empties at most one box, product before trash, and
	                        // opens the state window only when neither needs emptying.
	                        if (!OrderSelectMode.Instance.IsRunned)
	                        {
	                            if (MachineState.BoxIsFull(MachineController.BoxType.Product) && MachineState.IsDoingOrder())
	                            {
	                                SoundManager.Instance().PlayClearBox();
	                                MachineState.ClearBox(MachineController.BoxType.Product);
	                            }
	                            else if (MachineState.BoxIsFull(MachineController.BoxType.Trash) && MachineState.IsDoingOrder())
	                            {
	                                SoundManager.Instance().PlayClearBox();
	                                MachineState.ClearBox(MachineController.BoxType.Trash);
	                            }
	                            else
	                            {
	                                WindowMachineStateController.Instance().ShowState(this);
	                            }
	                        }
	
	                        break;
	                    }
	
	                case Mode.Select:
	                    {
	                        // Leaves Select mode, removing the highlight, before passing this
	                        // machine's state to the order selection.
	                        SelectMode(false);
	                        OrderSelectMode.Instance.SelectMachine((MachineState)sceneObjectState);
	                        break;
	                    }
	            }
        	}
        }
    }

    /// <summary>
    /// Work shows only while the status is Work and the attached worker's actionState equals the
    /// shared Work value 5; a missing or walking worker leaves the machine Idle. Statuses not
    /// matched here also give Idle.
    /// </summary>
    protected int GetCurrentAnimation()
    {
        int retVal = (int)ActionState.Idle;
        if (MachineState.CurStatus == MachineState.Status.Work)
        {
            ManState workerMan = this.MachineState.GetEmplState(ManState.ManType.Worker);
            if (workerMan != null)
            {
                if (workerMan.actionState == (int)WorkerController.ActionState.Work)	
                {
                    retVal = (int)ActionState.Work;
                }
            }
        }
        else if (MachineState.CurStatus == MachineState.Status.Broke)
        {
            retVal = (int)ActionState.Broken;
        }
        else if (MachineState.CurStatus == MachineState.Status.FullDegradation)
        {
            retVal = (int)ActionState.FullDegradation;
        }

        return retVal;
    }

	/// <summary>
	/// Reads the actionState stored on the scene state, not CurStatus, and creates the blinks first
	/// if needed.
	/// </summary>
	public void InitFullDegradationView()
    {
    	bool enable = (sceneObjectState.actionState == (int)MachineController.ActionState.FullDegradation);
    	InitColorBlinks();
    	if (colorBlinkMachineFullDegradation.Enable != enable)
        {
            colorBlinkMachineFullDegradation.Enable = enable;
        }
    }

    /// <summary>
    /// Shown only while a broken machine is being repaired; while visible, its value is refreshed
    /// on every call, and the first show creates the bar.
    /// </summary>
    protected void InitRepairPrgressBarView()
    {
        bool needEnable = (MachineState.IsBroken && MachineState.IsRepaired);

        if (repairProgressBarIsActive != needEnable)
        {
            repairProgressBarIsActive = needEnable;
            RepairProgressBar.gameObject.SetActive(repairProgressBarIsActive);
        }

        if (repairProgressBarIsActive)
        {
            RepairProgressBar.Value = MachineState.RepairProgressPercent(false);
        }
    }

    /// <summary>
    /// Each step compares derived state with what is drawn, so calling this every frame changes the
    /// view only on change, apart from SetAnimation and the progress value, which are set on each
    /// call.
    /// </summary>
    public void InitView()
    {
        InitBoxesView();
        InitBrokenView();
        SetAnimation(GetCurrentAnimation());
        InitRepairPrgressBarView();
        InitProfitAnimation();
        InitFullDegradationView();
    }

    /// <summary>
    /// True if any of the three profit amounts is positive.
    /// </summary>
    public bool HasProfit()
    {
        return ((MachineState.ProfitRub > 0) || (MachineState.ProfitGold > 0) || (MachineState.ProfitExp > 0));
    }

    public void ResetReward()
    {
        rewardIsActive = false;
    }

    /// <summary>
    /// Starts the animation only on the change from no reward to reward; it never clears
    /// rewardIsActive, and only ResetReward does.
    /// </summary>
    public void InitProfitAnimation()
    {
        bool needEnable = HasProfit();
        if (needEnable && (rewardIsActive != needEnable))
        {
            rewardIsActive = needEnable;
            this.RewardController.RunRewardAnimation();
        }
    }

    /// <summary>
    /// Gives each SpriteRenderer in the subtree an order of _offset + _lvl - 1, where _lvl rises by
    /// one per visited sibling and is passed down. Example with offset 10: root 10, first child 11,
    /// second child 12, and the first child's own child also 12.
    /// </summary>
    protected void AddOffsetLayerToChild(Transform _child, int _offset, int _lvl=1)
    {
        SpriteRenderer childSpriteRenderer = _child.gameObject.GetComponent<SpriteRenderer>();
        if (childSpriteRenderer)
        {
            childSpriteRenderer.sortingOrder = _offset + _lvl - 1;
        }

        foreach (Transform childTransform in _child.transform)
        {
            _lvl++;
            AddOffsetLayerToChild(childTransform, _offset, _lvl);
        }
    }
}
