/*
 * Fills the sign-in reward panel with the reward amount and the player's status name from
 * MyDanceGroupData, and hides it on close.
 */
using System.Collections.Generic;
using Protocols;
using UnityEngine;
using UnityEngine.UI;

public class DGSignInRewardBox : MonoBehaviour
{
    [SerializeField]
    private Text m_MeritText;
    [SerializeField]
    private Text m_StatusText;

    public void OnShowSignInRewardBox()
    {
        List<KeyValuePair<GameResourceTypes, int>> rewardOutShow = MyDanceGroupData.s_MyDanceGroupData.GetSignInRewardList();
        // Each entry overwrites the same text, so the last reward's amount remains. An empty list
        // leaves the previous text.
        foreach (var rewardData in rewardOutShow)
        {
            m_MeritText.text = rewardData.Value.ToString();
        }
        m_StatusText.text = MyDanceGroupData.s_MyDanceGroupData.GetDGMyStatusName();

    }

    public void OnCloseSignInReward()
    {
        gameObject.SetActive(false);
    }
}
