/*
 * Shows one quest as a row in the detailed list. RefreshUI takes a combined info-and-template body
 * and sets the type icon and name, a single progress line, the reward icons, and the submit or
 * unfinished state; it also marks the quest read on first display. Reward icons are pooled and
 * reused by index, just as in the content zone. InitTemplate must run first, since it parents the
 * row and stores the DetailTitleZone that OnClickShowTips forwards to.
 */
using Protocols;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 任务详细目标的单个任务
/// </summary>
public class QuestDetailItem : MonoBehaviour
{
    [SerializeField]
    private Image m_ImgType;
    [SerializeField]
    private Sprite[] m_TypeSprs;
    [SerializeField]
    private Text m_TxtName;
    [SerializeField]
    private Text m_TxtTargetDesc;
    [SerializeField]
    private Text m_TxtTargetStatus;
    [SerializeField]
    private GameObject m_CommonItemPreb;
    [SerializeField]
    private RectTransform m_CommonItemParent;

    [SerializeField]
    private GameObject m_UnCompletedGO;
    [SerializeField]
    private GameObject m_BtnSubmitGO;

    /// <summary>
    /// Set from the info body on each refresh, and used by both OnSubmit and OnClickShowTips.
    /// </summary>
    private int m_TemplateId;
    private DetailTitleZone m_DetailTitleZone;
    private List<CommonItemBrief> m_RewardList = new List<CommonItemBrief>();

    public int TemplateId
    {
        get
        {
            return m_TemplateId;
        }
    }

    public void InitTemplate(RectTransform rectt, DetailTitleZone control)
    {
        // Kept for OnClickShowTips, which relies on this call having happened first.
        m_DetailTitleZone = control;
        transform.SetParent(rectt);
        transform.GetComponent<RectTransform>().InitialRectTransform();
    }

    public void RefreshUI(QuestInfoTempalteBody body)
    {
        m_TemplateId = body.InfoBody.TemplateId;
        //以下设置title
        SetTitle(body.TemplateBody.Name, body.SortType);
        SetTarget(body.TemplateBody.ReachItemSet, body.InfoBody.ReachItemSet);
        SetReward(body.TemplateBody.Reward);
        SetQuestStatus((AcceptedQuestStatus)(body.InfoBody.Status));
        SetViewVisible(true);
        //设置红点状态
        if (!body.InfoBody.IsRead)
        {
            QuestLogic.Instance.SendReadQuestReq(body.InfoBody.TemplateId);
            body.InfoBody.IsRead = true;
            CommonUI.Instance.MenuBar.RefreshQuestIconStatus();
        }
    }

    private void SetTitle(string name, EQuestSortType type)
    {
        m_TxtName.text = name;
        // Only Daily and Guild have icons, at indices 0 and 1 of m_TypeSprs; any other sort type
        // clears the sprite and logs an error.
        switch (type)
        {
            case EQuestSortType.Daily:
                m_ImgType.sprite = m_TypeSprs[0];
                break;
            case EQuestSortType.Guild:
                m_ImgType.sprite = m_TypeSprs[1];
                break;
            default:
                m_ImgType.sprite = null;
                Debug.LogError("type error" + type);
                break;
        }

    }

    private void SetTarget(List<QuestReachItemTemplateBody> listTmp, List<QuestReachItemInfoBody> listInfo)
    {
        if (listInfo != null && listTmp != null)
        {
            // Only one progress line is shown; lists that are non-null but empty leave the
            // previous texts in place.
            if (listInfo.Count >= 1 && listTmp.Count >= 1)
            {
                QuestReachItemInfoBody infoBody = listInfo[0];
                QuestReachItemTemplateBody tempBody = listTmp[0];
                // Picks the template whose ItemType matches the first info entry, falling back to
                // the first template, and the last match wins. Example: info type 3 with templates
                // of types 1 and 3 selects the second template, which shows its description in
                // brackets and a status such as (2/5), built from ReachedNum over ReachNum.
                for (int i = 0; i < listTmp.Count; i++)
                {
                    if (listTmp[i].ItemType == infoBody.ItemType)
                    {
                        tempBody = listTmp[i];
                    }
                }
                if (tempBody != null)
                {
                    m_TxtTargetDesc.text = "【" + tempBody.Description + "】";
                    m_TxtTargetStatus.text = "(" + infoBody.ReachedNum + "/" + tempBody.ReachNum + ")";
                }
                // Entries beyond the first are not displayed; two or more in either list is only
                // logged as an error.
                if (listInfo.Count >= 2 || listTmp.Count >= 2)
                {
                    Debug.LogError("日常或者舞团任务：" + m_TxtName.text + " 存在超过一条达成项，需要策划修改：" + listInfo.Count);
                }
            }
        }
        else
        {
            Debug.LogError("reachitem display error");
            m_TxtTargetDesc.text = string.Empty;
            m_TxtTargetStatus.text = string.Empty;
        }
    }

