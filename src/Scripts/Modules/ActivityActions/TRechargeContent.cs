/*
 * Shows the detail panel of the cumulative recharge activity. ShowView records the activity id
 * and, the first time only, builds the description, the date range and one tier row per configured
 * tier. It then applies the current status. While the panel is enabled, it also listens for the
 * total-recharge state notification and reapplies the status each time one arrives. Statuses are
 * matched to rows by position, and the top text shows the current recharge total capped at the
 * highest tier.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using StaticData;

/// <summary>
/// 累计充值活动界面
/// </summary>
public class TRechargeContent : ActivityDetailBase
{

    [SerializeField]
    private RectTransform m_ElemContainer;

    [SerializeField]
    private ActivityTRechargeElem m_ElemPrefab;

    [SerializeField]
    private Text m_ActivityDescription;

    [SerializeField]
    private Text m_TimeRange;

    [SerializeField]
    private Text m_TxtCurRecharge;

    [SerializeField]
    private RectTransform m_ScrollContent;
    #region monobehaviour
    /// <summary>
    /// The listener's lifetime follows the enabled state, so a disabled panel ignores status
    /// updates and catches up at the next ShowView.
    /// </summary>
    void OnEnable()
    {
        EventManager.AddL2UEventListener("L2U_PlayerActivityTotalRechargeStateNtf", HandleActivityTotalRechargeStateNtf);
    }
    void OnDisable()
    {
        EventManager.RemoveL2UEventListener("L2U_PlayerActivityTotalRechargeStateNtf", HandleActivityTotalRechargeStateNtf);

    }
    #endregion

    /// <summary>
    /// Guards InitUI so rows are created only once for the life of this panel.
    /// </summary>
    private bool m_HasInitUI;

    private int m_ActivityId;

    private List<ActivityTRechargeElem> m_Elems = new List<ActivityTRechargeElem>();

    #region Base
    public override void ShowView(int activtiyId)
    {
        base.ShowView(activtiyId);
        m_ActivityId = activtiyId;
        SetViewVisible(true);
        InitUI();
        // Applied right away, so the rows reflect the stored status without waiting for a
        // notification.
        HandleActivityTotalRechargeStateNtf();
    }

    public override void SetViewVisible(bool flag)
    {
        base.SetViewVisible(flag);
    }

    public override void BackToTop()
    {
        Vector3 tmp = m_ScrollContent.anchoredPosition3D;
        tmp.y = 0;
        m_ScrollContent.anchoredPosition3D = tmp;
        // Also stops scroll inertia, so the content does not drift away from the top after the
        // reset.
        ScrollRect s = m_ScrollContent.transform.GetComponentInParent<ScrollRect>();
        if (s != null)
        {
            s.velocity = Vector2.zero;
        }
    }
    #endregion

    public void OnRechargeBtnClick()
    {        
        if (PCommonLogic.PlatformID == Protocols.EPID.NORTHAMERICA)
        {
            PCommonLogic.SendPaymentMessage();
        }
        else
        {
            UIManager.ShowUISync(EWndID.UI_Recharge, null);
        }
    }

    private void InitUI()
    {
        if (!m_HasInitUI)//避免重复多次
        {
            // This flag is set before building and never reset, so a later ShowView with another
            // activity id keeps the first activity's texts and rows.
            m_HasInitUI = true;
            ActivityStaticData asd = ActivityLogic.Instance.GetActivityData().GetActivityStaticDataById(m_ActivityId);
            m_ActivityDescription.text = asd.Description;
            m_TimeRange.text=asd.BeginTime+" - "+asd.EndTime;

            Dictionary<int, TotalRechargeConf> dic = ActivityLogic.Instance.GetActivityData().TotalRechargeData.TotalRechargeStaticDataDic;
            // Rows are added in the dictionary's enumeration order, and m_Elems keeps that order
            // for status matching.
            foreach (var staticData in dic)
            {
                GameObject go = Instantiate(m_ElemPrefab.gameObject) as GameObject;
                ActivityTRechargeElem elem = go.GetComponent<ActivityTRechargeElem>();
                m_Elems.Add(elem);
                TotalRechargeConf conf = staticData.Value;
                elem.InitUI(conf);
                Transform tf = go.transform;
                tf.SetParent(m_ElemContainer);
                tf.localPosition = Vector3.zero;
                tf.localScale = Vector3.one;
            }
        }
    }

    private void HandleActivityTotalRechargeStateNtf()
    {
        TotalRechargeData trecharddata = ActivityLogic.Instance.GetActivityData().TotalRechargeData;

        //刷新状态(领取 未领取 可领取)
        if (trecharddata.TargetStatus != null)
        {
            for (int i = 0; i < trecharddata.TargetStatus.Count; i++)
            {
                // Status i goes to row i. Statuses beyond the row count are ignored, and rows
                // without a status keep their last look.
                if (i< m_Elems.Count)
                {
                    m_Elems[i].RefreshUI(trecharddata.TargetStatus[i]);
                }
            }
        }
        else
        {
            Debug.LogError("have not get the TotalRechargeData status");
        }

        //顶部文字
        if (trecharddata.CurTotalRecharge > trecharddata.GetMaxLevelRecharge())
        {
            m_TxtCurRecharge.text = trecharddata.GetMaxLevelRecharge()+"+";
        }
        else
        {
            m_TxtCurRecharge.text = trecharddata.CurTotalRecharge.ToString();
        }
    }
}
