/*
 * Shows how many workers, engineers and repairers are employed, both as text and as horizontal bar
 * graphs. UpdateInfo reads the counts and needs from hrManager and colors the worker and engineer
 * text by deficit or surplus. It then calls InitGraph, which sizes each bar through InitGraphLine
 * and SetGraphLineSizeDelta. graphXLineDefault is the number of unit-wide segments that fit on the
 * graph. InitGraph measures it from the background image while constIsCalculated is false, and
 * Start sets that flag only after its own first UpdateInfo.
 */
using UnityEngine;
using UnityEngine.UI;

public class EmplInfoContentPanelController : ContentPanelController
{
    /// <summary>
    /// Pixels taken off the background width before it is divided into unit segments.
    /// </summary>
    public const float GRAPH_SPACE_OFFSET = 44f;
    /// <summary>
    /// Segment count used until InitGraph measures the background image.
    /// </summary>
    public const int GRAPH_X_LINE_DEFAULT = 18;
    /// <summary>
    /// Width in pixels of the bar segment for one employee.
    /// </summary>
    public const float LINE_LENGTH_PER_ONE = 15f;
    public const string DEFICIT_STR = "дефицит";
    public const string PROFICIT_STR = "избыток";

    public Text workersText;
    public Text engineersText;
    public Text repairersText;
    public Color deficitTextColor;
    public Color proficitTextColor;
    public Color defaultTextColor;

    public Image graphLineWorkersMain;
    public Image graphLineWorkersAdd;
    public Image graphLineEngineersMain;
    public Image graphLineEngineersAdd;
    public Image graphLineRepairersMain;

    public Text graphWorkersMainText;
    public Text graphWorkersAddText;
    public Text graphEngineersMainText;
    public Text graphEngineersAddText;
    public Text graphRepairersMainText;

    public Image emplGraphBackgroundImage;
    public float lineLengthPerOne = LINE_LENGTH_PER_ONE;
    public int graphXLineDefault = GRAPH_X_LINE_DEFAULT;

    /// <summary>
    /// Set by Start after its first UpdateInfo; until then, every InitGraph call measures
    /// graphXLineDefault again.
    /// </summary>
    protected bool constIsCalculated;

    public override void UpdateInfo()
    {
        base.UpdateInfo();
        var emplWorkers = Singleton.Instance.hrManager.CalcAllEmpl(true, ManState.ManType.Worker);
        var emplWorkersNeed = Singleton.Instance.hrManager.CalcNeedWorkers();
        var emplEngineers = Singleton.Instance.hrManager.CalcAllEmpl(true, ManState.ManType.Engineer);
        var emplEngineersNeed = Singleton.Instance.hrManager.CalcNeedEngineers();
        var emplReparers = Singleton.Instance.hrManager.CalcAllEmpl(true, ManState.ManType.Repairer);
        // Matching count and need show the bare number in the default color. Otherwise the gap is
        // appended: for example, 5 employed and 8 needed give "5 (DEFICIT_STR 3)" in
        // deficitTextColor.
        if (emplWorkers == emplWorkersNeed)
        {
            workersText.text = emplWorkers.ToString("0");
            workersText.color = defaultTextColor;
        }
        else
        {
            workersText.text = string.Format("{0} ({1} {2})",
                emplWorkers.ToString("0"),
                (emplWorkers > emplWorkersNeed ? PROFICIT_STR : DEFICIT_STR),
                (emplWorkers > emplWorkersNeed ? (emplWorkers - emplWorkersNeed).ToString("0") : (emplWorkersNeed - emplWorkers).ToString("0")));
            workersText.color = emplWorkers > emplWorkersNeed ? proficitTextColor : deficitTextColor;
        }

        if (emplEngineers == emplEngineersNeed)
        {
            engineersText.text = emplEngineers.ToString("0");
            engineersText.color = defaultTextColor;
        }
        else
        {
            engineersText.text = string.Format("{0} ({1} {2})",
                emplEngineers.ToString("0"),
                (emplEngineers > emplEngineersNeed ? PROFICIT_STR : DEFICIT_STR),
                (emplEngineers > emplEngineersNeed ? (emplEngineers - emplEngineersNeed).ToString("0") : (emplEngineersNeed - emplEngineers).ToString("0")));
            engineersText.color = emplEngineers > emplEngineersNeed ? proficitTextColor : deficitTextColor;
        }

        // Repairers have no need figure, so only the count is shown and its color is never changed
        // here.
        repairersText.text = string.Format(emplReparers.ToString("0"));

        InitGraph(emplWorkers, emplWorkersNeed, emplEngineers, emplEngineersNeed, emplReparers);
    }

