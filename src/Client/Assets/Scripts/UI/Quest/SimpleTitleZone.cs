/*
 * Lists a filter's quests as reusable items, marks one as selected and reports the choice back to
 * the quest window. The window calls RefreshTitle to redraw and learn the selected id, and an item
 * click comes in through OnSelectQuest, which highlights the item and forwards the id to the
 * window.
 */
using System.Collections.Generic;
using Protocols;
using UnityEngine;

public class SimpleTitleZone : MonoBehaviour
{
    [SerializeField]
    private QuestUIControl m_QuestUIControl;
    [SerializeField]
    private QuestSimpleItem m_PreQSimpleItem;
    [SerializeField]
    private RectTransform m_ItemParentRectt;

    private List<QuestSimpleItem> m_QuestItemList = new List<QuestSimpleItem>();

    public int RefreshTitle(EQuestFIlterType type, int templateId)
    {
        List<QuestInfoTempalteBody> questList = QuestLogic.Instance.GetQuestByFilterType(type);
        // Sorted in place by the bodies' own ordering before items are filled in index order.
        questList.Sort();

        // The item pool only grows; extra items from a longer earlier list are hidden below, not
        // destroyed.
        for (int i = m_QuestItemList.Count; i < questList.Count; i++)
        {
            GameObject go = Instantiate(m_PreQSimpleItem.gameObject) as GameObject;
            QuestSimpleItem item = go.GetComponent<QuestSimpleItem>();
            item.InitTemplate(m_ItemParentRectt, this);
            m_QuestItemList.Add(item);
        }

        int curTmpid = 0;
        for (int i = 0; i < m_QuestItemList.Count; i++)
        {
            bool show = i < questList.Count;
            m_QuestItemList[i].gameObject.SetActive(show);
            if (show)
            {
                m_QuestItemList[i].RefreshUI(questList[i]);
                if (questList[i].InfoBody.TemplateId == templateId)
                {
                    curTmpid = templateId;
                }
            }
        }
        // If the requested id is absent, the first listed quest is chosen; with an empty list the
        // result is 0 and the zone hides itself.
        if (curTmpid == 0 && questList.Count > 0)
        {
            curTmpid = questList[0].InfoBody.TemplateId;
        }

        SetSelected(curTmpid);
        gameObject.SetActive(questList.Count > 0);
        return curTmpid;
    }

    public void OnSelectQuest(int templateId)
    {
        SetSelected(templateId);
        m_QuestUIControl.OnSelectQuest(templateId);
    }

    public void SetViewVisible(bool flag)
    {
        gameObject.SetActive(flag);
    }

    private void SetSelected(int templateId)
    {
        for (int i = 0; i < m_QuestItemList.Count; i++)
        {
            // Hidden items are skipped, so they keep whatever highlight they had before.
            if (m_QuestItemList[i].gameObject.activeSelf)
            {
                m_QuestItemList[i].ShowSelectedBGImg(m_QuestItemList[i].TemplateId == templateId);
            }
        }
    }
}
