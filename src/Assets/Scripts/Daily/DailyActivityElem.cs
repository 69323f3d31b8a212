/*
 * Displays one daily activity target row and reports its target id through the callback given to
 * Init when its go button is clicked.
 */
using System;
using StaticData;
using UnityEngine;
using UnityEngine.UI;
using Protocols;

public class DailyActivityElem : MonoBehaviour
{
    [SerializeField] private Text m_Description;
    [SerializeField] private Text m_Completion;
    [SerializeField] private Text m_ActivityCount;
    [SerializeField] private Button m_GoButton;
    [SerializeField] private Text m_ButtonText;

    private Action<int> m_ClickAction;
    private int m_TargetId;

    public void Init(DailyActivityConf conf, Action<int> action)
    {
        // The id sent on click comes from the config, not from the row's position in the list.
        m_TargetId = conf.TargetId;
        m_Description.text = "【" + conf.TargetName + "】";
        m_ActivityCount.text = conf.ActivityPoints.ToString();
        m_ClickAction = action;
    }

    public void ReFreshState(int CompletedTargetTimes, int TargetMaxTimes)
    {
        // For example, 2 and 3 give "(2/3)" with an active go button, while 3 and 3 disable the
        // button and show the completed text.
        m_Completion.text = "(" + CompletedTargetTimes + "/" + TargetMaxTimes + ")";
        if (CompletedTargetTimes < TargetMaxTimes)
        {
            m_GoButton.interactable = true;
            m_ButtonText.text = SystemTips.GetTipsContent("Activity_Go");
        }
        else
        {
            m_GoButton.interactable = false;
            m_ButtonText.text = SystemTips.GetTipsContent("All_Complete");
        }
    }

    public void OnClickGoButton()
    {
        // Nothing happens if Init was never called.
        if (m_ClickAction != null)
            m_ClickAction(m_TargetId);
    }
}
