/*
 * A drop-down selector built from a label showing the current choice, a fixed set of option
 * buttons and a list panel that opens and closes. Setting Data fills the buttons and resets the
 * selection to 0. Setting CurIdx updates the label and calls OnClickChannelAction, so that
 * callback fires both when the user picks and on every Data assignment. Clicking the label toggles
 * the list; picking a button selects it and closes the list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CustomComboBox : MonoBehaviour
{
    [SerializeField]
    public Text m_CurText;
    [SerializeField]
    public Button[] m_SelectBtns;
    [SerializeField]
    private RectTransform m_SelectList;

    private List<string> m_Data = new List<string>();
    private int m_CurIdx = 0;
    private bool m_IsUnfloded = false;

    public Action<int> OnClickChannelAction { get; set; }
    public Action OnClickCurTextAction { get; set; }

    public List<string> Data
    {
        get { return m_Data; }
        set
        {
            // Null is replaced by an empty list. Buttons beyond the data count are hidden, and
            // strings beyond the button count get no button: 5 strings with 4 buttons leaves the
            // fifth unclickable.
            m_Data = value != null ? value : new List<string>();
            for (int i = 0; i < m_SelectBtns.Length; i++)
            {
                bool show = i < m_Data.Count;
                m_SelectBtns[i].gameObject.SetActive(show);
                if (show)
                {
                    m_SelectBtns[i].GetComponentInChildren<Text>().text = m_Data[i];
                }
            }
            CurIdx = 0;
        }
    }

    public int CurIdx
    {
        get { return m_CurIdx; }
        set
        {
            m_CurIdx = value;
            // An index outside the data, such as -1 or any index when the data is empty, blanks
            // the label but is still stored and still passed to the callback.
            m_CurText.text = value >= 0 && value < m_Data.Count ? m_Data[value] : string.Empty;
            if (OnClickChannelAction != null)
            {
                OnClickChannelAction(value);
            }
        }
    }

    public bool IsUnfloded
    {
        get { return m_IsUnfloded; }
        set
        {
            m_IsUnfloded = value;
            m_SelectList.gameObject.SetActive(value);
        }
    }

    public void OnClickCurText()
    {
        IsUnfloded = !IsUnfloded;
        if (OnClickCurTextAction != null)
        {
            OnClickCurTextAction();
        }
    }

    public void OnClickSelectBtn(int index)
    {
        CurIdx = index;
        IsUnfloded = false;
    }
}
