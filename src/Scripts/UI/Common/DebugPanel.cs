/*
 * Draws an on-screen label with the average frame time over each 0.5 second window, plus the five
 * most recent lines passed to ReceiveLog; the label string is rebuilt whenever either part
 * changes.
 */
using UnityEngine;
using System.Collections.Generic;

public class DebugPanel : MonoBehaviour
{
    float m_fTimeElapsed = 0;  //计时
    int m_nFrameCount = 0;  //帧数计数
    float m_fTimeInterval = 0.5f;  //计算间隔

    string m_strFrameContent = string.Empty;
    string m_strLogContent = string.Empty;
    string m_strPanelContent = string.Empty;

    List<string> m_LogInfoList = new List<string>();

    private void Update()
    {
        m_fTimeElapsed += Time.deltaTime;  //累加计时
        m_nFrameCount++;  //累加帧数
        if (m_fTimeElapsed >= m_fTimeInterval)  //如果大于等于计算间隔，则计算一次
        {
            // Example: 30 frames in 0.5 seconds at timeScale 1 give "0.017 ( 0.500 / 30 )".
            m_strFrameContent = (Time.timeScale * m_fTimeElapsed / m_nFrameCount).ToString("f3");
            m_strFrameContent += " ( " + m_fTimeElapsed.ToString("f3") + " / " + m_nFrameCount + " )";
            m_strPanelContent = m_strFrameContent + m_strLogContent;
            m_fTimeElapsed = 0;  //恢复参数
            m_nFrameCount = 0;
        }
    }

    private void OnGUI()
    {
        GUI.Label(new Rect(20, 20, 300, 400), m_strPanelContent);
    }

    public void ReceiveLog(string strLogInfo)
    {
        m_LogInfoList.Add(strLogInfo);
        // Keeps only the five newest lines by dropping the oldest, then rebuilds the text with
        // each line on its own row.
        if (m_LogInfoList.Count > 5)
        {
            m_LogInfoList.RemoveAt(0);
        }
        m_strLogContent = string.Empty;
        for (int i = 0; i < m_LogInfoList.Count; i++)
        {
            m_strLogContent += "\n";
            m_strLogContent += m_LogInfoList[i];
        }
        m_strPanelContent = m_strFrameContent + m_strLogContent;
    }
}
