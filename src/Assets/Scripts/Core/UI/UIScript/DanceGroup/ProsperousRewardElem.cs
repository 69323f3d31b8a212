/*
 * Shows one weekly prosperity reward stage: progress toward its target points, the reward items
 * and a claim button. SetProsperousRewardInfo reads the current points from MyDanceGroupData and
 * looks up the stage's reward config by its target. It then fills the item slots and picks one of
 * three button states. The target stays in m_TargetProsperous so that OnGetReward can send it as
 * the stage key. Item slots release their atlases whenever the element is disabled.
 */
using UnityEngine;
using UnityEngine.UI;
using Protocols;
using StaticData;
using System.Collections.Generic;

public class ProsperousRewardElem : MonoBehaviour
{
    [SerializeField]
    Image m_PersentImage;
    [SerializeField]
    Text m_CurText;
    [SerializeField]
    Text m_NeedText;
    [SerializeField]
    Text m_GetHonor;
    [SerializeField]
    Text m_TargetPorsperousText;
    [SerializeField]
    List<CommonItemBrief> m_RewardItemList;
    [SerializeField]
    Button m_GetReward;
    [SerializeField]
    GameObject m_GrayGetReward;

    int m_TargetProsperous;
    void Awake()
    {
        // The listener is added once here so that repeated refreshes do not add more click
        // handlers.
        m_GetReward.onClick.AddListener(() =>{ OnGetReward();});
    }

    void OnDisable()
    {
        // A null slot list or null slots are skipped.
        if (m_RewardItemList != null)
            {
            for (int i = 0; i < m_RewardItemList.Count; i++)
            {
                CommonItemBrief itemBrief = m_RewardItemList[i];
                if (itemBrief != null)
                {
                    itemBrief.ReleaseAtlas();
                }
            }
        }
    }

    public void SetProsperousRewardInfo(DGActivityBoomStageRewardItemBody reward)
    {
        int curProsperous = MyDanceGroupData.s_MyDanceGroupData.GetDGProsperousBody().WeeklyBoomPoints;
        m_TargetProsperous = reward.ReachPoints;
        // The shown count is capped at the target, so 150 of 100 reads 100/100. The fill receives
        // the raw ratio 1.5, which Unity's Image clamps to full.
        if (curProsperous > m_TargetProsperous)
        {
            m_CurText.text = m_TargetProsperous.ToString();
        }
        else
        {
            m_CurText.text = curProsperous.ToString();
        }

        m_PersentImage.fillAmount = (float)curProsperous / (float)m_TargetProsperous;
        m_NeedText.text = "/" + m_TargetProsperous.ToString();
        m_TargetPorsperousText.text = m_TargetProsperous.ToString();
        DGActivityBoomStageRewardItemConfigBody boomRewardCfg = MyDanceGroupData.s_MyDanceGroupData.GetProsperousReward(m_TargetProsperous);

        List<KeyValuePair<int, ushort>> m_ItemsInfo = new List<KeyValuePair<int, ushort>>();
        m_ItemsInfo.AddRange(boomRewardCfg.GameItemSet);

        for (int i = 0; i < boomRewardCfg.ResourceSet.Count; i++)
        {
            if (boomRewardCfg.ResourceSet[i].Key == GameResourceTypes.DanceGroupHonour)
            {
                continue;
            }

            if (boomRewardCfg.ResourceSet[i].Key == GameResourceTypes.DanceGroupExploit)
            {
                m_ItemsInfo.Add(new KeyValuePair<int, ushort>(103, (ushort)boomRewardCfg.ResourceSet[i].Value));
            }
        }

        // Every slot's object is deactivated before filling. The config must not list more game
        // items than m_RewardItemList holds.
        foreach (var item in m_RewardItemList)
        {
            item.gameObject.SetActive(false);
        }

        for (int i = 0; i < boomRewardCfg.GameItemSet.Count; i++)
        {
            int itemId = boomRewardCfg.GameItemSet[i].Key;
            var itemData = GlobalFunc.GetStaticDataById<ItemStaticData>(itemId);
            CommonItemInfo itemInfo = default(CommonItemInfo);

            // Items found in static data take their cooldown as LeftTime; unknown ids are still
            // shown, with LeftTime 0.
            if (itemData != null)
            {
                itemInfo.ItemId = itemId;
                itemInfo.Count = boomRewardCfg.GameItemSet[i].Value;
                itemInfo.LeftTime = itemData.CooldownDuration;
            }
            else
            {
                itemInfo.ItemId = itemId;
                itemInfo.Count = boomRewardCfg.GameItemSet[i].Value;
                itemInfo.LeftTime = 0;
            }

            m_RewardItemList[i].InitItem(itemInfo, true);
            m_RewardItemList[i].SetViewVisible(true);
        }


        //判断是否已经领取
        if (!reward.IsDrawn && curProsperous >= m_TargetProsperous)
        {
            m_GetReward.gameObject.SetActive(true);
            m_GrayGetReward.SetActive(false);
        }
        else if (reward.IsDrawn)
        {
            m_GetReward.gameObject.SetActive(false);
            m_GrayGetReward.SetActive(true);
            var m_GrayText = m_GrayGetReward.GetComponentInChildren<Text>();
            m_GrayText.text = "Claimed";
        }
        else if(!reward.IsDrawn && curProsperous < m_TargetProsperous)
        {
            m_GetReward.gameObject.SetActive(false);
            m_GrayGetReward.SetActive(true);
            var m_GrayText = m_GrayGetReward.GetComponentInChildren<Text>();
            m_GrayText.text = "Claim";
        }
    }
    /// <summary>
    /// The server identifies the stage by its ReachPoints, so SetProsperousRewardInfo must have run
    /// first.
    /// </summary>
    public void OnGetReward()
    {
        DrawDGActivityBoomRewardReq req = new DrawDGActivityBoomRewardReq();
        req.GroupId = GamePlayer.MainPlayer.PlayerAttr.AttrData.DanceGroupId;
        req.ReachPoints = m_TargetProsperous;
        ClientNet.SendMessage(req);
    }
}
