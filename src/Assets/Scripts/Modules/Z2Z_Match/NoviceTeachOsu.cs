using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public class NoviceTeachOsu : NoviceTeachMatchBase
{
    [SerializeField]
    private RectTransform m_ElementRoot;
    [SerializeField]
    private OsuMatchElement m_ClickElementPrefab;
    [SerializeField]
    private OsuElemLongPress m_LongPressPrefab;
    [SerializeField]
    private OsuElemLineSlide m_LineSlidePrefab;
    [SerializeField]
    private GameObject m_OneSlideTween;
    [SerializeField]
    private GameObject m_LongPressTween;
    [SerializeField]
    private Text m_RankText;

    private NoviceTeachMatchStage m_MatchStage = new NoviceTeachMatchStage();
    private NoviceTeachMatchMark m_MatchMark = new NoviceTeachMatchMark();
    private List<OsuMatchElement> m_Elements = new List<OsuMatchElement>();

    protected override MatchStageBase MatchStageDetail
    {
        get { return m_MatchStage; }
    }

    protected override MatchMarkBase MatchMarkData
    {
        get { return m_MatchMark; }
    }

    public OsuMatchElement CurOsuElement { get; private set; }

    public void OnlyShowOsuOperator(OsuMatchOperator osuOperator)
    {
        for (int i = 0; i < m_Elements.Count; i++)
        {
            m_Elements[i].gameObject.SetActive(false);
        }
        CurOsuElement = GetIdleElement(osuOperator);
        CurOsuElement.ShowElement(osuOperator, null);
        m_RankText.gameObject.SetActive(false);
    }

    public void OnlyEnableBasicCircle()
    {
        CurOsuElement.ReinitElement(CurOsuElement.OsuOperator, null, 0f);
    }

    public void OnlyEnableExtraCircle()
    {
        CurOsuElement.ExtraCircle.EnableCircle(OsuMatchOperator.CircleTime, 0f, OsuMatchOperator.BadTime);
    }

    public void ShowOneSlideTween(bool bShow)
    {
        m_OneSlideTween.SetActive(bShow);
    }

    public void ShowLongPressTween(bool bShow)
    {
        m_LongPressTween.SetActive(bShow);
    }

    private OsuMatchElement GetIdleElement(OsuMatchOperator osuOperator)
    {
        OsuMatchElement prefab = m_ClickElementPrefab;
        if (osuOperator is OsuOperatorLongPress)
        {
            prefab = m_LongPressPrefab;
        }
        else if (osuOperator is OsuOperatorLineSlide)
        {
            prefab = m_LineSlidePrefab;
        }
        for (int i = 0; i < m_Elements.Count; i++)
        {
            OsuMatchElement elem = m_Elements[i];
            if (!elem.gameObject.activeSelf && elem.GetType() == prefab.GetType())
            {
                return elem;
            }
        }
        GameObject go = (GameObject)Instantiate(prefab.gameObject);
        go.transform.SetParent(m_ElementRoot);
        go.transform.localScale = Vector3.one;
        OsuMatchElement newElem = (OsuMatchElement)go.GetComponent(prefab.GetType());
        newElem.OnElemBeatAction = OnElemBeat;
        newElem.OnInnerStepAction = OnInnerStep;
        m_Elements.Add(newElem);
        return newElem;
    }

    private void OnInnerStep(OsuMatchElement elem, EMatchBeatRank eRank, Vector3 localPos)
    {
        if (NoviceTeachLogic.Instance.CurrentStep == ENoviceTeachStep.OsuPractice)
        {
            m_MatchMark.HandleBeatRank(eRank);
            m_RankText.transform.localPosition = localPos;
            m_RankText.text = eRank.ToString();
            m_RankText.gameObject.SetActive(true);
            UpdatePlayerAni(eRank == EMatchBeatRank.Miss ? EMatchBeatRank.Normal : eRank);
            UpdateMarkInfo();
        }
    }

    private void OnElemBeat(OsuMatchElement elem, EMatchBeatRank eDownRank, EMatchBeatRank eUpRank, int nTailStep)
    {
        switch (NoviceTeachLogic.Instance.CurrentStep)
        {
            case ENoviceTeachStep.OsuOneClickReachP:
            case ENoviceTeachStep.OsuMultiClickReachPSecond:
            case ENoviceTeachStep.OsuOneSlideReachP:
                elem.CloseOsuElement(0.5f);
                NoviceTeachLogic.Instance.NextStep();
                break;
            case ENoviceTeachStep.OsuMultiClickReachPFirst:
                NoviceTeachLogic.Instance.NextStep();
                break;
        }
    }

    protected override void OnPrepareMatch()
    {
        ClearMatchEvent();
        for (int i = 0; i < m_Elements.Count; i++)
        {
            m_Elements[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < m_MatchStage.SectionLines.Count; i++)
        {
            OsuMatchOperator osuOperator = ParseOperator(m_MatchStage.SectionLines[i]);
            if (osuOperator != null)
            {
                TimeEventElement timeEventElem = new TimeEventElement(osuOperator.OperatorTime - OsuMatchOperator.CircleTime, OnOsuOperator);
                timeEventElem.PushParam(osuOperator);
                AddMatchEvent(timeEventElem);
            }
        }
    }

    private void OnOsuOperator(TimeEventElement timeEventElem)
    {
        OsuMatchOperator osuOperator = timeEventElem.EventParam[0] as OsuMatchOperator;
        float fSkipTime = Mathf.Max(0f, CurrentTime - (osuOperator.OperatorTime - OsuMatchOperator.CircleTime));
        GetIdleElement(osuOperator).ReinitElement(osuOperator, null, fSkipTime);
    }

    private OsuMatchOperator ParseOperator(string line)
    {
        string[] values = line.Split(',');
        if (values.Length < 5)
        {
            return null;
        }
        float[] f = new float[values.Length];
        for (int i = 0; i < values.Length; i++)
        {
            f[i] = float.Parse(values[i], CultureInfo.InvariantCulture);
        }
        Vector2 pos = new Vector2(f[1], f[2]);
        float fTime = f[4];
        float fCircle = OsuMatchOperator.CircleTime;
        OsuMatchOperator osuOperator;
        switch ((int)f[0])
        {
            case 1:
                OsuOperatorMultiClick multiClick = new OsuOperatorMultiClick();
                float[] clickTime = new float[values.Length - 4];
                System.Array.Copy(f, 4, clickTime, 0, clickTime.Length);
                multiClick.InitMultiClick(clickTime);
                osuOperator = multiClick;
                break;
            case 2:
                OsuOperatorLongPress longPress = new OsuOperatorLongPress();
                float fPressUp = (values.Length > 5 ? f[5] - fTime : 0f) + fCircle;
                int nTailCount = values.Length > 6 ? Mathf.Max(1, (int)f[6]) : 1;
                float[] tailTime = new float[nTailCount];
                for (int i = 0; i < nTailCount; i++)
                {
                    tailTime[i] = fCircle + (fPressUp - fCircle) * i / nTailCount;
                }
                longPress.InitLongPress(fPressUp, tailTime);
                osuOperator = longPress;
                break;
            case 3:
                OsuOperatorLineSlide lineSlide = new OsuOperatorLineSlide();
                lineSlide.InitLineSlide((values.Length > 5 ? f[5] - fTime : 0f) + fCircle, values.Length > 6 ? f[6] : 0f);
                osuOperator = lineSlide;
                break;
            case 4:
                osuOperator = new OsuOperatorOneSlide();
                break;
            default:
                osuOperator = new OsuOperatorOneClick();
                break;
        }
        osuOperator.InitOperatorBasic(fTime, OsuMatchOperator.BadTime, pos, f[3]);
        return osuOperator;
    }
}
