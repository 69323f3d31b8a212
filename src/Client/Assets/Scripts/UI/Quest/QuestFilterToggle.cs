/*
 * Filter toggle for one quest category: switching it on tells QuestUIControl to filter by that
 * category, and RefreshStatus shows a dot while QuestLogic reports any finished quests in it.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 单个任务种类的过滤工具项
/// </summary>
public class QuestFilterToggle : MonoBehaviour
{
    [SerializeField]
    private UnityEngine.UI.Image m_ImgPoint;
    public EQuestFIlterType m_QuestFilterType;
    [SerializeField]
    private QuestUIControl m_QuestControl;

    public void OnToggleSelect(bool isOn)
    {
        if (isOn)
        {
            m_QuestControl.OnHandleFilter(m_QuestFilterType);
        }
    }

    public void RefreshStatus()
    {
        if (QuestLogic.Instance.GetFinishedQuestCount(m_QuestFilterType) > 0)
        {
            m_ImgPoint.gameObject.SetActive(true);
        }
        else
        {
            m_ImgPoint.gameObject.SetActive(false);
        }
    }
}
