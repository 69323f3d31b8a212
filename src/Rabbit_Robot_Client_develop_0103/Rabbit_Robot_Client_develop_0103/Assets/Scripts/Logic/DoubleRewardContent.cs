/*
 * Detail page for the double-reward activity. ShowView records the activity id, builds the page on
 * the first call and makes it visible. The page shows the activity description, its time range and
 * one DoubleRewardElem for each entry of DoubleWeekendStaticDataDic. BackToTop returns the scroll
 * list to its start.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DoubleRewardContent : ActivityDetailBase
{
    [SerializeField]
    private Text m_ActivityDescription;
    [SerializeField]
    private Text m_TimeRange;
    [SerializeField]
    private RectTransform m_ElemContainer;    
    [SerializeField]
    private DoubleRewardElem m_ElemPrefab;
    [SerializeField]
    private RectTransform m_ScrollContent;    

    //开始活动ID
    private int m_ActivityId;
    /// <summary>
    /// Set on the first InitUI, so the elements are instantiated only once; later ShowView calls
    /// reuse them without reading the data again.
    /// </summary>
    private bool m_HasInitUI;

    //经验加成Elem组件
    private List<DoubleRewardElem> m_Elems = new List<DoubleRewardElem>();

    public override void ShowView(int activtiyId)
    {
        base.ShowView(activtiyId);
        m_ActivityId = activtiyId;
        InitUI();
        SetViewVisible(true);
    }

    //初始化UI
    void InitUI()
    {
        // Each element is instantiated from m_ElemPrefab, placed under m_ElemContainer with its
        // position and scale reset, and then filled from its dictionary value.
        if (!m_HasInitUI)
        {
            m_HasInitUI = true;
            StaticData.ActivityStaticData data = ActivityLogic.Instance.GetActivityData().GetActivityStaticDataById(m_ActivityId);
            m_ActivityDescription.text = data.Description;
            m_TimeRange.text = data.BeginTime + " - " + data.EndTime;

            var dic = ActivityLogic.Instance.GetActivityData().DoubleWeekendStaticDataDic;
            foreach (var item in dic)
            {
                //初始化经验加成Elem组件
                GameObject go = GameObject.Instantiate(m_ElemPrefab.gameObject) as GameObject;
                DoubleRewardElem elem = go.GetComponent<DoubleRewardElem>();
                m_Elems.Add(elem);
                Transform trans = go.transform;
                trans.SetParent(m_ElemContainer);
                trans.localPosition = Vector3.zero;
                trans.localScale = Vector3.one;
                elem.InitUI(item.Value);
            }
        }
    }
    public override void SetViewVisible(bool flag)
    {
        base.SetViewVisible(flag);
    }
    /// <summary>
    /// Sets the content's y to 0 and stops the parent ScrollRect's velocity; without that, leftover
    /// inertia would carry the list away from the top.
    /// </summary>
    public override void BackToTop()
    {
        Vector3 pos = m_ScrollContent.anchoredPosition3D;
        pos.y = 0;
        m_ScrollContent.anchoredPosition3D = pos;
        Transform trans = m_ScrollContent.transform.transform;
        ScrollRect scrollRect = trans.GetComponentInParent<ScrollRect>();
        if (scrollRect != null)
        {
            scrollRect.velocity = Vector2.zero;
        }
    }
}
