/*
 * Animated fill bar. Callers set FillAmount as a fraction, and each Update moves currentAmount a
 * step toward it. When the value moves, UpdateControls redraws the fill and percent text. When the
 * percent crosses secondLimitValue or thirdLimitValue, it also swaps the background and fill
 * sprites and the outline color for the new level.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIProgressbarDynamic : MonoBehaviour
{
    public enum ProgressLvl
    {
        None,
        First,
        Second,
        Third
    }

    public Image backgroundImage;
    public Image fullImage;
    public Text percentText;
    public Sprite firstLimitBackgroundSprite;
    public Sprite firstLimitFullSprite;
    public Sprite secondLimitBackgroundSprite;
    public Sprite secondLimitFullSprite;
    public Sprite thirdLimitBackgroundSprite;
    public Sprite thirdLimitFullSprite;
    /// <summary>
    /// The limits are percents, compared against currentAmount*100.
    /// </summary>
    public float secondLimitValue = 50f;
    public float thirdLimitValue = 80f;
    public Color firstLimitColor;
    public Color secondLimitColor;
    public Color thirdLimitColor;
    public string fullText = "Нажмите, чтобы очистить";
    public Outline percentTextOutline;
    /// <summary>
    /// Smallest raw step before scaling, so the bar still reaches its target when the remaining gap
    /// is tiny.
    /// </summary>
    public float minIncValue = 0.01f;
    public float updateSpeedPercent = 15f;
    public float updateSpeed = 10f;

    /// <summary>
    /// None matches no computed level, so the first UpdateControls always applies level visuals.
    /// </summary>
    protected ProgressLvl currentLvl = ProgressLvl.None;
    protected float fillAmount;
    protected float currentAmount;

    public float FillAmount
    {
        get
        {
            return fillAmount;
        }
        set
        {
            fillAmount = value;
        }
    }

    /// <summary>
    /// The limits are exclusive: 50 stays First, 50.1 becomes Second, 80 stays Second and 80.1
    /// becomes Third. The result is never None.
    /// </summary>
    protected virtual ProgressLvl CalcProgressLvl(float _value)
    {
        ProgressLvl progressLvl = ProgressLvl.None;
        if (_value > secondLimitValue)
        {
            if (_value > thirdLimitValue)
            {
                progressLvl = ProgressLvl.Third;
            }
            else
            {
                progressLvl = ProgressLvl.Second;
            }
        }
        else
        {
            progressLvl = ProgressLvl.First;
        }
        return progressLvl;
    }

    public Sprite GetProgressBackgroundSpriteByLvl(ProgressLvl _lvl)
    {
        Sprite spriteProgressBackground = null;
        switch (_lvl)
        {
            // The default branch covers None as well as First.
            default:
                {
                    spriteProgressBackground = firstLimitBackgroundSprite;
                    break;
                }
            case ProgressLvl.Second:
                {
                    spriteProgressBackground = secondLimitBackgroundSprite;
                    break;
                }
            case ProgressLvl.Third:
                {
                    spriteProgressBackground = thirdLimitBackgroundSprite;
                    break;
                }
        }
        return spriteProgressBackground;
    }

    public Sprite GetProgressFullSpriteByLvl(ProgressLvl _lvl)
    {
        Sprite spriteProgressFull = null;
        switch (_lvl)
        {
            default:
                {
                    spriteProgressFull = firstLimitFullSprite;
                    break;
                }
            case ProgressLvl.Second:
                {
                    spriteProgressFull = secondLimitFullSprite;
                    break;
                }
            case ProgressLvl.Third:
                {
                    spriteProgressFull = thirdLimitFullSprite;
                    break;
                }
        }
        return spriteProgressFull;
    }

    public Color GetOutLineColorByProgressLvl(ProgressLvl _lvl)
    {
        Color outLineColor = Color.white;
        switch (_lvl)
        {
            default:
                {
                    outLineColor = firstLimitColor;
                    break;
                }
            case ProgressLvl.Second:
                {
                    outLineColor = secondLimitColor;
                    break;
                }
            case ProgressLvl.Third:
                {
                    outLineColor = thirdLimitColor;
                    break;
                }
        }
        return outLineColor;
    }

    /// <summary>
    /// The percent is truncated to an int. At 100 or more, a non-empty fullText replaces it.
    /// </summary>
    protected virtual string BuildPercentString(float _percentValue)
    {
        string str = string.Format("{0}%", Singleton.Int2Str((int)_percentValue));
        if (fullText != string.Empty && _percentValue >= 100)
        {
            str = fullText;
        }
        return str;
    }

    /// <summary>
    /// Each step is 15% of the remaining gap, at least minIncValue, times deltaTime*updateSpeed,
    /// and is clamped so it never overshoots. From 0 toward 1 at deltaTime 0.02: 1/100*15 = 0.15,
    /// then 0.15*0.02*10 = 0.03.
    /// </summary>
    protected float GetNextValue(float _curValue, float _targetValue)
    {
        float nextValue = _curValue;
        if (nextValue != _targetValue)
        {
            float incValue = Mathf.Abs(_curValue - _targetValue) / 100 * updateSpeedPercent;
            if (incValue < minIncValue)
            {
                incValue = minIncValue;
            }
            if (_targetValue > nextValue)
            {
                nextValue += incValue * Time.deltaTime * updateSpeed;
                if (_targetValue < nextValue)
                {
                    nextValue = _targetValue;
                }
            }
            else if (_targetValue < nextValue)
            {
                nextValue -= incValue * Time.deltaTime * updateSpeed;
                if (_targetValue > nextValue)
                {
                    nextValue = _targetValue;
                }
            }
        }
        return nextValue;
    }

    public float CurrentAmountPercent
    {
        get
        {
            return currentAmount * 100;
        }
    }

    /// <summary>
    /// Jumps straight to zero without animating. The level is reset to None so the next change
    /// reapplies level visuals, while the First visuals are applied right away.
    /// </summary>
    public void ResetProgress()
    {
        currentAmount = 0;
        currentLvl = ProgressLvl.None;
        InitViewByLvl(ProgressLvl.First);
        InitView();
    }

    protected virtual void InitViewByLvl(ProgressLvl _lvl)
    {
        backgroundImage.sprite = GetProgressBackgroundSpriteByLvl(_lvl);
        fullImage.sprite = GetProgressFullSpriteByLvl(_lvl);
        if (percentTextOutline)
        {
            percentTextOutline.effectColor = GetOutLineColorByProgressLvl(_lvl);
        }
    }

    protected void InitView()
    {
        if (percentText)
        {
            percentText.text = BuildPercentString(CurrentAmountPercent);
        }
        fullImage.fillAmount = currentAmount;
    }

    public void UpdateControls()
    {
        InitView();
        if (currentLvl != CalcProgressLvl(CurrentAmountPercent))
        {
            currentLvl = CalcProgressLvl(CurrentAmountPercent);
            InitViewByLvl(currentLvl);
        }
    }

    protected virtual void Start()
    {
    }

    /// <summary>
    /// The view is refreshed only on frames where the value actually moves.
    /// </summary>
    protected virtual void Update()
    {
        float nextValue = GetNextValue(currentAmount, fillAmount);
        if (currentAmount != nextValue)
        {
            currentAmount = nextValue;
            UpdateControls();
        }
    }
}
