/*
 * Drives the seven-day-target activity panel. InitUI creates one row per seven-day target config
 * the first time the panel is shown. RefreshUI then pushes each server-reported status into the
 * row at the same position and stores the activity and reward end times. While enabled, the panel
 * listens for the state notification event and refreshes on it. Update re-renders both countdowns
 * about once per second from the stored end times and the server clock.
 */
using StaticData;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Protocols;

public class ActivityDetail7DaysTarget : ActivityDetailBase
{
    [SerializeField]
    private RectTransform m_ElemContainer;

    [SerializeField]
    private ActivityElem7DaysTarget m_ElemPrefab;

    [SerializeField]
    private Text m_ActivityTime;

    [SerializeField]
    private Text m_ActivityDesc;

    [SerializeField]
    private RectTransform m_ScrollContent;

    [SerializeField]
    private Text m_DueTimeTxt;

    [SerializeField]
    private Text m_RewardDueTimeTxt;

    [SerializeField]
    public ScrollRect m_ScrollRect;

    /// <summary>
    /// Guards InitUI so rows are instantiated only once per component lifetime; later ShowView
    /// calls only refresh statuses.
    /// </summary>
    private bool m_HasInitUI = false;
    private int m_ActivityId;

    public List<ActivityElem7DaysTarget> Elems
    {
        get { return m_Elems; }
    }

    /// <summary>
    /// Rows in creation order; RefreshUI matches status list indexes against this order.
    /// </summary>
    private List<ActivityElem7DaysTarget> m_Elems = new List<ActivityElem7DaysTarget>();

    #region Unity

    /// <summary>
    /// The listener is registered only while enabled, so notifications that arrive while the panel
    /// is hidden do not refresh it.
    /// </summary>
    void OnEnable()
    {
        EventManager.AddL2UEventListener("L2U_ActivitySevenDayTargetStateNtf", HandleActivity7DaysTargetStateNtf);
    }

    void OnDisable()
    {
        EventManager.RemoveL2UEventListener("L2U_ActivitySevenDayTargetStateNtf", HandleActivity7DaysTargetStateNtf);
    }

    private float m_CurTime = 0;

    /// <summary>
    /// Until RefreshUI runs, these hold default(DateTime), so the remaining time is negative and
    /// the countdown reads "Closed".
    /// </summary>
    private DateTime m_ActDuetime = new System.DateTime();
    private DateTime m_RewDuetime = new DateTime();

    private void Update()
    {
        // Throttles the countdown to roughly one update per second of game time instead of one per
        // frame.
        if (Time.time - m_CurTime > 1)
        {
            m_CurTime = Time.time;
            SetTimeToShow((int)((m_ActDuetime - ServerTime.Instance.CurServerTime).TotalSeconds), m_DueTimeTxt);
            SetTimeToShow((int)((m_RewDuetime - ServerTime.Instance.CurServerTime).TotalSeconds), m_RewardDueTimeTxt);
        }
    }

    #endregion

    /// <summary>
    /// InitUI must run before RefreshUI, because RefreshUI only updates rows that already exist in
    /// m_Elems.
    /// </summary>
    public override void ShowView(int activityId)
    {
        m_ActivityId = activityId;
        InitUI();
        RefreshUI();
        SetViewVisible(true);
    }

    void HandleActivity7DaysTargetStateNtf()
    {
        RefreshUI();
        // Besides refreshing, each state notification fires the seven-day-target guide step.
        GuideData.Instance.Trigger(EGuideStep.SevenDayTarget_ACClose);
    }

    /// <summary>
    /// 初始化界面
    /// </summary>
    private void InitUI()
    {
        if (!m_HasInitUI)
        {
            m_HasInitUI = true;
        }
        else
        {
            return;
        }
        ActivityStaticData activityElem = ActivityLogic.Instance.GetActivityData().GetActivityStaticDataById(m_ActivityId);
        m_ActivityDesc.text = activityElem.Description;

        Dictionary<int, SevenDayTargetConf> confDics = ActivityLogic.Instance.GetActivityData().SevenDayTargetConfDic;

        // One row per dictionary entry, in enumeration order; each row keeps its config for later
        // claim requests.
        foreach (KeyValuePair<int, SevenDayTargetConf> item in confDics)
        {
            var go = Instantiate(m_ElemPrefab.gameObject) as GameObject;
            var comp = go.GetComponent<ActivityElem7DaysTarget>();
            m_Elems.Add(comp);
            comp.RefreshUI(item.Value);
            var trans = go.transform;
            trans.SetParent(m_ElemContainer);
            trans.localPosition = Vector3.zero;
            trans.localScale = Vector3.one;
        }
    }

