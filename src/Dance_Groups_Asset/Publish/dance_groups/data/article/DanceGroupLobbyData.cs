/*
 * Lazily created shared store for the current page of the dance group lobby and the count of
 * groups applied to. SetDanceGroupPagination replaces both from a server response, wrapping each
 * group's base info in a new BasicDanceGroup. RemoveDanceGroupPagination drops page entries by
 * group id.
 */
using System.Collections.Generic;
using Protocols;

public class DanceGroupLobbyData
{
    private static DanceGroupLobbyData s_Instance;

    private List<BasicDanceGroup> m_DanceGroupPagination = new List<BasicDanceGroup>();
    private int m_AppliedDanceGroupCount;

    /// <summary>
    /// Created on first access; the same instance is returned after that.
    /// </summary>
    public static DanceGroupLobbyData dancegGroupLobbyData
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = new DanceGroupLobbyData();
            }
            return s_Instance;
        }
    }

    public void SetDanceGroupPagination(GetDanceGroupListPagingInfoRsp rsp)
    {
        m_AppliedDanceGroupCount = rsp.AppliedGroupCount;
        // The page is cleared even when the set is null, so a response without groups empties it.
        m_DanceGroupPagination.Clear();
        if (rsp.DanceGroupSet != null)
        {
            for (int i = 0; i < rsp.DanceGroupSet.Count; i++)
            {
                BasicDanceGroup danceGroup = new BasicDanceGroup();
                danceGroup.DanceGroupInfo = rsp.DanceGroupSet[i].GroupBaseInfo;
                m_DanceGroupPagination.Add(danceGroup);
            }
        }
    }

    public int GetAppliedDanceGroupCount()
    {
        return m_AppliedDanceGroupCount;
    }

    public void RemoveDanceGroupPagination(BasicDanceGroup info)
    {
        if (info == null || info.DanceGroupInfo == null)
        {
            return;
        }
        // Walks backwards so RemoveAt does not shift entries not yet checked. Every entry with a
        // matching id is removed, and entries without base info are skipped.
        for (int i = m_DanceGroupPagination.Count - 1; i >= 0; i--)
        {
            if (m_DanceGroupPagination[i].DanceGroupInfo != null && m_DanceGroupPagination[i].DanceGroupInfo.id == info.DanceGroupInfo.id)
            {
                m_DanceGroupPagination.RemoveAt(i);
            }
        }
    }
}
