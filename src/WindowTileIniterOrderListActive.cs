using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Row for an order in progress; the bar turns green while the status is Progress and red for any
/// other status.
/// </summary>
public class WindowTileIniterOrderListActive : WindowTileIniter {
	// размер дочернего UI-текста для больших экранов
	public const int TEXT_SIZE_BIG_SCREEN = 16;

	// текст с описанием заказа
	public Text orderDescriptionText;
	// кнопка информации по заказу
	public Button infoOrderButton;
	// кнопка отмены заказа
	public Button cancelOrderButton;
	// изображение прогрессбара верхнее
	public Image progressbarImageFull;
	// изображение прогрессбара нижнее
	public Image progressbarImageBlank;
	// спрайт полного верхнего прогрессбар зеленый
	public Sprite progressFullGreenSprite;
	// спрайт полного верхнего прогрессбар красный
	public Sprite progressFullRedSprite;
	// спрайт полного нижнего прогрессбар зеленый
	public Sprite progressBlankGreenSprite;
	// спрайт полного нижнего прогрессбар красный
	public Sprite progressBlankRedSprite;

	// состояние заказа объекта окна, для создания которого используется данный инициализатор
	protected OrderActiveState orderActiveState;
	// описатель заказа объекта окна, для создания которого используется данный инициализатор
	protected OrderDescription orderDescription;
	// последний статус прогрессбара
	protected OrderActiveState.Status lastStatus;

	// инициализация плитки
	public override void Init() {
		base.Init();
		// состояние заказа
		orderActiveState = (OrderActiveState) sceneObjectState;
		// описатель заказа
		orderDescription = (OrderDescription) itemDescription;
		// задать текст с description
		orderDescriptionText.text = orderDescription.description;
		// прогрессбар
		progressbarImageFull.fillAmount = orderActiveState.ProgressPartOfOne();
		// наращивание контейнера при необходимости
		RectTransform rTrans = (RectTransform) gameObject.transform;
		// The tile and its text are grown to the text's preferred height, but never shrunk, so a
		// reused tile keeps its larger height.
		if(rTrans.sizeDelta.y < orderDescriptionText.preferredHeight) {
			Vector2 sizeDelta = rTrans.sizeDelta;
			sizeDelta.y = orderDescriptionText.preferredHeight + 0.1f;
			rTrans.sizeDelta = sizeDelta;
			rTrans = (RectTransform) orderDescriptionText.gameObject.transform;
			sizeDelta = rTrans.sizeDelta;
			sizeDelta.y = orderDescriptionText.preferredHeight + 0.1f;
			rTrans.sizeDelta = sizeDelta;
		}
		// текст для больших экранов
		if(UIManager.IsBigScreen())
			orderDescriptionText.fontSize = TEXT_SIZE_BIG_SCREEN;
		// регистрируем callback в UI-кнопках
		infoOrderButton.onClick.RemoveAllListeners();
		// Listeners are cleared before being added, so re-initializing a pooled tile does not add
		// duplicate handlers.
		cancelOrderButton.onClick.RemoveAllListeners();
		// подробнее
		infoOrderButton.onClick.AddListener(
			() => {
				// открыть окно info заказа
				WindowOrdersInfoController.Instance().ShowOrderInfoWindowActive(orderActiveState);
			} 
		);
		// отменить
		cancelOrderButton.onClick.AddListener(
			() => {
				// вывести диалоговое сообщение подтверждения возможности отмены заказа
				Singleton.Instance.orderManager.CancelOrderDialog(orderActiveState);
			} 
		);
	}

	// обработка плитки
	protected override void Update() {
		if(orderActiveState != null) {
			// отображать состояние таймбара
			progressbarImageFull.fillAmount = orderActiveState.ProgressPartOfOne();
			// если данные по статусу изменились, то показать новые данные
			if(lastStatus != orderActiveState.CurStatus) {
				// Sprites are swapped only when the status changes, while the fill is updated
				// every frame.
				progressbarImageFull.sprite = (orderActiveState.CurStatus == OrderActiveState.Status.Process) ? progressFullGreenSprite : progressFullRedSprite;			
				progressbarImageBlank.sprite = (orderActiveState.CurStatus == OrderActiveState.Status.Process) ? progressBlankGreenSprite : progressBlankRedSprite;
				lastStatus = orderActiveState.CurStatus;
			}
		}
	}
}
