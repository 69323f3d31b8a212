/*
 * Fills a fixed set of name and score rows from round mark notifications. Row i shows the name of
 * the player with that id, looked up in the waiting room, next to the total mark. Rows past the
 * number of marks are hidden.
 */
using System.Collections.Generic;
using Protocols;
using UnityEngine;
using UnityEngine.UI;

public class MarkPanelBasic : MonoBehaviour
{
    [SerializeField]
    private Text[] m_NameTexts;
    [SerializeField]
    private Text[] m_MarkTexts;

    public void RefreshBasicMark(List<SyncRoundMarkNtf> roundMarks)
    {
        List<SyncRoundMarkNtf> marks = roundMarks;
        for (int i = 0; i < m_NameTexts.Length; i++)
        {
            // The name and mark arrays share the index i, so m_MarkTexts must be at least as long
            // as m_NameTexts. A player who is not found shows an empty name.
            bool show = i < marks.Count;
            m_NameTexts[i].gameObject.SetActive(show);
            m_MarkTexts[i].gameObject.SetActive(show);
            if (show)
            {
                WaitRoomPlayerInfo player = WaitRoomLogic.waitRoomlogic.GetPlayerById(marks[i].id);
                m_NameTexts[i].text = player != null && player.PlayerInfo != null ? player.PlayerInfo.playerName : string.Empty;
                m_MarkTexts[i].text = marks[i].totalMark.ToString();
            }
        }
    }
}
