using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// функциональность инициализатора плиток для ScrollRect-списка
public class WindowTileIniter : MonoBehaviour {
	// константа для пустого цвета (прозрачный)
	public const string EMPTY_COLOR = "FFFFFF00";
	// константа для дефолтного цвета
	public const string DEFAULT_COLOR = "FFFFFF33";
	// константа с именем дочернего UI-текста
	public const string TEXT_UINAME = "Text";
	// константа с дефолтным значением формата для цены
	public const string DEFAULT_PRICE_STR_FORMAT = "0";
	// описатель объекта окна, для создания которого используется данный инициализатор
	public ItemDescription itemDescription;
	// состояние объекта окна, для создания которого используется данный инициализатор (опционально)
	public SceneObjectState sceneObjectState;
	// список загруженный из ресурсов иконок спрайтов
	private Dictionary<string, Sprite> itemIconSpriteList;
	// ссылка на контроллер родительского окна
	protected WindowController windowController;
	// трансформ RectTransform плитки	
	protected RectTransform rectTransform;
	// оригинальное значение size delta от иконки товара (RectTransform)
	protected Vector3 sizeDeltaSaved = Vector3.zero;

	// получить контроллер родительского окна
	public WindowController ParentWindowController {
		get { return windowController; }
	}
	// получить RectTransform плитки
	protected RectTransform RectTransformGO {
		// Lazily caches the tile's own RectTransform on first access, so InScreenV does not look
		// it up every frame.
		get {
			if(!rectTransform)
				rectTransform = gameObject.GetComponent<RectTransform>();
			return rectTransform;
		}
	}

	// инициализация инициализатора плитки	
	public virtual void Reset() {
	}

	// закрыть родительское окно
	public void CloseParentWindow() {
		if(windowController)
			windowController.CloseWindow();
	}

	// задать контроллер родительского окна
	public void SetWindowController(WindowController _windowController) {
		windowController = _windowController;
	}

	// получить спрайт иконки из списка (если не загружен до этого, то будет загружен из ресурсов
	public Sprite GetItemIconFromList(string _spriteFileName) {
		// проверить список на null
		if(itemIconSpriteList == null)
			itemIconSpriteList = new Dictionary<string, Sprite>();
		// получить загруженную иконку спрайта
		Sprite sprite;
		// если есть в списке
		if(itemIconSpriteList.ContainsKey(_spriteFileName))
			sprite = itemIconSpriteList[_spriteFileName];
		else {
			// A missing sprite is cached too, so a name that fails to load is only tried once per
			// tile.
			sprite = itemDescription.LoadShopIconSprite(_spriteFileName);
			itemIconSpriteList[_spriteFileName] = sprite;
		}
		return sprite;
	}

	// установить текст в UI-кнопке	
	public virtual void SetTextButton(Button _button, string _txt) {
		// Assumes the button has a direct child named TEXT_UINAME.
		Text text = _button.transform.Find(TEXT_UINAME).GetComponent<Text>();
		if(text)
			text.text = _txt;
	}
	// статическая версия метода
	public static void SetTextButtonStc(Button _button, string _txt) {
		Text text = _button.transform.Find(TEXT_UINAME).GetComponent<Text>();
		if(text)
			text.text = _txt;
	}

	// получить текст из UI-кнопки	
	public static string GetTextButton(Button _button) {
		// An empty string is returned when the child has no Text component, which IsLockButtonTxt
		// treats as unlocked.
		string result = string.Empty;
		Text text = _button.transform.Find(TEXT_UINAME).GetComponent<Text>();
		if(text)
			result = text.text;
		return result;
	}

	// установить спрайт в UI-Иконку из ресурсов c  фактором смены размера
	public void SetSpriteImage(Image _image, string _fullIconFileName, float _sizeFactor = 1f) {
		Sprite sprite = ResourceManager.Instance.GetSprite(_fullIconFileName);
		_image.sprite = sprite;
		bool needScale = true;
		if(itemDescription != null)
			needScale = itemDescription.ScaleIcon();
		RectTransform imageRectTransform = (RectTransform)_image.transform;
		if(needScale) {
			// The prefab size is captured once, on the first scaled call, so a reused tile can
			// restore it when a later item must not be scaled.
			if(sizeDeltaSaved == Vector3.zero)
				sizeDeltaSaved = imageRectTransform.sizeDelta;
			// The image is sized from the sprite's pixel rect, e.g. a 64x40 sprite with factor 1.5
			// becomes 96x60.
			imageRectTransform.sizeDelta = new Vector2(sprite.rect.width * _sizeFactor, sprite.rect.height * _sizeFactor);
		} else {
			if(sizeDeltaSaved != Vector3.zero)
				imageRectTransform.sizeDelta = sizeDeltaSaved;
		}
	}

	// проверка описателя объекта окна
	public void CheckItemDescription() {
		if(itemDescription == null)
			Debug.LogError("itemDescription для ShopTileIniter не инициализирован");
	}

	// инициализация инициализатора плитки
	public virtual void Init() {
		CheckItemDescription();
	}

	// проверки текста цены на равенство "0" (как признак недоступности)
	public static bool IsLockButtonTxt(string _txt) {
		// Only the exact text "0" counts as locked, so prices must be formatted with
		// DEFAULT_PRICE_STR_FORMAT for a zero price to match.
		return _txt == "0";
	}

	// установить дефолтный цвет плитки
	public void SetTileColor(string _color = DEFAULT_COLOR) {
		gameObject.GetComponent<Image>().color = Singleton.ParseHexStringColor(_color);
	}

	// инициализация плитки
	protected virtual void Start() {
		CheckItemDescription();
	}

	// обработка плитки
	protected virtual void Update() {
	}

	// показывает сообщение главного инженера из окна по данной плитке
	public virtual void ShowMainEngineerMessage(bool _visibleBuyButtons = true) {
		if(itemDescription != null)
			itemDescription.ShowMainEngineerMessage(_visibleBuyButtons);
	}

	// показывает сообщение главного инженера о заказе из окна по данной плитке
	public virtual void ShowMainEngineerMessageFromOrderInfo(OrderDescription _orderDescription, bool _visibleBuyButtons = true) {
		if(itemDescription != null)
			itemDescription.ShowMainEngineerMessageFromOrderInfo(_orderDescription, _visibleBuyButtons);
	}

	// видна ли плитка на экране
	public bool InScreenV() {
		// результат
		bool isInScreenV = true;
		// GetWorldCorners fills the corners in the order bottom-left, top-left, top-right,
		// bottom-right, so index 0 is the bottom edge and index 2 the top edge.
		Vector3[] corners = new Vector3[4];
		RectTransformGO.GetWorldCorners(corners);
		Vector3 bottomLeft = corners[0];
		Vector3 topRight = corners[2];
		// The tile counts as hidden only when its bottom edge is above the screen or its top edge
		// is below it; partially visible tiles stay visible, and horizontal position is ignored.
		if(RectTransformUtility.WorldToScreenPoint(null, bottomLeft).y > Screen.height || RectTransformUtility.WorldToScreenPoint(null, topRight).y < 0)
			isInScreenV = false;
		return isInScreenV;
	}
}
