using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// Where the bubbles of a Bubble chart show, in the tutorial and in the match: each operator's element (one of the
/// three prefabs, used again once hidden) shown a circle's time before its beat, and the rank of each step judged.
public class OsuOperatorArea : MonoBehaviour
{
    [SerializeField]
    private OsuMatchElement m_ClickElementPrefab;
    [SerializeField]
    private OsuElemLongPress m_LongPressPrefab;
    [SerializeField]
    private OsuElemLineSlide m_LineSlidePrefab;
    [SerializeField]
    private Text m_RankText;

    private List<OsuMatchElement> m_Elements = new List<OsuMatchElement>();

    public Action<OsuMatchElement, EMatchBeatRank, Vector3> OnInnerStepAction { get; set; }
    public Action<OsuMatchElement, EMatchBeatRank, EMatchBeatRank, int> OnElemBeatAction { get; set; }

    public void HideElements()
    {
        for (int i = 0; i < m_Elements.Count; i++)
        {
            m_Elements[i].gameObject.SetActive(false);
        }
        m_RankText.gameObject.SetActive(false);
    }

    /// The event, due a circle's time before the operator's beat, that the owner hands back to ShowOperator.
    public TimeEventElement OperatorEvent(OsuMatchOperator osuOperator, TimeEventHandler handler)
    {
        TimeEventElement timeEventElem = new TimeEventElement(osuOperator.OperatorTime - OsuMatchOperator.CircleTime, handler);
        timeEventElem.PushParam(osuOperator);
        return timeEventElem;
    }

    public void ShowOperator(TimeEventElement timeEventElem, MonoBehaviour osuControl, float fCurrentTime)
    {
        OsuMatchOperator osuOperator = timeEventElem.EventParam[0] as OsuMatchOperator;
        float fSkipTime = Mathf.Max(0f, fCurrentTime - timeEventElem.EventTime);
        GetIdleElement(osuOperator).ReinitElement(osuOperator, osuControl, fSkipTime);
    }

    public void ShowRank(EMatchBeatRank eRank, Vector3 localPos)
    {
        m_RankText.transform.localPosition = localPos;
        m_RankText.text = eRank.ToString();
        m_RankText.gameObject.SetActive(true);
    }

    public OsuMatchElement GetIdleElement(OsuMatchOperator osuOperator)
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
        go.transform.SetParent(transform);
        go.transform.localScale = Vector3.one;
        OsuMatchElement newElem = (OsuMatchElement)go.GetComponent(prefab.GetType());
        newElem.OnElemBeatAction = OnElemBeatAction;
        newElem.OnInnerStepAction = OnInnerStepAction;
        m_Elements.Add(newElem);
        return newElem;
    }
}