    /// <summary>
    /// The main bar stands for the employed count and the add bar for the gap to the need. A total
    /// below graphXLineDefault units is drawn one unit per employee: with 5 employed, 8 needed and
    /// a 15 px unit, main is 75 and add is 45. A longer total is scaled to fit graphXLineDefault
    /// units: with 30 employed, 20 needed and 18 units, xAll is 40, main is 0.75*18*15 = 202.5 and
    /// add is 67.5.
    /// </summary>
    protected void InitGraphLine(int _emplsAll, int _emplsNeed, Image _imageLineMain, Image _imageLineAdd)
    {
        int xAll = _emplsAll;
        // xAdd is the absolute gap, so a surplus and a deficit of the same size give bars of the
        // same length and differ only in color.
        int xAdd = _emplsNeed > _emplsAll ? _emplsNeed - _emplsAll : _emplsAll - _emplsNeed;
        bool isDeficit = _emplsNeed > _emplsAll;
        if (_emplsAll != _emplsNeed)
        {
            xAll = _emplsAll + xAdd;
        }
        float lineMain = lineLengthPerOne;
        // With no gap the add bar has zero width in both branches below.
        float lineAdd = _emplsAll == _emplsNeed ? 0 : lineLengthPerOne;

        if (xAll >= graphXLineDefault)
        {
            float allPercent = 0;
            if (_emplsAll > 0)
            {
                allPercent = (float)_emplsAll / (float)xAll;
            }

            float addPercent = 0;
            if (xAdd > 0)
            {
                addPercent = (float)xAdd / (float)xAll;
            }

            lineMain = allPercent * graphXLineDefault * lineLengthPerOne;
            lineAdd = addPercent * graphXLineDefault * lineLengthPerOne;

            // Keeps both bars at least one unit wide when scaled. A tiny gap still shows one unit,
            // with the main bar taking the remaining graphXLineDefault-1 units; a tiny main bar is
            // handled the same way in reverse.
            if (lineAdd < lineLengthPerOne && _emplsNeed != _emplsAll)
            {
                lineAdd = lineLengthPerOne;
                lineMain = (graphXLineDefault - 1) * lineLengthPerOne;
            }
            else if (lineMain < lineLengthPerOne)
            {
                lineMain = lineLengthPerOne;
                lineAdd = (graphXLineDefault - 1) * lineLengthPerOne;
            }
        }
        else
        {
            // Zero employees still draw one unit, so the main bar never disappears.
            lineMain = _emplsAll == 0 ? lineLengthPerOne : lineLengthPerOne * _emplsAll;
            lineAdd = lineLengthPerOne * xAdd;
        }
        SetGraphLineSizeDelta(lineMain, _imageLineMain, lineAdd, _imageLineAdd);
        // Equal counts also pick proficitTextColor here, but that bar has zero width.
        _imageLineAdd.color = isDeficit ? deficitTextColor : proficitTextColor;
    }

    protected void InitGraph(int _workersAll, int _workersNeed, int _engineersAll, int _engineersNeed, int _repairesAll)
    {
        // Example: a 314 px wide background gives (314-44)/15 = 18 segments, with the fraction
        // truncated by the int cast.
        if (!constIsCalculated && emplGraphBackgroundImage)
        {
            var emplGraphBackgroundImageRT = emplGraphBackgroundImage.gameObject.GetComponent<RectTransform>();
            graphXLineDefault = (int)((emplGraphBackgroundImageRT.rect.size.x - GRAPH_SPACE_OFFSET) / lineLengthPerOne);
        }
        InitGraphLine(_workersAll, _workersNeed, graphLineWorkersMain, graphLineWorkersAdd);
        InitGraphLine(_engineersAll, _engineersNeed, graphLineEngineersMain, graphLineEngineersAdd);

        // The repairers bar is clamped between one unit and graphXLineDefault units; for example,
        // 0 repairers still draw 15 px.
        int repairers = _repairesAll > graphXLineDefault ? graphXLineDefault : _repairesAll;
        if (repairers == 0)
        {
            repairers = 1;
        }
        float lineMainRepairers = repairers * lineLengthPerOne;

        SetGraphLineSizeDelta(lineMainRepairers, graphLineRepairersMain);

        graphWorkersMainText.text = _workersAll.ToString("0");
        graphEngineersMainText.text = _engineersAll.ToString("0");
        graphRepairersMainText.text = _repairesAll.ToString("0");

        // Equals employed minus needed, so a surplus shows positive and a deficit negative (5
        // employed, 8 needed gives "-3"). A zero gap hides the label.
        int workersAdd = (_workersNeed - _workersAll) * -1;
        graphWorkersAddText.gameObject.SetActive(!(workersAdd == 0));
        graphWorkersAddText.text = workersAdd.ToString("0");

        int engineersAdd = (_engineersNeed - _engineersAll) * -1;
        graphEngineersAddText.gameObject.SetActive(!(engineersAdd == 0));
        graphEngineersAddText.text = engineersAdd.ToString("0");
    }

    /// <summary>
    /// Changes only the widths; each image keeps its current height. The add image is optional and
    /// skipped when null.
    /// </summary>
    protected void SetGraphLineSizeDelta(float _xMain, Image _imageMain, float _xAdd = 0, Image _imageAdd = null)
    {
        var sizeDelta = new Vector2(_xMain, _imageMain.rectTransform.sizeDelta.y);
        _imageMain.rectTransform.sizeDelta = sizeDelta;
        if (_imageAdd)
        {
            sizeDelta = new Vector2(_xAdd, _imageAdd.rectTransform.sizeDelta.y);
            _imageAdd.rectTransform.sizeDelta = sizeDelta;
        }
    }

    /// <summary>
    /// Runs the first refresh while constIsCalculated is still false, so this first pass measures
    /// the graph width.
    /// </summary>
    protected void Start()
    {
        UpdateInfo();
        constIsCalculated = true;
    }
}
