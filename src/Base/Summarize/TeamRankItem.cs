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

    public void RefreshUI(EndStageTeamInfo teamInfo, List<EndStagePlayerInfo> playerInfos, bool isWinner)
    {
        long totalMark = 0;
        System.Text.StringBuilder members = new System.Text.StringBuilder();
        for (int i = 0; i < playerInfos.Count; i++)
        {
            totalMark += playerInfos[i].mark;
            WaitRoomPlayerInfo player = WaitRoomLogic.waitRoomlogic.GetPlayerById(playerInfos[i].id);
            if (player != null && player.PlayerInfo != null)
            {
                members.Append(i > 0 ? "\n" : string.Empty).Append(player.PlayerInfo.playerName);
            }
        }
        m_TeamNameText.text = teamInfo.teamId.ToString();
        m_TeamMarkText.text = totalMark.ToString();
        m_MemberText.text = members.ToString();
        m_WinnerMark.SetActive(isWinner);
    }
}
