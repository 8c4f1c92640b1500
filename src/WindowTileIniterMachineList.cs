using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Machine row; a machine with no workshop is treated as being in storage.
/// </summary>
public class WindowTileIniterMachineList : WindowTileIniter {
	// уровень дегродации, после которого включается аларм
	public const float DEGRADATION_ALARM_VALUE = 0.9f;

	// иконка станка
	public Image machineIcon;
	// текст с типом станка
	public Text typeOfMachineText;
	// текст с номером цеха
	public Text workshopNumText;
	// текст со статусом станка
	public Text statusText;
	// иконка ящика
	public Image boxImage;
	// прогрессбар деградации БАЗА
	public Image degradationProgressBackgroundImage;
	// прогрессбар деградации ПОЛНЫЙ
	public Image degradationProgressFullImage;
	// текст унровня деградации в %
	public Text degradationText;
	// кнопка управління
	public Button manageButton;
	// текст кнопки управління
	public Text manageButtonText;
	// спрайт с иконкой заполненного ящика с продукцией
	public Sprite productFullBoxSprite;
	// спрайт с иконкой заполненного ящика с отходами
	public Sprite trashFullBoxSprite;
	// иконка полной фона для степени деградации < допустимой
	public Sprite degradationProgressLowBackgroundSprite;
	// иконка полного прогресара для степени деградации < допустимой
	public Sprite degradationProgressLowFullSprite;
	// иконка полной фона для степени деградации = допустимой
	public Sprite degradationProgressAlarmBackgroundSprite;
	// иконка полного прогресара для степени деградации = допустимой
	public Sprite degradationProgressAlarmFullSprite;

	// состояние станка объекта окна, для создания которого используется данный инициализатор
	protected MachineState machineState;
	// описатель станка объекта окна, для создания которого используется данный инициализатор
	protected MachineDescription machineDescription;
	// id цеха, где находится станок
	protected string workshopId = string.Empty;

	// инициализация инициализатора плитки
	public override void Init() {
		// Requires MachineState and MachineDescription objects behind the base fields.
		base.Init();
		// состояние станка
		machineState = (MachineState) sceneObjectState;
		// описатель станка
		machineDescription = (MachineDescription) itemDescription;
		// определить иконку станка
		SetSpriteImage(machineIcon, machineDescription.FullIconFileName());
		// определить текст под типом станка
		typeOfMachineText.text = machineDescription.TileTxt();
		// определить номер цеха
		workshopNumText.text = WorkshopNumStr();
		// текст кнопки управления
		manageButtonText.text = GetManageButtonText();
		// обновление динамических частей данных
		UpdateDynamicDataView();
	}

	// получить текст статуса
	public string GetStatusText() {
		// результат
		string statusTxt = string.Empty;
		// находится ли станок на складе
		if(MachineInStore())
			statusTxt = "На складе";
		else
			statusTxt = WindowMachineStateController.GetMachineStateTxt(machineState);
		return statusTxt;
	}

	// получить текст кнопки управления
	public string GetManageButtonText() {
		// результат
		string buttonStr = "Управление";
		// находится ли станок на складе
		if(MachineInStore())
			buttonStr = "Склад";
		return buttonStr;
	}

	// находится ли станок на складе
	public bool MachineInStore() {
		// workshopId is empty until WorkshopNumStr finds the machine in a workshop, so this reads
		// correctly only after Init.
		return workshopId == string.Empty;
	}

	// инициализация иконки ящика
	public void InitBoxIconView() {
		// если ящик не пуст
		if(machineState.BoxIsFull(MachineController.BoxType.Product) && !MachineInStore()) {
			// если иконка ящика не активна, активировать
			if(!boxImage.gameObject.activeSelf)
				boxImage.gameObject.SetActive(true);
			// если иконка не иконка ящика с продукцией
			if(boxImage.sprite != productFullBoxSprite)
				// отобразить ящик с продукцией
				boxImage.sprite = productFullBoxSprite;
		}else if(machineState.BoxIsFull(MachineController.BoxType.Trash) && !MachineInStore()) {
			// если иконка ящика не активна, активировать
			if(!boxImage.gameObject.activeSelf)
				boxImage.gameObject.SetActive(true);
			// если иконка не иконка ящика с отходами
			if(boxImage.sprite != trashFullBoxSprite)
				// отобразить ящик с отходами
				boxImage.sprite = trashFullBoxSprite;
		}else
			// ... иначе выключить иконку коробки (если она еще активна)
			if(boxImage.gameObject.activeSelf)
				boxImage.gameObject.SetActive(false);
	}

