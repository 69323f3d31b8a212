/*
 * Shows one team's row in the end-of-stage summary. RefreshUI stores the team and a private copy
 * of its players' results, sets the winner mark and redraws. RemovePlayer drops a player from that
 * copy and redraws, so the total mark and the member list shrink together.
 */
using System.Collections.Generic;
using Protocols;
using UnityEngine;
using UnityEngine.UI;

public class TeamRankItem : MonoBehaviour
{
    [SerializeField]
    private Text m_TeamNameText;
    [SerializeField]
    private Text m_TeamMarkText;
    [SerializeField]
    private Text m_MemberText;
    [SerializeField]
    private GameObject m_WinnerMark;

    private EndStageTeamInfo m_TeamInfo;
    private List<EndStagePlayerInfo> m_PlayerInfos = new List<EndStagePlayerInfo>();

    public void RefreshUI(EndStageTeamInfo teamInfo, List<EndStagePlayerInfo> playerInfos, bool isWinner)
    {
        m_TeamInfo = teamInfo;
        // Copies the list so that RemovePlayer never changes the caller's list.
        m_PlayerInfos = new List<EndStagePlayerInfo>(playerInfos);
        m_WinnerMark.SetActive(isWinner);
        RefreshPlayers();
    }

    public void RemovePlayer(ulong playerId)
    {
        // Removes every entry with that id; an unknown id leaves the list as it is.
        m_PlayerInfos.RemoveAll(info => info.id == playerId);
        RefreshPlayers();
    }

    private void RefreshPlayers()
    {
        long totalMark = 0;
        System.Text.StringBuilder members = new System.Text.StringBuilder();
        for (int i = 0; i < m_PlayerInfos.Count; i++)
        {
            totalMark += m_PlayerInfos[i].mark;
            // Names come from the wait room's player lookup. A player who is not found still adds
            // to the mark but is left out of the names.
            WaitRoomPlayerInfo player = WaitRoomLogic.waitRoomlogic.GetPlayerById(m_PlayerInfos[i].id);
            if (player != null && player.PlayerInfo != null)
            {
                // Joins names with line breaks, with no break before the first one.
                members.Append(members.Length > 0 ? "\n" : string.Empty).Append(player.PlayerInfo.playerName);
            }
        }
        m_TeamNameText.text = m_TeamInfo.teamId.ToString();
        m_TeamMarkText.text = totalMark.ToString();
        m_MemberText.text = members.ToString();
    }
}
