/*
 * Lists every cumulative-spend tier of an activity and keeps the rows in step with the player's
 * claim status. ShowView stores the activity id, builds the rows once from the shared
 * TotalConsumptionDataDic and applies the current status. The state-notification listener,
 * registered only while the panel is enabled, reapplies the status later. Statuses are matched to
 * rows by position, so the order of TargetStatus has to follow the dictionary enumeration order
 * used when the rows were built.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using Protocols;
using StaticData;

public class TConsumptionContent : ActivityDetailBase
{
    
    [SerializeField]
    private RectTransform m_ElemContainer;

    [SerializeField]
    private TConsumptionElem m_ElemPrefab ;

    [SerializeField]
    private Text m_ActivityDescription;

    [SerializeField]
    private Text m_TimeRange;

    [SerializeField]
    private Text m_TxtCurConsumption;

    [SerializeField]
    private RectTransform m_ScrollContent;
    /// <summary>
    /// Guards InitUI so the rows are built only on the first ShowView.
    /// </summary>
    private bool m_HasInitUI = false;
    private int m_ActivityId;
    /// <summary>
    /// Rows in creation order; index i receives TargetStatus[i].
    /// </summary>
    private List<TConsumptionElem> m_Elems = new List<TConsumptionElem>();


    private void OnEnable()
    {
        // Rows refresh from notifications only while this panel is enabled; OnDisable removes the
        // same handler.
        EventManager.AddL2UEventListener("L2U_PlayerActivityTotalConsumptionStateNtf", HandleActivityTotalConsumptionStateNtf);
    }
    private void OnDisable()
    {
        EventManager.RemoveL2UEventListener("L2U_PlayerActivityTotalConsumptionStateNtf", HandleActivityTotalConsumptionStateNtf);
    }

    public override void ShowView(int activtiyId)
    {
        base.ShowView(activtiyId);
        m_ActivityId = activtiyId;
        SetViewVisible(true);
        InitUI();
        // Applies the status already held in ActivityLogic rather than waiting for the next
        // notification.
        HandleActivityTotalConsumptionStateNtf();
    }

    public override void SetViewVisible(bool flag)
    {
        base.SetViewVisible(flag);
    }

    /// <summary>
    /// Snaps the list to the top: y is zeroed and the parent ScrollRect's velocity is cleared so
    /// inertia does not move it again.
    /// </summary>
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

            Dictionary<int, TotalConsumptionConf> consumptions = ActivityLogic.Instance.GetActivityData().TotalConsumptionData.TotalConsumptionDataDic;


            // One row per configured tier, created in the dictionary's enumeration order.
            foreach (var verElem in consumptions)
            {
                var go = Instantiate(m_ElemPrefab.gameObject) as GameObject;
                TConsumptionElem  elem = go.GetComponent<TConsumptionElem>();
                m_Elems.Add(elem);
                elem.InitUI(verElem.Value);

                Transform elemTfm = go.transform;
                elemTfm.SetParent(m_ElemContainer);
                elemTfm.localPosition = Vector3.zero;
                elemTfm.localScale = Vector3.one;
            }
        }


    }

    void HandleActivityTotalConsumptionStateNtf()
    {
        TotalConsumptionData totalConsumptionData = ActivityLogic.Instance.GetActivityData().TotalConsumptionData;
        if (totalConsumptionData.TargetStatus != null)
        {
            for (int i = 0; i < totalConsumptionData.TargetStatus.Count; i++)
            {
                // Statuses beyond the number of rows are skipped.
                if (i < m_Elems.Count)
                    m_Elems[i].RefreshUI(totalConsumptionData.TargetStatus[i]);
            }
        }
        else
        {
            Debug.LogError("have not get the TotalConsumptionData status");
        }

        // Caps the shown total at the top tier. With a top tier of 5000, a total of 6200 shows
        // "5000+", while a total of exactly 5000 shows "5000".
        if (totalConsumptionData.CurTotalConsumption > totalConsumptionData.GetMaxLevelConsumption())
            m_TxtCurConsumption.text = totalConsumptionData.GetMaxLevelConsumption().ToString() + "+";
        else
            m_TxtCurConsumption.text = totalConsumptionData.CurTotalConsumption.ToString();
    }

}
