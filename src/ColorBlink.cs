/*
 * Animates an Image or SpriteRenderer tint by moving chosen RGBA channels between per-channel
 * limits, optionally pausing at each end. Start finds the color component and clamps the limits to
 * 0..255. Update steps each blinking channel, flips the shared phase once every blinking channel
 * has reached its limit, and passes the result as a hex string to Singleton.ParseHexStringColor.
 * The Enable property and Activate reset all channels to white whenever blinking is switched. The
 * InitAs presets only set limits, speed and channel flags.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

// данный класс обеспечивает миганчик у объекта
public class ColorBlink : MonoBehaviour {
	public const int COLOR_MAX_VALUE = 255;
	public const int COLOR_MIN_VALUE = 0;
	// протвивное выключателю enable, но я забыл учесть этот момент при разработе игры, поэтому конфликылуют
	// мне лень сделать 1 воресурсами, поэтому считаем как агльной флаг для внутреннего пользывания
	protected bool enable = false;

	public bool redIsBlink = false; 
	public bool greenIsBlink = false; 
	public bool blueIsBlink = false; 
	public bool alphaIsBlink = false; 
	public int redMaxValue = COLOR_MAX_VALUE;
	public int greenMaxValue = COLOR_MAX_VALUE;
	public int blueMaxValue = COLOR_MAX_VALUE;
	public int alphaMaxValue = COLOR_MAX_VALUE;
	public int redMinValue = COLOR_MIN_VALUE;
	public int greenMinValue = COLOR_MIN_VALUE;
	public int blueMinValue = COLOR_MIN_VALUE;
	public int alphaMinValue = COLOR_MIN_VALUE;
	/// <summary>
	/// Speed in channel units per second; each frame's step is truncated to whole units.
	/// </summary>
	public float blinkSpeed = 250f;
	/// <summary>
	/// Pause in seconds at the low end (timeOutMin) or the high end (timeOutMax); 0 means no pause.
	/// </summary>
	public float timeOutMin = 0f;
	public float timeOutMax = 0f;
	/// <summary>
	/// When true, the color is also written to child SpriteRenderers.
	/// </summary>
	public bool updateChildren = false;

	// теркущие значения
	protected int redCurValue = COLOR_MAX_VALUE;
	protected int greenCurValue = COLOR_MAX_VALUE;
	protected int blueCurValue = COLOR_MAX_VALUE;
	protected int alphaCurValue = COLOR_MAX_VALUE;

	// кудамаывть цвет
	protected int redDirection = -1;
	/// <summary>
	/// Directions start at -1, matching commonDirection, so a fresh cycle fades down from 255
	/// first. A channel moves only while its direction equals commonDirection.
	/// </summary>
	protected int greenDirection = -1;
	protected int blueDirection = -1;
	protected int alphaDirection = -1;

	// заморозка если времени вышло
	protected float timeOutCur = 0f;

	// куда 
	protected int commonDirection = -1;

	// цветовые компоненты
	protected Image image;
	/// <summary>
	/// Looked up only when no Image exists, so at most one of image and spriteRender is set.
	/// </summary>
	protected SpriteRenderer spriteRender;

	// включатель работы миганчик, по сути вторичен выключатель
	public bool Enable {
		get {
			return enable;
		}
		// Resetting before storing the flag means that both turning on and turning off restart
		// from full white.
		set {
			ResetCurValues();
			ResetGameObjectColor();
			enable = value;
		}
	}

	protected void InitColorComponent() {
		image = gameObject.GetComponent<Image>();
		if (!image) {
			spriteRender = gameObject.GetComponent<SpriteRenderer>();
		}
	}

	/// <summary>
	/// When _onlyActiveted is true, GetComponentsInChildren covers this object and every active
	/// descendant. When false, only direct children are touched, inactive ones included.
	/// </summary>
	protected void SetGameObjectColor(Color _color, bool _onlyActiveted = true) {
		if (image) {
			image.color = _color;
		} else if (spriteRender) {
			spriteRender.color = _color;
		}

		if (updateChildren) {
			if (_onlyActiveted) {
				var objs = gameObject.GetComponentsInChildren<SpriteRenderer>();
				foreach (var item in objs) {
					item.color = _color;
				}
			} else if (gameObject.transform.childCount > 0) {
				for (int i = 0; i < gameObject.transform.childCount; i++) {
					var spriteRenderer = gameObject.transform.GetChild(i).gameObject.GetComponent<SpriteRenderer>();
					if (spriteRenderer) {
						spriteRenderer.color = _color;
					}
				}
			}
		}
	}

	public void ResetGameObjectColor() {
		// Passes false so direct children are whitened even while they are inactive.
		SetGameObjectColor(Color.white, false);
	}

	// инцилизация начального состояния 
	protected void ResetCurValues() {
		redCurValue = COLOR_MAX_VALUE;
		greenCurValue = COLOR_MAX_VALUE;
		blueCurValue = COLOR_MAX_VALUE;
		alphaCurValue = COLOR_MAX_VALUE;
		redDirection = -1;
		greenDirection = -1;
		blueDirection = -1;
		alphaDirection = -1;
		commonDirection = -1;
	}

	/// <summary>
	/// Clamps any channel limit into 0..255; Start uses it for both the max and the min values.
	/// </summary>
	protected int GetCorrectMaxColorValue(int _value) {
		int result = _value;
		if (result > COLOR_MAX_VALUE) {
			result = COLOR_MAX_VALUE;
		} else if (result < COLOR_MIN_VALUE) {
			result = COLOR_MIN_VALUE;
		}
		return result;
	}

	// автоинциализация при первом запуске
	protected virtual void Start() {
		InitColorComponent();
		ResetCurValues();

		redMaxValue = GetCorrectMaxColorValue(redMaxValue);
		greenMaxValue = GetCorrectMaxColorValue(greenMaxValue);
		blueMaxValue = GetCorrectMaxColorValue(blueMaxValue);
		alphaMaxValue = GetCorrectMaxColorValue(alphaMaxValue);

		redMinValue = GetCorrectMaxColorValue(redMinValue);
		greenMinValue = GetCorrectMaxColorValue(greenMinValue);
		blueMinValue = GetCorrectMaxColorValue(blueMinValue);
		alphaMinValue = GetCorrectMaxColorValue(alphaMinValue);
	}

	protected int CalcNewColorValue(int _oldColorValue, int _direction) {
		int result = _oldColorValue;
		// The step truncates toward zero. At 60 fps and speed 250, 0.0167 * 250 gives 4 units per
		// frame; speed 150 gives 2.5, which becomes 2.
		result += (int)(Time.deltaTime * blinkSpeed * _direction);
		return result;
	}

	protected string BuildPartColor(int _part) {
		// Lower-case hex, zero-padded to two digits: 7 gives "07", 255 gives "ff".
		var result = Convert.ToString(_part, 16);
		if (result.Length < 2) {
			result = string.Format("0{0}", result);
		}
		return result;
	}

	protected string BuildColor(int _red, int _green, int _blue, int _alpha) {
		// Order is red, green, blue, alpha, for eight hex digits in total.
		return BuildPartColor(_red) + BuildPartColor(_green) + BuildPartColor(_blue) + BuildPartColor(_alpha);
	}

	// инцилизация заморозки если времени вышло
	protected void InitTimeOut() {
		// Called just before commonDirection flips. A finished rising phase (positive) pauses for
		// timeOutMax, and a finished falling phase pauses for timeOutMin. A zero setting leaves
		// timeOutCur unchanged.
		if (timeOutMax > 0 && commonDirection > 0) {
			timeOutCur = timeOutMax;
		}

		if (timeOutMin > 0 && commonDirection < 0) {
			timeOutCur = timeOutMin;
		}
	}
	
	protected virtual void Update() {
		if (enable) {
			// A channel freezes once it flips away from commonDirection, or while a pause is
			// running, and waits for the others to reach their limits.
			if (redIsBlink && redDirection == commonDirection && timeOutCur <= 0) {
				redCurValue = CalcNewColorValue(redCurValue, redDirection);
				
				// Reaching or passing either limit snaps the value to that limit and reverses the
				// channel's direction.
				if (redCurValue >= redMaxValue) {
					redCurValue = redMaxValue;
					redDirection = redDirection * (-1);
				}
				else if (redCurValue <= redMinValue) {
					redCurValue = redMinValue;
					redDirection = redDirection * (-1);
				}
			}

			if (greenIsBlink && greenDirection == commonDirection && timeOutCur <= 0) {
				greenCurValue = CalcNewColorValue(greenCurValue, greenDirection);
				
				if (greenCurValue >= greenMaxValue) {
					greenCurValue = greenMaxValue;
					greenDirection = greenDirection * (-1);
				}
				else if (greenCurValue <= greenMinValue) {
					greenCurValue = greenMinValue;
					greenDirection = greenDirection * (-1);
				}
			}

			if (blueIsBlink && blueDirection == commonDirection && timeOutCur <= 0) {
				blueCurValue = CalcNewColorValue(blueCurValue, blueDirection);
				
				if (blueCurValue >= blueMaxValue) {
					blueCurValue = blueMaxValue;
					blueDirection = blueDirection * (-1);
				}
				else if (blueCurValue <= blueMinValue) {
					blueCurValue = blueMinValue;
					blueDirection = blueDirection * (-1);
				}
			}

			if (alphaIsBlink && alphaDirection == commonDirection && timeOutCur <= 0) {
				alphaCurValue = CalcNewColorValue(alphaCurValue, alphaDirection);
				
				if (alphaCurValue >= alphaMaxValue) {
					alphaCurValue = alphaMaxValue;
					alphaDirection = alphaDirection * (-1);
				}
				else if (alphaCurValue <= alphaMinValue) {
					alphaCurValue = alphaMinValue;
					alphaDirection = alphaDirection * (-1);
				}
			}

			// если цвет дошел до точки с какой то стороны, то должно начать мигать в обратном направлении
			if (!redIsBlink || redDirection != commonDirection) {
				if (!greenIsBlink || greenDirection != commonDirection) {
					if (!blueIsBlink || blueDirection != commonDirection) {
						if (!alphaIsBlink || alphaDirection != commonDirection) {
							InitTimeOut();
							commonDirection = commonDirection * (-1);
						}
					}
				}
			}

			//если дистика есть, то запустить ее
			if (timeOutCur > 0) {
				// Counts down by real frame time; a slightly negative result still counts as
				// finished.
				timeOutCur = timeOutCur - Time.deltaTime;
			}

			SetGameObjectColor(Singleton.ParseHexStringColor(BuildColor(redCurValue, greenCurValue, blueCurValue, alphaCurValue)));
		}
	}

	//варианты предустановленных цветов для объекта мигания
	public void InitAsAlarm() {
		// Green and blue dip to 70 while red stays at 255, giving a pulsing red tint.
		greenMinValue = 70;
		blueMinValue = 70;
		blinkSpeed = 150f;
		greenIsBlink = true;
		blueIsBlink = true;
	}

	/// <summary>
	/// Red and green dip to 70 while blue stays at 255, so blue dominates.
	/// </summary>
	public void InitAsBlue() {
		greenMinValue = 70;
		redMinValue = 70;
		blinkSpeed = 150f;
		greenIsBlink = true;
		redIsBlink = true;
	}

	/// <summary>
	/// Red and blue fall to the default minimum of 0 while green stays, giving a green pulse.
	/// </summary>
	public void InitAsGreen(float _blinkSpeed = 200f) {
		blinkSpeed = _blinkSpeed;
		redIsBlink = true;
		blueIsBlink = true;
	}
	
	// абстракны для включения и выключения мигания
	public void Activate(bool _value) {
		// Sets the blink flag and the component's own enabled state together, so Update stops
		// running when blinking is off.
		Enable = _value;
		this.enabled = _value;
	}

	/// <summary>
	/// Uses the component on _go itself first. Only if there is none, and _inChild is true, does it
	/// use the first one found among the children.
	/// </summary>
	public static void Activate4Object(GameObject _go, bool _value, bool _inChild = true) {
		ColorBlink cbComp = _go.GetComponent<ColorBlink>();
		if (cbComp != null) {
			cbComp.Activate(_value);
		} else if (_inChild) {
			cbComp = _go.GetComponentInChildren<ColorBlink>();
			if (cbComp != null) {
				cbComp.Activate(_value);
			}
		}
	}
}
