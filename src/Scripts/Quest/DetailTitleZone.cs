/*
 * Lists the quests of one filter type as pooled QuestDetailItem rows and picks which template id
 * is selected. RefreshTitle fetches and sorts quests from QuestLogic, reuses or creates rows,
 * fills one row per quest, and returns the chosen id. The whole zone is hidden when nothing is
 * chosen. Rows pass tip requests back through OnShowTips to m_QuestTipsUI.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Protocols;

public class DetailTitleZone : MonoBehaviour
{

    [SerializeField]
    QuestUIControl m_QuestUIControl;                // 引用QuestUIControl

    [SerializeField]
    QuestDetailItem m_PreQDetailItem;                        // 引用详情前面的预制体。

    [SerializeField]
    RectTransform m_ItemParentRectt;            // 引用QDetailItem预制体的父物体

    List<QuestDetailItem> m_QuestItemList = new List<QuestDetailItem>();

    [SerializeField]
    QuestTipsUI m_QuestTipsUI;

    public int RefreshTitle(EQuestFIlterType type, int templateId)
    {
        List<QuestInfoTempalteBody> questPreList = QuestLogic.Instance.GetQuestByFilterType(type);

        int curTmpid = templateId;
        questPreList.Sort();
        // A templateId of 0 or less selects the first quest after sorting, e.g. 0 with a sorted
        // first quest of id 101 gives 101.
        if (curTmpid <= 0)
        {
            if (questPreList.Count > 0)
            {
                curTmpid = questPreList[0].InfoBody.TemplateId;
            }
        }

        // Every pooled row is hidden first, and only the first questPreList.Count rows are shown
        // again below, so extra rows left over from a longer earlier list stay hidden.
        for (int i = 0; i < m_QuestItemList.Count; i++)
        {
            m_QuestItemList[i].gameObject.SetActive(false);
        }
        for (int i = m_QuestItemList.Count; i < questPreList.Count; i++)
        {
            GameObject go = GameObject.Instantiate(m_PreQDetailItem.gameObject) as GameObject;
            QuestDetailItem q = go.GetComponent<QuestDetailItem>();
            q.InitTemplate(m_ItemParentRectt, this);
            q.gameObject.SetActive(false);
            m_QuestItemList.Add(q);
        }

        bool exist = false;
        for (int i = 0; i < questPreList.Count; i++)
        {
            QuestDetailItem q = m_QuestItemList[i];
            QuestInfoTempalteBody quest = questPreList[i];
            q.RefreshUI(quest);
            q.gameObject.SetActive(true);

            if (curTmpid == quest.InfoBody.TemplateId)
            {
                exist = true;
            }
        }

        // A positive id that is not in this list is reset to 0 and logged, so the caller gets 0
        // back and the zone hides.
        if (!exist && curTmpid > 0)
        {
            curTmpid = 0;
            
            Debug.LogError("have not find the templateid in EQuestFIlterType:" + type);
        }

        if (curTmpid == 0)
        {
            SetViewVisible(false);
        }
        else
        {
            SetViewVisible(true);
        }
        return curTmpid;
    }

    public void OnShowTips(int templateId, Transform trans)
    {
        m_QuestTipsUI.ShowTips(templateId, trans);
        
    }

    /// <summary>
    /// Hiding the zone also hides each row's own view first; showing it leaves the rows as
    /// RefreshTitle set them.
    /// </summary>
    public void SetViewVisible(bool flag)
    {
        if (!flag)
        {
            for (int i = 0; i < m_QuestItemList.Count; i++)
            {
                m_QuestItemList[i].SetViewVisible(false);
            }
        }

        gameObject.SetActive(flag);
    }

    /// <summary>
    /// Linear search over all pooled rows, hidden ones included; returns null when no row matches.
    /// </summary>
    public QuestDetailItem GetQuestTitleByTemplateId(int templateId)
    {
        QuestDetailItem item = null;
        for (int i = 0; i < m_QuestItemList.Count; i++)
        {
            if (m_QuestItemList[i].TemplateId == templateId)
            {
                item = m_QuestItemList[i];
                break;
            }
        }
        return item;
    }
}
