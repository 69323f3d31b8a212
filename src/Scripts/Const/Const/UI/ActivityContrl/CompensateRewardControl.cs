/*
 * Shows a compensation popup for one activity: its description plus reward icons chosen by the
 * main player's sex, with any resource rewards appended. InitUI looks up CompensateInfo by
 * activity id, stores the activity and target ids, builds m_UpgradeRewards, sizes and fills the
 * pooled ActivityRewardItem list, then shows the popup. Claiming sends a
 * PlayerActivityClaimRewardReq with those two ids, starts a network wait on the state notification
 * and the claim response, and closes the popup straight away.
 */
using System.Collections.Generic;
using Protocols;
using StaticData;
using UnityEngine;
using UnityEngine.UI;

public class CompensateRewardControl : MonoBehaviour
{
    [SerializeField] private Text m_TxtDescription;
    [SerializeField] private GameObject m_PreCommonRewardItem;
    [SerializeField] private RectTransform m_RewardParent;
    private int m_ActivityId;
    /// <summary>
    /// Pool of reward icons, reused across calls and grown on demand.
    /// </summary>
    private List<ActivityRewardItem> m_TemplateRewardItems = new List<ActivityRewardItem>();
    /// <summary>
    /// Taken from CompensateInfo.Id and sent as the claim target.
    /// </summary>
    private int m_TargetId;
    /// <summary>
    /// Rewards to display; built in InitUI and read by CheckCreateUpgradeRewardItem, so InitUI must
    /// run first.
    /// </summary>
    private List<GameItemBase> m_UpgradeRewards;

    //显示界面
    public void InitUI(int activityId)
    {
        CompensateInfo compensateInfo = ActivityLogic.Instance.GetActivityData().CompensateData.GetCompensateDataById(activityId);
        m_TxtDescription.text = compensateInfo.Description;
        m_TargetId = compensateInfo.Id;
        m_ActivityId = activityId;
        
        //合并男女和资源奖励
        m_UpgradeRewards = RewardItem.CreateAndFill(compensateInfo.MaleRewardItem,compensateInfo.FemaleRewardItem).GetRewardItems(GamePlayer.MainPlayer.PlayerAttr.AttrData.Sex);
        m_UpgradeRewards = RewardItem.CreateAndFill(compensateInfo.MaleRewardItem, compensateInfo.FemaleRewardItem).GetRewardItems(GamePlayer.MainPlayer.PlayerAttr.AttrData.Sex);
        // Resources are passed as both the male and the female list, so the same resources are
        // added whatever the player's sex.
        if (compensateInfo.RewardResource != null)
            m_UpgradeRewards.AddRange(RewardItem.CreateAndFill(compensateInfo.RewardResource, compensateInfo.RewardResource).GetRewardItems(GamePlayer.MainPlayer.PlayerAttr.AttrData.Sex));

        CheckCreateUpgradeRewardItem();

        gameObject.SetActive(true);

    }
     
    //点击领取
    public void OnClickReceiveBtn()
    {
        PlayerActivityClaimRewardReq req = new PlayerActivityClaimRewardReq();
        req.activityId = m_ActivityId;
        req.targetId = m_TargetId;
        ClientNet.SendMessage(req);
        // The wait covers both the state notification and the claim response ids.
        NetWaitControl.StartWaiting(new ProtoID[] { ProtoID.CMD_PLAYER_ACTIVITY_TotalConsumption_STATE_NTF, ProtoID.CMD_PLAYER_ACTIVITY_CLAIM_REWARD_RSP }, false); //加网络等待
        // The popup closes without waiting for the server's reply.
        OnCloseUI();
    }

    //关闭界面
    public void OnCloseUI()
    {
        gameObject.SetActive(false);
    }

    //创建Item的Rewards数量
    private void CheckCreateUpgradeRewardItem()
    {
        //创建预设物体
        if (m_TemplateRewardItems.Count > m_UpgradeRewards.Count)
        {
            // With more pooled icons than rewards, the first N are shown and the rest hidden; e.g.
            // 5 pooled and 3 rewards show icons 0–2 and hide 3–4.
            for (int i = 0; i < m_UpgradeRewards.Count; i++)
            {
                m_TemplateRewardItems[i].gameObject.SetActive(true);
            }
            for (int i = m_UpgradeRewards.Count; i < m_TemplateRewardItems.Count; i++)
            {
                m_TemplateRewardItems[i].gameObject.SetActive(false);
            }
        }
        else
        {
            // Otherwise existing icons are activated and new ones are instantiated until the pool
            // matches the reward count; e.g. 2 pooled and 4 rewards activate two and create two.
            // New icons are not activated here, so the fill step below reaches them only if the
            // instance is already active.
            int itemCount = m_TemplateRewardItems.Count;
            for (int i = 0; i < m_UpgradeRewards.Count; i++)
            {
                if (i < itemCount)
                {
                    m_TemplateRewardItems[i].gameObject.SetActive(true);
                }
                else
                {
                    GameObject itemGo = Instantiate(m_PreCommonRewardItem.gameObject) as GameObject;
                    m_TemplateRewardItems.Add(itemGo.GetComponent<ActivityRewardItem>());
                }
            }
        }


        //预设物体填值
        for (int j = 0; j < m_TemplateRewardItems.Count; j++)
        {
            // Only the first reward-count icons can be active, so j always indexes a valid reward.
            if (m_TemplateRewardItems[j].gameObject.activeSelf)
            {
                ActivityRewardItem item = m_TemplateRewardItems[j];

                Transform trans = item.gameObject.transform;
                //重置格式
                trans.SetParent(m_RewardParent);
                // SetParent keeps the world position by default, so the local position and scale
                // are reset to sit the icon correctly in the layout.
                trans.localPosition = Vector3.zero;
                trans.localScale = Vector3.one;

                //道具
                if (m_UpgradeRewards[j].catalog == EItemCatalogues.Normal)
                {
                    // The cast relies on the catalog value matching the concrete type; rewards of
                    // any other catalog leave the icon's previous content in place.
                    GameNormalItem gameItemInCatalog = (GameNormalItem) m_UpgradeRewards[j];

                    item.InitItem(new CommonItemInfo()
                    {
                        ItemId = gameItemInCatalog.ItemId,
                        Count = gameItemInCatalog.ItemCount,
                        LeftTime = gameItemInCatalog.ItemDuration
                    }, false);
                    item.SetViewVisible(true);
                }
                //资源
                else if (m_UpgradeRewards[j].catalog == EItemCatalogues.Resource)
                {
                    GameResourceItem gameItemInCatalog = (GameResourceItem) m_UpgradeRewards[j];

                    item.InitItem(new CommonItemInfo()
                    {
                        ItemId = gameItemInCatalog.ItemId,
                        Count = gameItemInCatalog.ItemCount,
                        LeftTime = gameItemInCatalog.ItemDuration
                    }, false);
                    item.SetViewVisible(true);
                }
            }
        }
    }
}
