/*
 * Shows a daily-recharge activity: its description, time range, one row per reward target and the
 * player's current recharge amount. ShowView stores the activity id and runs the same refresh that
 * the "L2U_PlayerActivityDayRechargeStateNtf" listener runs while the component is enabled. Rows
 * are DayRechargeElem instances kept in m_Elems and reused across refreshes: surplus rows are
 * hidden and missing ones are instantiated from the prefab. The recharge button either sends a
 * payment message or opens the recharge window, depending on the platform.
 */
using System;
using System.Collections.Generic;
using StaticData;
using UnityEngine;
using UnityEngine.UI;

public class ActivityDayRecharge : ActivityDetailBase
{
    [SerializeField] private RectTransform m_ElemContainer;
    [SerializeField] private DayRechargeElem m_ElemPrefab;
    [SerializeField] private Text m_ActivityDescription;
    [SerializeField] private Text m_TimeRange;
    [SerializeField] private Text m_TxtCurRecharge;
    [SerializeField] private RectTransform m_ScrollContent;

    private int m_ActivityId;
    /// <summary>
    /// Pool of rows, only ever appended to; row i shows the i-th key of TargetStatus.
    /// </summary>
    private List<DayRechargeElem> m_Elems = new List<DayRechargeElem>();

    private void OnEnable()
    {
        // Registered on enable and removed on disable, so state notifications refresh the list
        // only while the component is active.
        EventManager.AddL2UEventListener("L2U_PlayerActivityDayRechargeStateNtf", new Callback(HandleActivityDayRechargeStateNtf));
    }

    private void OnDisable()
    {
        EventManager.RemoveL2UEventListener("L2U_PlayerActivityDayRechargeStateNtf", new Callback(HandleActivityDayRechargeStateNtf));
    }

    public override void ShowView(int activtiyId)
    {
        base.ShowView(activtiyId);
        m_ActivityId = activtiyId;
        SetViewVisible(true);
        // Fills the list at once instead of waiting for the next state notification.
        HandleActivityDayRechargeStateNtf();
    }

    public override void SetViewVisible(bool flag)
    {
        base.SetViewVisible(flag);
      
    }

    public override void BackToTop()
    {
        Vector3 newVec = m_ScrollContent.anchoredPosition3D;
        newVec.y = 0;
        m_ScrollContent.anchoredPosition3D = newVec;

        // Zeroing the velocity stops the ScrollRect's inertia from moving the content again after
        // the reset.
        ScrollRect scrollRect = m_ScrollContent.transform.GetComponentInParent<ScrollRect>();
        if (scrollRect != null)
        {
            scrollRect.velocity = Vector2.zero;
        }
    }

    public void OnRechargeBtnClick()
    {
        if (PCommonLogic.PlatformID == Protocols.EPID.NORTHAMERICA)
        {
            PCommonLogic.SendPaymentMessage();
        }
        else
        {
            UIManager.ShowUISync(EWndID.UI_Recharge);
        }
    }

    private void HandleActivityDayRechargeStateNtf()
    {
        // Relies on m_ActivityId having been set by ShowView; the static data is read without a
        // null check.
        StaticData.ActivityStaticData data = ActivityLogic.Instance.GetActivityData().GetActivityStaticDataById(m_ActivityId);
        m_ActivityDescription.text = data.Description;
        m_TimeRange.text = data.BeginTime + " - " + data.EndTime;
        DayRechargeData datas = ActivityLogic.Instance.GetActivityData().DayRechargeData;
        // Every pooled row is hidden first, so rows beyond the new target count stay hidden; e.g.
        // 5 pooled rows and 3 targets leave rows 3 and 4 hidden.
        for (int i = 0; i < m_Elems.Count; i++)
        {
            m_Elems[i].gameObject.SetActive(false);
        }
        if (datas != null)
        {
            // Returning here leaves all rows hidden and the current-recharge text unchanged.
            if(datas.TargetStatus == null)
                return;
            // Row order follows the dictionary's enumeration order of target ids.
            List<int> keys = new List<int>(datas.TargetStatus.Keys);
            for (int i = 0; i < keys.Count; i++)
            {
                if (i < m_Elems.Count)
                {
                    m_Elems[i].gameObject.SetActive(true);
                    m_Elems[i].InitUI(datas.GetConfigById(keys[i]), datas.TargetStatus[keys[i]]);
                }
                else
                {
                    GameObject elem = UnityEngine.Object.Instantiate(m_ElemPrefab.gameObject) as GameObject;
                    DayRechargeElem elemControl = elem.GetComponent<DayRechargeElem>();
                    m_Elems.Add(elemControl);
                    elemControl.InitUI(datas.GetConfigById(keys[i]),datas.TargetStatus[keys[i]]);
                    Transform trans = elem.transform;
                    trans.SetParent(m_ElemContainer);
                    trans.localPosition = Vector3.zero;
                    trans.localScale = Vector3.one;
                }
            }

            // The shown amount is capped at the highest target; e.g. with a top target of 1000, a
            // recharge of 1500 shows "1000+" and one of 800 shows "800".
            if (datas.CurDayRecharge > datas.GetMaxLevelRecharge())
            {
                m_TxtCurRecharge.text = datas.GetMaxLevelRecharge() + "+";
            }
            else
            {
                m_TxtCurRecharge.text = datas.CurDayRecharge.ToString();
            }
        }
    }
}
