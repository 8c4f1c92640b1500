/// <summary>
/// Progress bar with one fixed level, leaving sprites and outline color untouched.
/// </summary>
public class UIProgressbarDynamicSimple : UIProgressbarDynamic
{
    protected override ProgressLvl CalcProgressLvl(float _value)
    {
        return ProgressLvl.First;
    }

    protected override void InitViewByLvl(ProgressLvl _lvl)
    {
    }
}
