/*
 * Ranks teams by total mark and shows them highest first. Each team comes from the round mark
 * notices, is kept once, and only if it has a total; unused name and mark pairs are hidden.
 */
using System.Collections.Generic;
using Protocols;
using UnityEngine;
using UnityEngine.UI;

public class TeamMarkPanelBasic : MonoBehaviour
{
    [SerializeField]
    private Text[] m_TeamNameTexts;
    [SerializeField]
    private Text[] m_TeamMarkTexts;

    public void RefreshTeamMark(Dictionary<TeamId, int> teamMarks, List<SyncRoundMarkNtf> roundMarks)
    {
        List<TeamId> teams = new List<TeamId>();
        for (int i = 0; i < roundMarks.Count; i++)
        {
            TeamId teamId = WaitRoomLogic.waitRoomlogic.GetTeamIdById(roundMarks[i].id);
            if (teamMarks.ContainsKey(teamId) && !teams.Contains(teamId))
            {
                teams.Add(teamId);
            }
        }
        // Compares b to a, so the order is descending; teams with equal totals get no fixed order,
        // since List.Sort is not stable.
        teams.Sort((a, b) => teamMarks[b].CompareTo(teamMarks[a]));
        for (int i = 0; i < m_TeamNameTexts.Length; i++)
        {
            bool show = i < teams.Count;
            m_TeamNameTexts[i].gameObject.SetActive(show);
            m_TeamMarkTexts[i].gameObject.SetActive(show);
            if (show)
            {
                m_TeamNameTexts[i].text = teams[i].ToString();
                m_TeamMarkTexts[i].text = teamMarks[teams[i]].ToString();
            }
        }
    }
}
