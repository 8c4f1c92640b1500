using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Employee row that refreshes every frame; icon, level and salary text are rebuilt only when the
/// employee's level changes.
/// </summary>
public class WindowTileIniterEmplList : WindowTileIniter {
	// размер дочернего UI-текста для больших экранов
	public const int TEXT_SIZE_BIG_SCREEN = 16;

	// иконка рабочего
	public Image emplIcon;
	// текст с уровнем рабочего
	public Text lvlText;
	// текст с возрастом рабочего
	public Text ageText;
	// текст со статусом рабочего
	public Text statusText;
	// текст с окладом рабочего
	public Text salaryText;
	// прогрессбар
	public Image progressbarImage;
	// кнопка апгрейда уровня
	public Button lvlUpButton;
	// кнопка оплаты зарплаты
	public Button paySalaryButton;
	// кнопка увольнения
	public Button leaveButton;
	// золотой спрайт кнопки оплаты за золото
	public Sprite spritePaySalaryGoldEnable;
	// золотой спрайт кнопки оплаты за золото (задизейбленный)
	public Sprite spritePaySalaryGoldDisable;
	// золотой спрайт кнопки оплаты за золото (нажатый)
	public Sprite spritePaySalaryGoldPressed;
	// рублевый спрайт кнопки оплаты за рубли
	public Sprite spritePaySalaryRubEnable;
	// рублевый спрайт кнопки оплаты за рубли (задизейбленный)
	public Sprite spritePaySalaryRubDisable;
	// рублевый спрайт кнопки оплаты за рубли (нажатый)
	public Sprite spritePaySalaryRubPressed;

	// ---- поля -----
	// валюта з/п
	protected Singleton.Currency salaryCurrency;
	// ссылка на описатель рабочего
	private ManDescription manDescription;
	// ссылка на состояние рабочего
	private ManState manState;
	// текущий уровень
	private int curLvl = -1;

	// инициализация инициализатора плитки
	public override void Reset() {
		base.Reset();
		// -1 matches no real level, so the next UpdateControls rebuilds the level-dependent views.
		curLvl = -1;
	}

	// обновить представление контролов
	public void UpdateControls() {
		// если изменился уровень рабочего
		if(curLvl != manState.lvl) {
			// узнать описатель рабочего
			manDescription = manState.ManDescription;
			// задать уровень
			SetSpriteImage(emplIcon, manDescription.FullIconFileName(), 0.9f);
			// Runs only when the level changes; the employee description is re-read because it
			// depends on the level.
			lvlText.text = manDescription.TileTxt();
			// задать з/п
			salaryText.text = manDescription.SalaryText();
			// сохранить уровень для проверки
			curLvl = manState.lvl;
		}
		// возраст
		ageText.text = manState.Age.ToString(DEFAULT_PRICE_STR_FORMAT);
		// состояние
		statusText.text =  manState.GetWorkState4EmplListWindow().ToDescription();
		// прогрессбар опыта
		progressbarImage.fillAmount = manState.CalcExpValuePartOfOne();
		// возможность апгрейда уровня
		lvlUpButton.interactable = manState.lvl < ManState.MAX_EMPL_LVLUP && progressbarImage.fillAmount >= 1;
		// возможность оплаты з/п
		paySalaryButton.interactable = manState.SalaryDebt > 0;
		// возможность увольнения
		ManState.WorkState wState = manState.GetWorkState4EmplListWindow();
		// Dismissal is allowed only for an employee who is free or only awaiting salary and who
		// holds no orders.
		leaveButton.interactable = (wState == ManState.WorkState.Idle || wState == ManState.WorkState.NeedPaySalary) && manState.CountOrders() == 0;
	}

	// инициализация плитки
	public override void Init() {
		// Requires itemDescription to be a ManDescription and sceneObjectState to be a ManState,
		// or the casts below throw.
		base.Init();
		// описатель рабочего
		manDescription = (ManDescription) itemDescription;
		// состояние рабочего
		manState = (ManState) sceneObjectState;
		// определить спрайты для кпонок з/п по валюте
		if(salaryCurrency != manDescription.salaryCurrency) {
			// за золото
			if(manDescription.salaryCurrency == Singleton.Currency.Gold) {
				// The button sprites are swapped only when the currency differs from the last one
				// applied, so a reused tile keeps its sprites when the currency is unchanged.
				paySalaryButton.image.sprite = spritePaySalaryGoldEnable;
				// SpriteState is a struct, so it is copied, edited and assigned back; editing the
				// property directly would not compile.
				SpriteState paySalaryButtonSpriteState = paySalaryButton.spriteState;
				paySalaryButtonSpriteState.disabledSprite = spritePaySalaryGoldDisable;
				paySalaryButtonSpriteState.pressedSprite = spritePaySalaryGoldPressed;
				paySalaryButton.spriteState = paySalaryButtonSpriteState;
			}else
			// за рубли
			if(manDescription.salaryCurrency == Singleton.Currency.RUB) {
				paySalaryButton.image.sprite = spritePaySalaryRubEnable;
				SpriteState paySalaryButtonSpriteState = paySalaryButton.spriteState;
				paySalaryButtonSpriteState.disabledSprite = spritePaySalaryRubDisable;
				paySalaryButtonSpriteState.pressedSprite = spritePaySalaryRubPressed;
				paySalaryButton.spriteState = paySalaryButtonSpriteState;
			}
			// сохранить 
			salaryCurrency = manDescription.salaryCurrency;
		}
		// The views are filled before the buttons are wired, so the first frame already shows
		// correct interactability.
		UpdateControls();
		// регистрируем callback в UI-кнопках
		lvlUpButton.onClick.RemoveAllListeners();
		// Old listeners are cleared because Init may run again on a reused tile, and a second
		// AddListener would fire the action twice.
		paySalaryButton.onClick.RemoveAllListeners();
		leaveButton.onClick.RemoveAllListeners();
		// подвыстить уровень
		lvlUpButton.onClick.AddListener(manState.LvlUpDialog);
		// оплатить з/п
		paySalaryButton.onClick.AddListener(
			() => {
				manState.PaySalary();
			} 
		);
		// уволить
		leaveButton.onClick.AddListener(
			() => {
				// показываем info-диалоговое сообщение
				InfoActionDialogController.Instance().ShowDialog("Вы действительно хотите уволить сотрудника?", "Да", "Нет", manState.Leave);
			} 
		);
		// показать подсказку по окну списка рабочих
		PlayersTargetHintManager.ShowHint(PlayersTargetHintManager.HintType.EmplListWindowInfo);
	}

	// обновление плитки
	protected override void Update() {
		base.Update();
		// обновляем отображаемые данные
		UpdateControls();
	}
}
