/*
 * Shows the ranking panel. ShowView fills a pooled list of rank rows from StarLightRankingInfo
 * entries, with rank equal to list index plus one, and shows the draw button only if the player
 * has a dance group. It keeps the hasReward flag and the info callback for later clicks. The draw
 * button sends a claim request and waits for its response, and ShowRewardView forwards to a lazily
 * created reward view.
 */
using System;
using System.Collections.Generic;
using Protocols;
using UnityEngine;
using UnityEngine.UI;

public class StarDanceRankView : MonoBehaviour
{
    [SerializeField] private GameObject m_RankItemPreb;
    [SerializeField] private Transform m_Layout;
    [SerializeField] private Button m_DrawBtn;
    [SerializeField] private GameObject m_RewardViewPreb;

    private bool m_HasReward = false;
    private Action<string> m_ShowSystemInfor;

    /// <summary>
    /// Pool of rank rows; rows are reused by index across ShowView calls and surplus rows are only
    /// hidden.
    /// </summary>
    private readonly List<StarDanceRankItem> m_RankList = new List<StarDanceRankItem>();
    private StarDanceRewardView m_RewardView;

    /// <summary>
    /// Instantiates the reward view on first use, named "RewardView", parented to this panel with
    /// zero anchored position and zero sizeDelta, and caches it.
    /// </summary>
    private StarDanceRewardView RewardView
    {
        get
        {
            if (m_RewardView == null)
            {
                GameObject rewardView = (GameObject)Instantiate(m_RewardViewPreb);
                rewardView.name = "RewardView";
                rewardView.transform.SetParent(transform);
                rewardView.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
                rewardView.GetComponent<RectTransform>().sizeDelta = Vector2.zero;
                rewardView.transform.localScale = Vector3.one;
                m_RewardView = rewardView.GetComponent<StarDanceRewardView>();
            }

            return m_RewardView;
        }
    }

    /// <summary>
    /// Does nothing until ShowView has supplied the callback.
    /// </summary>
    public void OnClickRankTipBtn()
    {
        if (m_ShowSystemInfor != null)
        {
            m_ShowSystemInfor(SystemTips.GetIntroContent("Activity_StarRank"));
        }
    }

    public void ShowView(List<StarLightRankingInfo> rankInfoList, bool hasReward, Action<string> action)
    {
        m_ShowSystemInfor = action;
        m_HasReward = hasReward;
        m_DrawBtn.gameObject.SetActive(GamePlayer.MainPlayer.PlayerAttr.AttrData.HasDanceGroup());
        // A null or empty list hides every pooled row, but the panel itself is still shown.
        if (rankInfoList != null && rankInfoList.Count != 0)
        {
            // The pool size is read before CreateOrReuseItem grows it, so HideUselessItem compares
            // against the old size.
            int elemCount = m_RankList.Count;
            int itemCount = rankInfoList.Count;
            CreateOrReuseItem(rankInfoList);
            HideUselessItem(elemCount, itemCount);
        }
        else
        {
            HideAllItems();
        }

        SetViewVisible(true);
    }

    public void SetViewVisible(bool flag)
    {
        gameObject.SetActive(flag);
    }

    public void OnDrawBtnClick()
    {
        PlayerActivityStarDanceListClaimRewardReq message = new PlayerActivityStarDanceListClaimRewardReq();
        message.activityId = ActivityLogic.Instance.GetActivityData().GetActivityIdByType(StaticData.ACTIVITY_TYPE.StarDance);
        message.arg = 1;
        ClientNet.SendMessage(message);

        // After sending, a wait is started on the claim-reward response id.
        NetWaitControl.StartWaiting(ProtoID.CMD_PLAYER_ACTIVITY_StarDance_List_ClaimReward_Rsp);
    }

    public void OnCloseBtnClick()
    {
        SetViewVisible(false);
    }

    public void ShowRewardView(int rank, string guildName, List<ItemAddInfo> rewardList)
    {
        // m_HasReward comes from the latest ShowView call.
        RewardView.ShowView(rank, guildName, rewardList, m_HasReward);
    }

    /// <summary>
    /// Reuses rows by index and instantiates new ones under m_Layout past the end of the pool.
    /// SetAsLastSibling, applied in list order, keeps the on-screen order matching the ranking even
    /// for reused rows.
    /// </summary>
    private void CreateOrReuseItem(List<StarLightRankingInfo> rankInfoList)
    {
        int elemCount = m_RankList.Count;
        for (int i = 0; i < rankInfoList.Count; i++)
        {
            StarDanceRankItem item;
            if (i < elemCount)
            {
                item = m_RankList[i];
            }
            else
            {
                GameObject itemObj = (GameObject)Instantiate(m_RankItemPreb);
                itemObj.transform.SetParent(m_Layout);
                itemObj.transform.localScale = Vector3.one;
                itemObj.transform.localPosition = Vector3.zero;
                item = itemObj.GetComponent<StarDanceRankItem>();
                m_RankList.Add(item);
            }

            if (item != null)
            {
                item.InitItem(i + 1, rankInfoList[i].danceGroupName, rankInfoList[i].totalStarLight, rankInfoList[i].rewards, m_HasReward);
                item.transform.SetAsLastSibling();
                item.SetViewVisible(true);
            }
        }
    }

    private void HideAllItems()
    {
        for (int i = 0; i < m_RankList.Count; i++)
        {
            m_RankList[i].SetViewVisible(false);
        }
    }

    /// <summary>
    /// Hides rows from itemCount up to currentCount, e.g. 8 pooled rows and 5 entries hide rows 5
    /// to 7.
    /// </summary>
    private void HideUselessItem(int currentCount, int itemCount)
    {
        if (itemCount < currentCount)
        {
            for (int i = itemCount; i < currentCount; i++)
            {
                m_RankList[i].SetViewVisible(false);
            }
        }
    }
}
