using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Row for one requirement of an order: an item, a material, or employees with engineers counted
/// separately.
/// </summary>
public class WindowTileIniterOrderInfoItem : WindowTileIniter {
	// цвет текста с достаточным кол-вом ресурсов
	public const string VALID_COLOR = "00740fFF";
	// цвет текста с недостаточным кол-вом ресурсов
	public const string INVALID_COLOR = "FF2F2FFF";
	// цвет obtline к тексту с недостаточным кол-вом ресурсов
	public const string INVALID_COLOR_OUTLINE = "FF0000FF";
	// цвет текста (содержащий кол-во имеющихся ресурсов при достаточном их кол-ве
	public const string TEXT_VALID_COLOR = "008401FF";
	// иконка продукта
	public Image productIcon;
	// текст с количеством
	public Text itemCountText;
	// описатель заказа
	public OrderDescription orderDescription;
	// потребное кол-во
	protected int neededQty;
	// кол-во доступное
	protected int availableQty;
	// потребное кол-во с учетом обслуживания станков
	protected int neededQtyEngineerByMachineService;
	// кол-во доступное с учетом обслуживания станков
	protected int availableQtyEngineerByMachineService;

	// заказ на выполнении
	protected bool IsActiveOrder() {
		// For an active order only the needed quantity is shown, with no availability coloring.
		return orderDescription.IsActive();
	}

	// пересчитать кол-ва
	protected void CalcQty() {
		// если описатель является рабочим
		if(ItemDescriptionIsEngineer()) {
			// кол-во потребное
			neededQty = orderDescription.GetNeededEmpls(ManState.ManType.Engineer);
			// кол-во потребное с учетом обслуживания станков
			neededQtyEngineerByMachineService = orderDescription.GetNeededEmpls(ManState.ManType.Engineer, true);
			// узнать кол-во доступных рабочих
			availableQty = orderDescription.CountManAvailable((ManDescription) itemDescription);
			// узнать кол-во доступных рабочих с учетом обслуживания станков
			availableQtyEngineerByMachineService = orderDescription.CountManAvailable((ManDescription) itemDescription, false);
			// если доступных рабочих больше чем надо
			if(availableQty > neededQty)
				availableQty = neededQty;
			// если доступных рабочих больше чем надо с учетом обслуживания станков
			if(availableQtyEngineerByMachineService > neededQtyEngineerByMachineService)
				availableQtyEngineerByMachineService = neededQtyEngineerByMachineService;
		}else {
			// кол-во потребное
			neededQty = orderDescription.GetNeededQtyItem(itemDescription);
			// если не активный заказ (будет активен при нехватке ресурсов)
			if(!IsActiveOrder()) {
				// кол-во доступное
				availableQty = orderDescription.CountItemAvailable(itemDescription);
				// Available quantity is capped at the needed quantity, so the "x/y" text never
				// shows more than required.
				if(availableQty > neededQty)
					availableQty = neededQty;
			}
		}
	}

	// описатель является рабочим
	protected bool ItemDescriptionIsEngineer() {
		// рез-тат
		bool isEngineer = false;
		// объект является описателем рабочего
		if(itemDescription.GetType() == typeof(ManDescription)) {
			// узнать тип рабочего
			ManDescription manDescription = (ManDescription) itemDescription;
			// The type is compared exactly, so a subclass of ManDescription is not counted as an
			// engineer.
			isEngineer = manDescription.ManType == ManState.ManType.Engineer;
		}
		return isEngineer;
	}

	// получить строку с кол-вом
	protected string GetCountText() {
		string countText = string.Empty;
		// для активного заказа
		if(IsActiveOrder()) {
			// для рабочего с учетом обслуживания станков
			if(ItemDescriptionIsEngineer())
				countText = Singleton.Int2Str(neededQtyEngineerByMachineService);
			else
				countText = Singleton.Int2Str(neededQty);
		// ... иначе не активный заказ
		}else {
			// для рабочего
			if(ItemDescriptionIsEngineer()) {
				// A positive shortage means some of the needed engineers are missing.
				int shortageEmpl = neededQty - availableQty;
				// "укороченный" (с учетом дефицита) кол-во собственно технологов
				int realEmplCount = 0;
				// если дефицитных рабочих <= 0, то показывать "полное" кол-во
				if(shortageEmpl <= 0) {
					// When enough engineers are available, the full count including machine
					// service is shown.
					realEmplCount = neededQtyEngineerByMachineService;
				}else {
					// считаем что в одного старшего включены 3 обычных рабочих, округляем вверх,
					// получаем кол-во комплектов
					int missedEngineer = Mathf.CeilToInt((float)shortageEmpl / HRManager.ENGINEER_MACHINE_SERVICE);
					// "доступное" кол-во рабочих с учетом обслуживания станков минус потребное кол-во технологов
					realEmplCount = neededQtyEngineerByMachineService - missedEngineer;
				}
				// Example: 10 needed, 6 available gives a shortage of 4, ceil(4/3)=2 kits missing,
				// so with 8 needed for service the text reads "6/8".
				countText = string.Format("{0}/{1}", Singleton.Int2Str(realEmplCount), Singleton.Int2Str(neededQtyEngineerByMachineService));
			}else
				countText = string.Format("{0}/{1}", Singleton.Int2Str(availableQty), Singleton.Int2Str(neededQty));
		}
		return countText;
	}

	// инициализация плитки
	public override void Init() {
		base.Init();
		// пересчитать кол-ва
		CalcQty();
		// определить иконку товара
		SetSpriteImage(productIcon, itemDescription.FullIconFileName());
		// определить строку с кол-вом товара, задать outline и цвет
		itemCountText.text = GetCountText();
		if(!IsActiveOrder()) {
			// Coloring applies only to inactive orders; an active tile keeps its current colors.
			if(availableQty < neededQty) {
				gameObject.GetComponent<Outline>().effectColor = Singleton.ParseHexStringColor(INVALID_COLOR_OUTLINE);
				itemCountText.color = Singleton.ParseHexStringColor(INVALID_COLOR);
			}else {
				gameObject.GetComponent<Outline>().effectColor = Singleton.ParseHexStringColor(VALID_COLOR);
				itemCountText.color = Singleton.ParseHexStringColor(TEXT_VALID_COLOR);
			}
		}
	}

	// показывает сообщение главного инженера из окна по данной плитке
	public override void ShowMainEngineerMessage(bool _visibleBuyButtons =  true) {
		// кнопки покупки видны, если это не спецпредложение или это текущий станок спецпредложения
		bool visibleBuyButtons = !itemDescription.isSpecOffer || (itemDescription.isSpecOffer && Singleton.Instance.gameDataManager.specOfferManager.IsCurrentMachine((MachineDescription) itemDescription));
		// The buy-button visibility is computed here and the incoming argument is ignored; the
		// cast to MachineDescription is reached only for spec offers.
		base.ShowMainEngineerMessageFromOrderInfo(orderDescription, visibleBuyButtons);
	}
}
