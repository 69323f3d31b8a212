/*
 * Shows the first-charge activity's rewards in a fixed row of item slots. InitView hides every
 * slot, fills slot i from reward i when that reward is a normal or resource item, then shows the
 * whole view; OnDisable releases each slot's atlas.
 */
using UnityEngine;
using System.Collections.Generic;
using Protocols;

public class RechargeAdView : MonoBehaviour
{
    [SerializeField]
    private CommonItemBrief[] m_RewardList;
        
    public void InitView()
    {
        for (int i = 0; i < m_RewardList.Length; i++)
        {
            m_RewardList[i].SetViewVisible(false);
        }

        if (ActivityLogic.Instance.GetActivityData().ActivityFirstChargeData.m_RewardItem != null)
        {
            List<GameItemBase> rewardList = ActivityLogic.Instance.GetActivityData().ActivityFirstChargeData.RewardList;
            for (int i = 0; i < rewardList.Count; i++)
            {
                // Uses exact type checks, so any other item type, subclasses included, leaves its
                // slot hidden. Rewards past the last slot are skipped by the index check, e.g.
                // five rewards in four slots show only the first four.
                if (rewardList[i].GetType() == typeof(GameNormalItem))
                {
                    CommonItemInfo itemInfo = new CommonItemInfo();
                    itemInfo.ItemId = ((GameNormalItem)rewardList[i]).itemId;
                    itemInfo.Count = ((GameNormalItem)rewardList[i]).ItemCount;
                    itemInfo.LeftTime = ((GameNormalItem)rewardList[i]).ItemDuration;
                    if (i < m_RewardList.Length)
                    {
                        m_RewardList[i].InitItem(itemInfo, true, true);
                        m_RewardList[i].SetViewVisible(true);
                    }
                }
                else if (rewardList[i].GetType() == typeof(GameResourceItem))
                {
                    CommonItemInfo itemInfo = new CommonItemInfo();
                    itemInfo.ItemId = ((GameResourceItem)rewardList[i]).ItemId;
                    itemInfo.Count = ((GameResourceItem)rewardList[i]).ItemCount;
                    itemInfo.LeftTime = ((GameResourceItem)rewardList[i]).ItemDuration;
                    if (i < m_RewardList.Length)
                    {
                        m_RewardList[i].InitItem(itemInfo, true, true);
                        m_RewardList[i].SetViewVisible(true);
                    }
                }
            }
        }
        SetViewVisible(true);
    }

    public void SetViewVisible(bool flag)
    {
        this.gameObject.SetActive(flag);
    }

    void OnDisable()
    {
        for (int i = 0; i < m_RewardList.Length; i++)
        {
            m_RewardList[i].ReleaseAtlas();
        }
    }
}