    void RefreshUI()
    {
        PlayerActivitySevenDayTargetStateNtf stateNtf = ActivityLogic.Instance.GetActivityData().TargetStateNtf;
        List<ACTIVITY_TARGET_STATUS_TYPE> statusList = stateNtf.targetStatus;
        // Statuses are applied by position: status i goes to row i. Statuses beyond the row count
        // are ignored, and rows beyond the status count keep their last state.
        for (int i = 0; i < statusList.Count; i++)
        {
            if (i < m_Elems.Count)
            {
                m_Elems[i].RefreshUI(statusList[i]);
            }
        }

        //活动剩余时间
        var bTime = stateNtf.beginTime;
        var eTime = stateNtf.endTime;
        m_ActivityTime.text = bTime.ToString("yyyy-MM-dd HH:mm:ss") + " - " + eTime.ToString("yyyy-MM-dd HH:mm:ss");
        m_ActDuetime = eTime;
        m_RewDuetime = stateNtf.rewardEndTime;
    }



    /// <summary>
    /// 显示剩余时间
    /// </summary>
    /// <param name="dueTime"></param>
    private void SetTimeToShow(int dueTime, Text UIText)
    {
        string ntime = string.Empty;

        if (dueTime <= 0) { ntime = "Closed"; }
        else if (dueTime <= 60) { ntime = String.Concat(dueTime, "s"); }
        else if (dueTime <= 3600 && dueTime > 60)
        {
            int temp_Minute = GetMinute(dueTime);
            int temp_second = dueTime % 60;
            ntime = String.Concat(temp_Minute, "m", temp_second, "s");
           
        }
        else if (dueTime <= 24 * 3600 && dueTime > 3600)
        {
            int temp_Hour = GetHour(dueTime);
            int temp_Minute = GetMinute(dueTime % 3600);
            int temp_second = dueTime % 60;
            ntime = string.Format("{0}hr{1}m{2}s", temp_Hour, temp_Minute, temp_second);
        }
        else if (dueTime > 24 * 3600)
        {
            int temp_Day = GetDay(dueTime);
            int temp_Hour = GetHour(dueTime % (3600 * 24));
            int temp_Minute = GetMinute(dueTime % 3600);
            int temp_second = dueTime % 60;
            ntime = string.Format("{0}d{1}hr{2}m{3}s", temp_Day, temp_Hour, temp_Minute, temp_second);
        }
        // The prefix is chosen by comparing the Text reference itself; any other Text passed in is
        // left unchanged.
        if (UIText == m_DueTimeTxt)
        {
            UIText.text = "Event ending time:" + ntime;
        }
        else if (UIText == m_RewardDueTimeTxt)
        {
            UIText.text = "Reward claiming deadline:" + ntime;
        }
        
    }

    private int GetMinute(int time)
    {
        int minute = 0;
        // Subtracting the remainder first makes this exact whole-minute division; for non-negative
        // input it equals time / 60.
        minute = (time - (time % 60)) / 60;
        return minute;
    }

    private int GetHour(int time)
    {
        int hour = 0;
        hour = (time - (time % 3600)) / 3600;
        return hour;
    }

    private int GetDay(int time)
    {
        int day = 0;
        day = (time - (time % (3600 * 24))) / (3600 * 24);
        return day;
    }

    public override void SetViewVisible(bool flag)
    {
        base.SetViewVisible(flag);
    }
    /// <summary>
    /// Scrolls the list back to the top by zeroing the content's y offset. Zeroing the parent
    /// ScrollRect's velocity stops any ongoing inertial scroll from moving it away again.
    /// </summary>
    public override void BackToTop()
    {
        Vector3 contentPos = m_ScrollContent.anchoredPosition3D;
        contentPos.y = 0;
        m_ScrollContent.anchoredPosition3D = contentPos;
        var scrollView = m_ScrollContent.transform.GetComponentInParent<ScrollRect>();
        if (scrollView != null)
        {
            //处理Scrollview的滑动位置
            scrollView.velocity = Vector2.zero;
        }
    }
}
