/*
 * Fills the lower content area of a quest panel for one quest template id. RefreshContent fetches
 * the player's quest info and the static template from QuestLogic. It then writes the description,
 * lays out one condition row per matched reach item, builds the reward icons, and switches between
 * the submit button and the unfinished marker by status. Condition rows and reward icons are kept
 * in two pools that only grow: each refresh hides every pooled entry first, then reuses entries by
 * index and instantiates new ones only when a pool runs short. The stored template id is what
 * OnSubmit later sends to the server.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 任务内容Buttom区域
/// </summary>
public class QuestContentZone : MonoBehaviour
{
    [SerializeField]
    private Text m_TxtContentDesc;
    [SerializeField]
    private QuestConditionItem m_PreQuestConditionItem;
    [SerializeField]
    private RectTransform m_ConditionParent;

    [SerializeField]
    private GameObject m_CommonItemPreb;
    [SerializeField]
    private RectTransform m_CommonItemParent;

    [SerializeField]
    private GameObject m_UnCompletedGO;
    [SerializeField]
    private GameObject m_BtnSubmitGO;

    /// <summary>
    /// Pool of reward icons reused across refreshes; entries beyond the current reward count are
    /// hidden, never destroyed.
    /// </summary>
    private List<CommonItemBrief> m_RewardList = new List<CommonItemBrief>();
    /// <summary>
    /// Pool of condition rows, parented under m_ConditionParent when created and reused by index on
    /// later refreshes.
    /// </summary>
    private List<QuestConditionItem> m_QuestConditionItems = new List<QuestConditionItem>();

    /// <summary>
    /// 提交任务的按钮
    /// </summary>
    public RectTransform ButSubmitRectt
    {
        get
        {
            return m_BtnSubmitGO.GetComponent<RectTransform>();
        }
    }

    /// <summary>
    /// 出现任务条件的的描述，将会使用这个值
    /// </summary>
    public RectTransform ContentDescRectt
    {
        get
        {
            return m_TxtContentDesc.GetComponent<RectTransform>();
        }
    }

    private int m_TemplateId;

    public void RefreshContent(int templateId)
    {
        // Stored before the null check, so OnSubmit still sends this id even when the view ends up
        // hidden.
        m_TemplateId = templateId;
        Protocols.QuestInfoBody infoBody = QuestLogic.Instance.GetQuestInfoBodyByTemplateId(templateId);
        Protocols.QuestTemplateBody templateBody = QuestLogic.Instance.GetQuestTemplateByTempId(templateId);
        // Both the player's quest info and the static template must exist; if either is missing,
        // the whole zone is hidden instead of showing partial data.
        if (infoBody != null && templateBody != null)
        {
            // Leading carriage returns and line feeds are trimmed and replaced by a two-space
            // indent, so a description that begins with a blank line still starts flush with that
            // indent.
            m_TxtContentDesc.text = "  " + templateBody.Description.TrimStart('\r', '\n');
            SetTarget(templateBody.ReachItemSet, infoBody.ReachItemSet);
            SetReward(templateBody.Reward);
            SetQuestStatus((Protocols.AcceptedQuestStatus)infoBody.Status);
            SetViewVisible(true);
        }
        else
        {
            SetViewVisible(false);
        }
    }

    private void SetTarget(List<Protocols.QuestReachItemTemplateBody> listTmp, List<Protocols.QuestReachItemInfoBody> listInfo)
    {
        // Every pooled row is hidden first, so rows left over from a quest with more conditions do
        // not stay on screen.
        for (int i = 0; i < m_QuestConditionItems.Count; i++)
        {
            m_QuestConditionItems[i].HideSelf();
        }
        if (listInfo != null && listTmp != null)
        {
            //把Info转为字典
            Dictionary<ushort, Protocols.QuestReachItemInfoBody> dicInfo = new Dictionary<ushort, Protocols.QuestReachItemInfoBody>();
            if (listInfo != null)
            {
                for (int i = 0; i < listInfo.Count; i++)
                {
                    Protocols.QuestReachItemInfoBody temp = listInfo[i];
                    if (temp != null)
                    {
                        dicInfo.Add(temp.ItemType, temp);
                    }
                }
            }
            for (int i = 0; i < listTmp.Count; i++)
            {
                Protocols.QuestReachItemTemplateBody reachTemp = listTmp[i];
                Protocols.QuestReachItemInfoBody reachInfoBody = null;
                //做匹配
                if (dicInfo.ContainsKey(reachTemp.ItemType))
                {
                    reachInfoBody = dicInfo[reachTemp.ItemType];
                    // Removing the matched entry means a second template with the same ItemType
                    // finds no info and is skipped with an error.
                    dicInfo.Remove(reachTemp.ItemType);
                }
                if (reachInfoBody == null)
                {
                    Debug.LogError("reachInfoBody is null");
                    // A template with no progress info is skipped, leaving its row slot hidden and
                    // its number unused; with templates of types 1, 2 and 3 and info only for 1
                    // and 3, rows 1 and 3 are shown.
                    continue;
                }

                int WarriorCount = m_QuestConditionItems.Count;
                QuestConditionItem questConditionScript;
                // Rows are matched to templates by loop index i, not by how many rows were filled,
                // so the pool grows to the full template count.
                if (i < WarriorCount)
                {
                    questConditionScript = m_QuestConditionItems[i];
                }
                else
                {
                    GameObject warriorInstance = GameObject.Instantiate(m_PreQuestConditionItem.gameObject) as GameObject;
                    questConditionScript = warriorInstance.GetComponent<QuestConditionItem>();
                    questConditionScript.InitQuestConditionItem(m_ConditionParent);
                    m_QuestConditionItems.Add(questConditionScript);
                }

                if (questConditionScript != null)
                {
                    // Row names and displayed numbers are one-based, unlike the zero-based reward
                    // icon names.
                    questConditionScript.name = "CommonItem_" + (i + 1);
                    questConditionScript.RefreshItemData(i + 1, reachInfoBody, reachTemp);
                }
            }
        }
        else
        {
            Debug.LogError("reachitem display error");
            // Clears the description RefreshContent just wrote, since the conditions cannot be
            // shown.
            m_TxtContentDesc.text = string.Empty;
        }
    }

    private void SetReward(Protocols.QuestRewardTemplateBody questRewardTemplateBody)
    {
        // Hides all pooled icons before rebuilding, so surplus ones from an earlier quest
        // disappear.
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
                    // Resource keys are resolved through static data; an unknown key is logged and
                    // dropped, so the icon count can be lower than the number of entries.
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
                    Protocols.GameNormalItem gameItem = questRewardTemplateBody.GameItemSet[i];
                    CommonItemInfo commonInfo = new CommonItemInfo();
                    commonInfo.Count = gameItem.ItemCount;
                    commonInfo.ItemId = gameItem.ItemId;
                    // Only game items carry a duration into LeftTime; resource rewards leave it at
                    // its default.
                    commonInfo.LeftTime = gameItem.ItemDuration;
                    rewardList.Add(commonInfo);
                }
            }

            // Resources come first, then game items. Example: two valid resources and three items
            // give five entries; with a pool of two, icons 0 and 1 are reused, icons 2 to 4 are
            // instantiated under m_CommonItemParent, and the pool grows to five.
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

    private void SetQuestStatus(Protocols.AcceptedQuestStatus status)
    {
        // Completed shows the submit button, InProgress shows the unfinished marker, and
        // Acceptable hides both; any other value is logged and leaves both as they were.
        if (status == Protocols.AcceptedQuestStatus.Completed)
        {
            m_BtnSubmitGO.SetActive(true);
            m_UnCompletedGO.SetActive(false);
        }
        else if (status == Protocols.AcceptedQuestStatus.InProgress)
        {
            m_BtnSubmitGO.SetActive(false);
            m_UnCompletedGO.SetActive(true);
        }
        else if (status == Protocols.AcceptedQuestStatus.Acceptable)
        {
            m_BtnSubmitGO.SetActive(false);
            m_UnCompletedGO.SetActive(false);
        }
        else
        {
            Debug.LogError("status error:" + status);
        }
    }

    public void OnSubmit()
    {
        QuestLogic.Instance.SendSubmitQuestReq(m_TemplateId);
    }


    public void SetViewVisible(bool flag)
    {
        // Reward icons are hidden explicitly before the zone itself is deactivated.
        if (!flag)
        {
            for (int i = 0; i < m_RewardList.Count; i++)
            {
                m_RewardList[i].SetViewVisible(false);
            }
        }
        gameObject.SetActive(flag);
    }
}
