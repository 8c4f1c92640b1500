using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Row for an order available to take, with icons showing whether machines, employees and materials
/// are available.
/// </summary>
public class WindowTileIniterOrderListAll : WindowTileIniter {
	// размер дочернего UI-текста для больших экранов
	public const int TEXT_SIZE_BIG_SCREEN = 16;

	// описатель заказа, отображаемого в инициализаторе
	protected OrderDescription orderDescription;
	// текст с именем заказчика
	public Text custNameText;
	// текст с описанием от заказчика
	public Text orderDescriptionText;
	// текст с профит от заказа
	public Text profitText;
	// кнопка "Взять заказ"
	public Button getOrderButton;
	// иконка основного станка
	public Image validMachineIcon;
	// иконка основного рабочего
	public Image validEmplIcon;
	// иконка наличия материалов
	public Image validMaterialIcon;
	// спрайт разрешения
	public Sprite validIcon;
	// спрайт запрета
	public Sprite invalidIcon;

	// получить спрайт разрешения или запрета
	public Sprite GetValidIcon(bool _value) {
		Sprite result = null;
		if(_value)
			result = validIcon;
		else
			result = invalidIcon;
		return result;
	}

	// обновить значения спрайтов валидности
	protected void UpdateValidIcons(OrderDescription _orderDescription) {
		// иконограмма станков
		validMachineIcon.sprite = GetValidIcon(_orderDescription.MachinesIsAivailable());
		// иконограмма рабочих
		validEmplIcon.sprite = GetValidIcon(_orderDescription.EmplsIsAivailable());
		// иконограмма материалов
		validMaterialIcon.sprite = GetValidIcon(_orderDescription.MaterialsIsAivailable());
	}

	// инициализация плитки
	public override void Init() {
		base.Init();
		// описатель заказа
		orderDescription = (OrderDescription) itemDescription;
		// имя заказчика
		custNameText.text = orderDescription.custName;
		// описание для заказчика
		orderDescriptionText.text = orderDescription.description;
		// текст с значениями профита
		profitText.text = UIManager.BuildProfitOrderTextMultiColor(orderDescription, " / ");
		// недоступность станков, диадпазонов, материалов
		UpdateValidIcons(orderDescription);
		// текст для больших экранов
		if(UIManager.IsBigScreen()) {
			custNameText.fontSize = TEXT_SIZE_BIG_SCREEN;
			orderDescriptionText.fontSize = TEXT_SIZE_BIG_SCREEN;
		}
		// регистрируем callback в UI-кнопках
		getOrderButton.onClick.RemoveAllListeners();
		// The take button only opens the order info window; taking the order happens there.
		getOrderButton.onClick.AddListener(
			() => {
				// открыть окно infoItem
				WindowOrdersInfoController.Instance().ShowOrderInfoWindowAll(orderDescription);
			} 
		);
		// указывать на первый заказ
		AlarmTakeButton(true);
	}

	// обновить состояние валидности
	public void UpdateStateAvailable() {
		OrderDescription descr = (OrderDescription) itemDescription;
		UpdateValidIcons(descr);
	}

	// включить мигание кнопки "Взять заказ" для первого заказа, если задан флаг
	public void AlarmTakeButton(bool _value) {
		// The blink is turned off for the first order in every case, but turned on only while the
		// take-order education target is active.
		if(orderDescription != null && orderDescription.IsFirstOrder()) {
			if(!_value || 
				(Singleton.Instance.gameDataManager.educationIsActive && PlayersTargetState.TargetIsActive(PlayersTargetState.TargetType.EduTakeOrder)))
					ColorBlink.Activate4Object(getOrderButton.gameObject, _value, true);
		}
	}

	// обновить состояние валидности всех активных окон покупки в ScrollRect
	public static void UpdateStateAvailableAllActive() {
		// для всех плиток заказов
		WindowTileIniterOrderListAll[] tiles = GameObject.FindObjectsOfType<WindowTileIniterOrderListAll>();
		// Refreshes every loaded tile of this type, including inactive ones only if
		// FindObjectsOfType returns them; it is a full scene search, so it is not meant for
		// per-frame use.
		foreach(WindowTileIniterOrderListAll tile in tiles) {
			tile.UpdateStateAvailable();
		}
	}
}
