/*
 * Lists every cumulative-online-time tier of an activity and shows a live online-time counter
 * while tiers remain to be reached. ShowView builds the rows once, applies the status held in
 * ActivityLogic and sends an open-UI request for the activity. The state-notification handler,
 * registered while the panel is enabled, reapplies the status later. Update advances
 * m_CurOnlineSeconds by frame time while counting is on, and OnDisable writes the whole seconds
 * back into the shared TotalOnlineData, so the next status pass reseeds from there. Statuses are
 * matched to rows by position, in the dictionary order used to build them.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using Protocols;
using StaticData;

public class TOnlineContent : ActivityDetailBase
{

    [SerializeField]
    private RectTransform m_ElemContainer;

    [SerializeField]
    private TOnlineElem m_ElemPrefab;

    [SerializeField]
    private Text m_ActivityDescription;

    [SerializeField]
    private Text m_TimeRange;

    [SerializeField]
    private Text m_TxtCurOnlineSeconds;

    [SerializeField]
    private Text m_TxtCurOnline;

    [SerializeField]
    private RectTransform m_ScrollContent;
    private bool m_HasInitUI = false;
    private int m_ActivityId;
    /// <summary>
    /// Set by the status handler; it is true only while the activity is open and some applied tier
    /// is still unreached.
    /// </summary>
    private bool m_UpdateOnlineTime = false;
    /// <summary>
    /// Local running total in seconds, reseeded from TotalOnlineData.CurTotalOnlineSeconds on each
    /// status pass.
    /// </summary>
    private float m_CurOnlineSeconds = 0;
    /// <summary>
    /// Frame counter that throttles rewriting of the counter text.
    /// </summary>
    private int m_count = 0;
    private List<TOnlineElem> m_Elems = new List<TOnlineElem>();


    private void Update()
    {
        if (m_UpdateOnlineTime)
        {
            m_CurOnlineSeconds += Time.deltaTime;
            m_count++;
            // The counter resets once it passes 10, so the text is rewritten every 11th frame
            // while time still accrues every frame.
            if (m_count > 10)
            {
                m_count = 0;
                m_TxtCurOnlineSeconds.text = CalOnlineTime((int)m_CurOnlineSeconds);
            }
        }
    }

    private void OnEnable()
    {
        EventManager.AddL2UEventListener("L2U_PlayerActivityTotalOnlineStateNtf ", HandleActivityTotalOnlineStateNtf);
    }
    private void OnDisable()
    {
        EventManager.RemoveL2UEventListener("L2U_PlayerActivityTotalOnlineStateNtf ", HandleActivityTotalOnlineStateNtf);
        // Stores the local total back, truncated to whole seconds; for example, 75.8 becomes 75.
        ActivityLogic.Instance.GetActivityData().TotalOnlineData.CurTotalOnlineSeconds = (int)m_CurOnlineSeconds;
    }

    public override void ShowView(int activtiyId)
    {
        base.ShowView(activtiyId);
        m_ActivityId = activtiyId;
        InitUI();
        // Applies the status already held in ActivityLogic before the view is shown.
        HandleActivityTotalOnlineStateNtf();
        SetViewVisible(true);
        // Sent after the first status pass, carrying the shown activity id.
        PlayerActivityTotalOnlineOpenUIReq req = new PlayerActivityTotalOnlineOpenUIReq();
        req.activityId = m_ActivityId;
        ClientNet.SendMessage(req);
    }

    public override void SetViewVisible(bool flag)
    {
        base.SetViewVisible(flag);
    }

    public override void BackToTop()
    {
        var pos = m_ScrollContent.anchoredPosition3D;
        pos.y = 0;
        m_ScrollContent.anchoredPosition3D = pos;

        ScrollRect scrollRect = m_ScrollContent.transform.GetComponentInParent<ScrollRect>();
        if (scrollRect != null)
            scrollRect.velocity = Vector2.zero;
    }

    void InitUI()
    {
        if (m_HasInitUI == false)
        {
            m_HasInitUI = true;

            var activityData = ActivityLogic.Instance.GetActivityData().GetActivityStaticDataById(m_ActivityId);
            m_ActivityDescription.text = activityData.Description;
            m_TimeRange.text = activityData.BeginTime + " - " + activityData.EndTime;

            Dictionary<int, TotalOnlineConf> onlineDic = ActivityLogic.Instance.GetActivityData().TotalOnlineData.TotalOnlineDataDic;


            foreach (var verElem in onlineDic)
            {
                var go = Instantiate(m_ElemPrefab.gameObject) as GameObject;
                TOnlineElem elem = go.GetComponent<TOnlineElem>();
                m_Elems.Add(elem);
                elem.InitUI(verElem.Value);

                Transform elemTfm = go.transform;
                elemTfm.SetParent(m_ElemContainer);
                elemTfm.localPosition = Vector3.zero;
                elemTfm.localScale = Vector3.one;
            }
        }


    }

    void HandleActivityTotalOnlineStateNtf()
    {
        TotalOnlineData totalOnlineData = ActivityLogic.Instance.GetActivityData().TotalOnlineData;
        // Stays true only if no applied status is UNOPENED or NOTCOMPLETED. With no status list,
        // it stays true.
        bool canReceive = true;
        if (totalOnlineData != null)
        {
            if (totalOnlineData.TargetStatus != null)
            {
                for (int i = 0; i < totalOnlineData.TargetStatus.Count; i++)
                {
                    // Statuses beyond the number of rows are neither shown nor counted toward
                    // canReceive.
                    if (i < m_Elems.Count)
                    {
                        m_Elems[i].RefreshUI(totalOnlineData.TargetStatus[i]);
                        if (canReceive && (totalOnlineData.TargetStatus[i] == ACTIVITY_TARGET_STATUS_TYPE.UNOPENED || totalOnlineData.TargetStatus[i] == ACTIVITY_TARGET_STATUS_TYPE.NOTCOMPLETED))
                        {
                            canReceive = false;
                        }
                    }
                }
            }

            if (totalOnlineData.IsOpening)
            {
                m_TxtCurOnlineSeconds.gameObject.SetActive(true);
                m_TxtCurOnline.gameObject.SetActive(true);
                // Reseeds the local counter, which discards any time accrued locally since the
                // last store.
                m_CurOnlineSeconds = totalOnlineData.CurTotalOnlineSeconds;
                // A tier still to reach keeps the counter ticking; otherwise a fixed label
                // replaces the time.
                if (!canReceive)
                {
                    m_UpdateOnlineTime = true;
                    m_TxtCurOnlineSeconds.text = CalOnlineTime(totalOnlineData.CurTotalOnlineSeconds);
                }
                else
                {
                    m_UpdateOnlineTime = false;
                    m_TxtCurOnlineSeconds.text = "Claime";
                }
            }
            else
            {
                m_UpdateOnlineTime = false;
                m_TxtCurOnlineSeconds.gameObject.SetActive(false);
                m_TxtCurOnline.gameObject.SetActive(false);
            }
        }
        else
        {
            Debug.LogError("Total Online data is null !");
        }

    }

    /// <summary>
    /// Formats whole seconds as minutes plus the remaining seconds; for example, 125 gives 2 and 5,
    /// which returns "2M5S".
    /// </summary>
    string CalOnlineTime(int totalSeconds)
    {
        int minute = totalSeconds / 60;
        int seconds = totalSeconds % 60;
        return minute + "M" + seconds + "S";
    }
}
