/*
 * Shows experience as "current/max" rather than a percent. A drop in the target is applied
 * instantly, and rises animate as in the base bar.
 */
using UnityEngine;

public class UIProgressbarDynamicSimpleExp : UIProgressbarDynamicSimple
{
    protected float expValue4Lvl;

    protected bool controlsWereUpdated;

    public float ExpValue4Lvl
    {
        get
        {
            return expValue4Lvl;
        }
        set
        {
            expValue4Lvl = value;
            // Redraws immediately so the text shows the new maximum.
            UpdateControls();
        }
    }

    public int ExpValueCur
    {
        get
        {
            // Rounds up: a fill of 0.5 with 15 per level shows 8.
            return Mathf.CeilToInt(currentAmount * expValue4Lvl);
        }
    }

    protected override void Start()
    {
    }

    protected override string BuildPercentString(float _percentValue)
    {
        return string.Format("{0}/{1}", ExpValueCur, (int)expValue4Lvl);
    }

    protected override void Update()
    {
        // A lower target is applied at once instead of sliding down.
        if (currentAmount > fillAmount)
        {
            currentAmount = fillAmount;
            UpdateControls();
        }
        base.Update();
    }
}