	// инициализация иконки деградации
	public void InitDegradationInfoView() {
		// задать прогрессбар
		degradationProgressFullImage.fillAmount = machineState.DegradationPartOfOne();
		// задать текст
		string degradationTxt = Singleton.Int2PercentStr((int)machineState.DegradationPercent());
		// Text and sprites are assigned only when they change, which avoids rebuilding UI graphics
		// on every frame.
		if(degradationText.text != degradationTxt)
			degradationText.text = degradationTxt;
		// задать спрайты прогрессбаров
		if(machineState.DegradationPartOfOne() >= DEGRADATION_ALARM_VALUE) {
			if(degradationProgressBackgroundImage.sprite != degradationProgressAlarmBackgroundSprite)
				degradationProgressBackgroundImage.sprite = degradationProgressAlarmBackgroundSprite;
			if(degradationProgressFullImage.sprite != degradationProgressAlarmFullSprite)
				degradationProgressFullImage.sprite = degradationProgressAlarmFullSprite;
		}else {
			if(degradationProgressBackgroundImage.sprite != degradationProgressLowBackgroundSprite)
				degradationProgressBackgroundImage.sprite = degradationProgressLowBackgroundSprite;
			if(degradationProgressFullImage.sprite != degradationProgressLowFullSprite)
				degradationProgressFullImage.sprite = degradationProgressLowFullSprite;
		}
	}

	// инициализация иконки статуса
	public void InitStatusView() {
		string statusTxt = GetStatusText();
		if(statusText.text != statusTxt)
			statusText.text = statusTxt;
	}

	// обновление динамических частей данных
	public void UpdateDynamicDataView() {
		// обновление иконки ящика
		InitBoxIconView();
		// обновление иконки деградации
		InitDegradationInfoView();
		// обновление иконки статуса
		InitStatusView();
	}

	// определить номер цеха, если имеется
	protected string WorkshopNumStr() {
		// проверка на null
		workshopId = string.Empty;
		// The id is reset before the search, so a machine moved to storage no longer reports its
		// old workshop.
		if(machineState != null) {
			// поиск id текущего цеха
			foreach(WorkshopState workshopState in Singleton.Instance.gameDataManager.workshopList) {
				// если станок есть в цехе
				if(workshopState.machinesInsideList.Contains(machineState)) {
					// сохранить id цеха
					workshopId = workshopState.WorkshopId;
					// The first workshop that contains the machine wins.
					break;
				}
			}
		}
		return workshopId;
	}

	// обработка плитки
	protected override void Update() {
		// Only tiles on screen vertically refresh their dynamic views, which limits per-frame cost
		// in long lists.
		if(InScreenV()) {
			// обновление динамических частей данных
			UpdateDynamicDataView();
		}
	}

	// действия по нажатию по кнопке управления
	public void ManageButtonOnClick() {
		// A workshop other than the current one is entered first, so the state window opens on a
		// controller in the loaded workshop.
		if(workshopId != string.Empty) {
			// если находится в другом цехе
			if(workshopId != Singleton.Instance.workshopState.WorkshopId) {
				// перейти в другой цех
				Singleton.Instance.gameManager.GoToWorkshop(workshopId, false);
			}
			// показать окно разбора станка
			WindowMachineStateController.Instance().ShowState(machineState.GetController<MachineController>(false), this);
		}else {
			// закрыть текущее окно
			if(ParentWindowController)
				ParentWindowController.CloseWindow();
			// стандартное действие при открытии окна склада
			Singleton.Instance.uiManager.ShowDefaultWindow((int)WindowDefaultController.DefaultWindowType.Store, 1);
		}
	}

	// действия по нажатию по кнопке отчистки ящика
	public void ClearBoxOnClick() {
		// The check and the clearing are done by MachineState; this tile only forwards the click.
		machineState.ClearBoxWithCheck();
	}
}
