/*
 * Top-level activity center window, choosing which panel to open when shown. An explicit
 * "SelectedActivity" id comes first. Otherwise an unfinished seven-day-target guide quest opens
 * that activity. Otherwise "IsFirstOpen" equal to 1 shows the big-icon announcement list, and
 * anything else opens the Limit group. Shared tooltip views are attached to this window's canvas
 * on show and freed on hide.
 */
using Protocols;
using StaticData;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ActivityCenterControl : UIWindow
{
    [SerializeField]
    private ActivityAnnouncement m_Announcement;

    [SerializeField]
    private ActivityContent m_ActivityContent;

    #region Method

    protected override void ReadyToShow(object uiData)
    {
        CommonUI.Instance.ItemDetailView.AttachTo(UICanvas.transform, true);
        CommonUI.Instance.BuffTips.AttachTo(UICanvas.transform, true);

        base.ReadyToShow(uiData);
        var uiParamDatas = uiData as Dictionary<string, int>;
        if (uiParamDatas != null && uiParamDatas.ContainsKey("SelectedActivity"))
        {
            m_Announcement.SetViewVisible(false);
            StartCoroutine(m_ActivityContent.ShowView(uiParamDatas["SelectedActivity"]));
        }
        else
        {
            QuestInfoBody quest = QuestLogic.Instance.GetQuestInfoBodyByTemplateId((int)EGuideQuestId.SevenDayTarget);
            // If the quest is missing or already completed, the code falls through to the other
            // branches.
            if (quest != null && quest.Status != (byte)AcceptedQuestStatus.Completed)
            {
                m_Announcement.SetViewVisible(false);
                StartCoroutine(m_ActivityContent.ShowView(ActivityLogic.Instance.GetActivityData().GetActivityIdByType(ACTIVITY_TYPE.SevenDayTarget)));
            }
            else if (uiParamDatas != null && uiParamDatas.ContainsKey("IsFirstOpen") && uiParamDatas["IsFirstOpen"] == 1)
            {
                m_ActivityContent.SetViewVisible(false);
                StartCoroutine(m_Announcement.ShowView(ActivityLogic.Instance.GetActivityData().GetActivitiesHasBigIconInCenter()));

                // Assigned after the announcement coroutine has started; a click hides the list
                // and opens that activity's content.
                m_Announcement.OnAnnouncementClickAction = (activityId) =>
                {
                    m_Announcement.SetViewVisible(false);
                    StartCoroutine(m_ActivityContent.ShowView(activityId));
                };
            }
            else
            {
                m_Announcement.SetViewVisible(false);
                StartCoroutine(m_ActivityContent.SelectGroupType(ActivityGroupType.Limit));
            }
        }
    }

    protected override void AlreadyHide()
    {
        CommonUI.Instance.ItemDetailView.Free();
        CommonUI.Instance.BuffTips.Free();
        base.AlreadyHide();
        // Both panels are hidden so the next ReadyToShow starts from a known state before it picks
        // which panel to show.
        m_Announcement.SetViewVisible(false);
        m_ActivityContent.SetViewVisible(false);
    }


    #endregion
}
