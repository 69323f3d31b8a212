/*
 * Shows a week's prosperity rewards in a fixed list of reward elements. The first elements are
 * shown and filled in order. Elements with no reward are hidden, and rewards beyond the element
 * count are not shown.
 */
using System.Collections.Generic;
using Protocols;
using UnityEngine;

public class DGWeekProsperous : MonoBehaviour
{
    [SerializeField]
    private List<ProsperousRewardElem> m_RewardElemList;

    public void SetDGWeekProsperous(List<DGActivityBoomStageRewardItemBody> rewardSet)
    {
        for (int i = 0; i < m_RewardElemList.Count; i++)
        {
            if (i < rewardSet.Count)
            {
                m_RewardElemList[i].gameObject.SetActive(true);
                m_RewardElemList[i].SetProsperousRewardInfo(rewardSet[i]);
            }
            else
            {
                m_RewardElemList[i].gameObject.SetActive(false);
            }
        }
    }

    public void OnClickClose()
    {
        gameObject.SetActive(false);
    }
}