    private void SetReward(QuestRewardTemplateBody questRewardTemplateBody)
    {
        // Same pooled rebuild as the content zone: hide all icons, then list resources, then game
        // items, reusing icons by index.
        for (int i = 0; i < m_RewardList.Count; i++)
        {
            m_RewardList[i].SetViewVisible(false);
        }
        if (questRewardTemplateBody != null)
        {
            List<CommonItemInfo> rewardList = new List<CommonItemInfo>();
            //处理以前的资源
            if (questRewardTemplateBody.ResourceSet != null)
            {
                foreach (var item in questRewardTemplateBody.ResourceSet)
                {
                    // Resource keys missing from static data are logged and left out of the
                    // rewards.
                    StaticData.SpecialItemResStaticData resData = GlobalFunc.GetStaticDataById<StaticData.SpecialItemResStaticData>(item.Key);
                    if (resData != null)
                    {
                        CommonItemInfo commonInfo = new CommonItemInfo();
                        commonInfo.Count = item.Value;
                        commonInfo.ItemId = resData.Id;
                        rewardList.Add(commonInfo);
                    }
                    else
                    {
                        Debug.LogError("the resource type is not available:" + item.Key);
                    }
                }
            }
            //处理以前的物品
            if (questRewardTemplateBody.GameItemSet != null)
            {
                for (int i = 0; i < questRewardTemplateBody.GameItemSet.Count; i++)
                {
                    GameNormalItem gameItem = questRewardTemplateBody.GameItemSet[i];
                    CommonItemInfo commonInfo = new CommonItemInfo();
                    commonInfo.Count = gameItem.ItemCount;
                    commonInfo.ItemId = gameItem.ItemId;
                    commonInfo.LeftTime = gameItem.ItemDuration;
                    rewardList.Add(commonInfo);
                }
            }

            // Icons beyond the pool size are instantiated under m_CommonItemParent and added to
            // the pool, which never shrinks.
            for (int i = 0; i < rewardList.Count; i++)
            {
                int WarriorCount = m_RewardList.Count;
                CommonItemBrief commonItemScript;
                if (i < WarriorCount)
                {
                    commonItemScript = m_RewardList[i];
                }
                else
                {
                    GameObject warriorInstance = GameObject.Instantiate(m_CommonItemPreb.gameObject) as GameObject;
                    warriorInstance.transform.SetParent(m_CommonItemParent);
                    warriorInstance.GetComponent<RectTransform>().InitialRectTransform();
                    commonItemScript = warriorInstance.GetComponent<CommonItemBrief>();
                    m_RewardList.Add(commonItemScript);
                }
                if (commonItemScript != null)
                {
                    commonItemScript.name = "CommonItem_" + i;
                    commonItemScript.InitItem(rewardList[i], true, true);
                    commonItemScript.SetViewVisible(true);
                }
            }
        }
    }

    private void SetQuestStatus(AcceptedQuestStatus status)
    {
        // Completed shows the submit button, InProgress the unfinished marker, and Acceptable
        // neither; other values only log an error.
        if (status == AcceptedQuestStatus.Completed)
        {
            m_BtnSubmitGO.SetActive(true);
            m_UnCompletedGO.SetActive(false);
        }
        else if (status == AcceptedQuestStatus.InProgress)
        {
            m_BtnSubmitGO.SetActive(false);
            m_UnCompletedGO.SetActive(true);
        }
        else if (status == AcceptedQuestStatus.Acceptable)
        {
            m_BtnSubmitGO.SetActive(false);
            m_UnCompletedGO.SetActive(false);
        }
        else
        {
            Debug.LogError("status error:" + status);
        }
    }

    public void OnClickShowTips()
    {
        m_DetailTitleZone.OnShowTips(m_TemplateId, transform);
    }

    public void OnSubmit()
    {
        QuestLogic.Instance.SendSubmitQuestReq(m_TemplateId);
    }

    public void SetViewVisible(bool flag)
    {
        if (!flag)
        {
            // Reward icons are hidden before the row itself is turned off.
            for (int i = 0; i < m_RewardList.Count; i++)
            {
                m_RewardList[i].SetViewVisible(false);
            }
        }
        gameObject.SetActive(flag);
    }
}
