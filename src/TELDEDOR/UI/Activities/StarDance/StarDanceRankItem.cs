/*
 * Renders one row of the star-light ranking. It draws the rank with digit sprites and shows the
 * guild name and star count. It fills up to three reward slots, passing them as drawn when the
 * row's guild is the player's own dance group and hasReward is false.
 */
using System.Collections.Generic;
using Protocols;
using UnityEngine;
using UnityEngine.UI;

public class StarDanceRankItem : MonoBehaviour
{
    [SerializeField] private Image m_NumLeft;
    [SerializeField] private Image m_NumRight;
    [SerializeField] private Text m_GuildName;
    [SerializeField] private Text m_StarCount;
    [SerializeField] private StarDanceRankRewardItem[] m_Rewards;
    [SerializeField] private Sprite[] m_SpecialNumArr;
    [SerializeField] private Sprite[] m_NumArr;

    public void InitItem(int rank, string guildName, int starCount, List<ItemAddInfo> rewardList, bool hasReward)
    {
        SetRankNum(rank);
        m_GuildName.text = guildName;
        // An empty guild name leaves the star count blank as well.
        m_StarCount.text = !string.IsNullOrEmpty(guildName) ? starCount.ToString() : string.Empty;
        // With fewer than three rewards every slot is hidden first so stale slots from an earlier
        // use do not stay visible; with three or more, the first three are overwritten anyway.
        // Example: 2 rewards hide all slots, then show slots 0 and 1.
        if (rewardList.Count < 3)
        {
            for (int j = 0; j < m_Rewards.Length; j++)
            {
                m_Rewards[j].SetViewVisible(false);
            }
        }

        for (int i = 0; i < rewardList.Count; i++)
        {
            if (i < 3)
            {
                CommonItemInfo itemInfo = default(CommonItemInfo);
                itemInfo.ItemId = rewardList[i].ItemId;
                itemInfo.Count = rewardList[i].ItemCount;
                itemInfo.LeftTime = rewardList[i].ItemDuration;
                m_Rewards[i].InitItem(itemInfo, !string.IsNullOrEmpty(guildName) && guildName.Equals(GamePlayer.MainPlayer.PlayerAttr.AttrData.DanceGroupName) && !hasReward);
                m_Rewards[i].SetViewVisible(true);
            }
        }

        SetViewVisible(true);
    }

    public void SetViewVisible(bool flag)
    {
        gameObject.SetActive(flag);
    }

    /// <summary>
    /// Ranks 1 to 3 use m_SpecialNumArr[rank - 1], with rank 1 raised 10 units, so rank must be at
    /// least 1. Ranks 4 to 9 use m_NumArr[rank] directly. Higher ranks split into digits, e.g. 27
    /// puts m_NumArr[2] at x -267 and m_NumArr[7] at x -248.
    /// </summary>
    private void SetRankNum(int rank)
    {
        if (rank <= 3)
        {
            m_NumLeft.sprite = m_SpecialNumArr[rank - 1];
            m_NumLeft.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(-251, rank == 1 ? 10 : 0, 0);
            m_NumLeft.SetNativeSize();
            m_NumRight.gameObject.SetActive(false);
        }
        else if (rank < 10)
        {
            m_NumLeft.sprite = m_NumArr[rank];
            m_NumLeft.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(-256, 0, 0);
            m_NumLeft.SetNativeSize();
            m_NumRight.gameObject.SetActive(false);
        }
        else
        {
            m_NumLeft.sprite = m_NumArr[rank / 10];
            m_NumLeft.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(-267, 0, 0);
            m_NumLeft.SetNativeSize();
            m_NumLeft.gameObject.SetActive(true);

            m_NumRight.sprite = m_NumArr[rank % 10];
            m_NumRight.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(-248, 0, 0);
            m_NumRight.SetNativeSize();
            m_NumRight.gameObject.SetActive(true);
        }
    }
}
