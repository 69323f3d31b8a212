/*
 * Quest window that keeps the current filter and the selected quest id, and redraws its zones
 * whenever quest events arrive while enabled. The main-line filter shows a simple title list with
 * content, and other filters show a detail title list with no content. ReadyToShow picks the
 * filter from the window data, listeners are attached in OnDoEnable and removed in OnDoDisable,
 * and RefreshView is the single redraw path.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class QuestUIControl : UIWindow
{
    [SerializeField]
    private QuestFilterToggle[] m_FilterToggles;
    [SerializeField]
    private SimpleTitleZone m_SimpleTitleZone;
    [SerializeField]
    private DetailTitleZone m_DetailTitleZone;
    [SerializeField]
    private QuestContentZone m_QuestContentZone;

    private EQuestFIlterType m_CurFilterType = EQuestFIlterType.Main;
    /// <summary>
    /// Zero means no quest is selected; RefreshView then lets the title zone choose.
    /// </summary>
    private int m_CurTemplateId = 0;

    protected override void ReadyToShow(object uiData)
    {
        base.ReadyToShow(uiData);
        // Window data that is not a filter value, including null, falls back to Main.
        EQuestFIlterType filterType = uiData is EQuestFIlterType ? (EQuestFIlterType)uiData : EQuestFIlterType.Main;
        // Clearing the selection first makes each opening start from the title zone's default
        // pick.
        m_CurTemplateId = 0;
        for (int i = 0; i < m_FilterToggles.Length; i++)
        {
            if (m_FilterToggles[i].m_QuestFilterType == filterType)
            {
                m_FilterToggles[i].GetComponent<Toggle>().isOn = true;
            }
        }
        // Runs even when the filter is unchanged, since OnHandleFilter always redraws.
        OnHandleFilter(filterType);
        QuestLogic.Instance.LoadAllTemplateBody();
    }

    protected override void OnDoEnable()
    {
        EventManager.AddL2UEventListener("L2U_Quest_RefreshQuestInfoRsp", RefreshView);
        EventManager.AddL2UEventListener("L2U_Quest_GetQuestTemplateInfoRsp", RefreshView);
        EventManager.AddL2UEventListener("L2U_Quest_SyncQuestInfoRsp", RefreshView);
        EventManager.AddL2UEventListener("L2U_Quest_SyncQuestStatusRsp", RefreshView);
        EventManager.AddL2UEventListener<List<int>>("L2U_Quest_SubmitQuestRsp", OnHandleSubmitQuestRsp);
    }

    protected override void OnDoDisable()
    {
        EventManager.RemoveL2UEventListener("L2U_Quest_RefreshQuestInfoRsp", RefreshView);
        EventManager.RemoveL2UEventListener("L2U_Quest_GetQuestTemplateInfoRsp", RefreshView);
        EventManager.RemoveL2UEventListener("L2U_Quest_SyncQuestInfoRsp", RefreshView);
        EventManager.RemoveL2UEventListener("L2U_Quest_SyncQuestStatusRsp", RefreshView);
        EventManager.RemoveL2UEventListener<List<int>>("L2U_Quest_SubmitQuestRsp", OnHandleSubmitQuestRsp);
    }

    public void OnHandleFilter(EQuestFIlterType filterType)
    {
        // Switching filters drops the selection, because the old id may not be in the new list;
        // choosing the same filter again keeps it.
        if (filterType != m_CurFilterType)
        {
            m_CurTemplateId = 0;
        }
        m_CurFilterType = filterType;
        RefreshView();
    }

    public void OnSelectQuest(int templateId)
    {
        m_CurTemplateId = templateId;
        m_QuestContentZone.RefreshContent(templateId);
    }

    public void OnCloseBtnClick()
    {
        UIManager.ShowUISync(GlobalFunc.GetCurSceneWndID(), null, EWndID.UI_Quest);
    }

    private void OnHandleSubmitQuestRsp(List<int> submitSuccedList)
    {
        // If the selected quest was just submitted, the selection is cleared so the redraw picks
        // another.
        if (submitSuccedList.Contains(m_CurTemplateId))
        {
            m_CurTemplateId = 0;
        }
        RefreshView();
    }

    private void RefreshView()
    {
        for (int i = 0; i < m_FilterToggles.Length; i++)
        {
            m_FilterToggles[i].RefreshStatus();
        }
        if (m_CurFilterType == EQuestFIlterType.Main)
        {
            m_DetailTitleZone.SetViewVisible(false);
            // The title zone returns the id it actually selected: the current id if still listed,
            // otherwise the first quest, otherwise 0. That result becomes the current selection.
            m_CurTemplateId = m_SimpleTitleZone.RefreshTitle(m_CurFilterType, m_CurTemplateId);
            if (m_CurTemplateId > 0)
            {
                m_QuestContentZone.RefreshContent(m_CurTemplateId);
            }
            else
            {
                m_QuestContentZone.SetViewVisible(false);
            }
        }
        else
        {
            m_SimpleTitleZone.SetViewVisible(false);
            m_QuestContentZone.SetViewVisible(false);
            // Non-main filters ignore the kept selection and pass 0.
            m_DetailTitleZone.RefreshTitle(m_CurFilterType, 0);
        }
    }
}
