/*
 * Lists the stage descriptions for one level as pooled UpgradeStageElem rows under a layout and
 * shows the level text. It passes the callback stored by InitAction to each row, so a row's Go
 * button reports its type back.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class UpgradeStageBox : MonoBehaviour
{
    [SerializeField]
    private Text m_Levle;
    [SerializeField]
    private Transform m_Layout;
    [SerializeField]
    private GameObject m_ElemPreb;
    private Action<EUpgradeDescType> m_Action;
    /// <summary>
    /// Grows by instantiating the prefab when a level has more entries than any earlier one; it
    /// never shrinks.
    /// </summary>
    private List<UpgradeStageElem> m_ElemList = new List<UpgradeStageElem>();
    public  void InitAction(Action<EUpgradeDescType> action)
    {
        m_Action = action;
    }
    /// <summary>
    /// Rows past the list length are hidden rather than destroyed. m_Action is handed over on each
    /// refresh, so InitAction must run first for rows to get a handler; until then OnClickGo does
    /// nothing.
    /// </summary>
    public void Refresh(string level, List<UpgradeLevelDescInfo> list)
    {
        m_Levle.text = level;
        for (int i = 0; i < list.Count; i++)
        {
            UpgradeStageElem elem;
            if (i < m_ElemList.Count)
            {
                elem = m_ElemList[i];
            }
            else
            {
                GameObject go = Instantiate(m_ElemPreb) as GameObject;
                go.transform.SetParent(m_Layout);
                go.transform.localPosition = Vector3.zero;
                go.transform.localScale = Vector3.one;
                UpgradeStageElem temp = go.GetComponent<UpgradeStageElem>();
                m_ElemList.Add(temp);
                elem = temp;
            }

            elem.Refresh(list[i], m_Action);
            elem.SetVisible(true);
        }
        if (list.Count < m_ElemList.Count)
        {
            for (int i = list.Count; i < m_ElemList.Count; i++)
            {
                m_ElemList[i].SetVisible(false);
            }
        }
    }
    public void SetVisible(bool isVisible)
    {
        gameObject.SetActive(isVisible);
    }
}
