using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.EventSystems;
// ReSharper disable once CheckNamespace
public class PreloadIniter : MonoBehaviour {
	/// <summary>
	/// Порог захвата слишком высок. Захват по наитию.
	/// </summary>
	public const int MAX_DRAG_THRESHOLD = 50;
	/// <summary>
	/// Минимальный порог захвата (для старых телефонов). 
	/// </summary>
	public const int MIN_DRAG_THRESHOLD = 5;
	/// <summary>
	/// Стандартный порог захвата. (если параметры телефона не определились).
	/// </summary>
	public const int DEFAULT_DRAG_THRESHOLD = 10;
	/// <summary>
	/// Стандартная плотность экрана.
	/// </summary>
	public const int DEFAULT_DPI = 100;
	
	/// <summary>
	/// Если больше этой цифры, то порог захвата увеличиваем пропорционально DPI (чем выше разрешение, тем выше порог захвата).
	/// 300 - по наитию. Отражает, что у телефона с DPI больше 300, скорее всего хороший процессор, и походу можно увеличивать DRAG_THRESHOLD.
	/// </summary>
	public const int HIGH_DPI = 300;
	
	public Font androidArialBoldFont;
	
	private void Start() {
		InitAndroidFont ();
		InitAndroidDragThreshold ();
	}
	
	#region ANDRIOD FONT
	public void InitAndroidFont() {
		Text[] allText = Resources.FindObjectsOfTypeAll<Text>();
		foreach (Text t in allText) {
			// Includes inactive and asset-held Text components, so every label in memory gets this
			// font.
			t.font = androidArialBoldFont;
		}
	}
	#endregion
	
	#region DRAG_THRESHOLD
	public void InitAndroidDragThreshold() {
		//для всех сцен уже есть объект EventSystem, поэтому берем его.
		
		EventSystem[] eventSystems = Resources.FindObjectsOfTypeAll<EventSystem>();
		if (eventSystems.Length > 0) {
			EventSystem eventSystem = eventSystems[0];
			if (eventSystem) {
				// 300dpi - это по наитию. Что у все телефонов с 300dpi и больше хороший процессор, и можно устанавливать высокий pixelDragThreshold.
				if (Screen.dpi > HIGH_DPI) {
					// для телефонов с высоким dpi (значит качественный экран, рекомендовано усиавливать более высокий dpi).
					
					// сделаем пропорционально, чем выше dpi, тем выше pixelDragThreshold
					//	размер pixelDragThreshold по умолчанию = 10.
					int pixelDragThreshold = Mathf.RoundToInt(Screen.dpi / DEFAULT_DPI * DEFAULT_DRAG_THRESHOLD);
					if (pixelDragThreshold > MAX_DRAG_THRESHOLD) {
						// 50 - выше 50 - смысла нет.
						// 50 - по наитию. Пытался выставить 100, и кнопки нажимаются на удивление туго, нужно постоянно двигать пальцем.
						pixelDragThreshold = MAX_DRAG_THRESHOLD;
					} else if (pixelDragThreshold < MIN_DRAG_THRESHOLD) {
						pixelDragThreshold = MIN_DRAG_THRESHOLD;
					}
					
					eventSystem.pixelDragThreshold = pixelDragThreshold;	
				} else {
					// для телефонов с низким dpi - устанавлиевам средний порог, чтобы телефон смог прогрузиться. 
					eventSystem.pixelDragThreshold = 15;
				}


			}
		}
	}
	#endregion DRAG_THRESHOLD
}
