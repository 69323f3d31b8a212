/*
 * Shows a chest's rewards in a grid and, when tapped, announces each reward as a bubble tip before
 * hiding and handing back to DailyActivityControl. ShowView moves already initialised reward items
 * into the layout and remembers the chest id, which OnPointClick later uses to read the chest from
 * the activity data, so ShowView must run first. The tips are built from the chest data, not from
 * the displayed items.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Protocols;
using StaticData;

public class DailyRewardBox : MonoBehaviour
{
    [SerializeField]
    private GameObject m_Layout = null;

    private int m_ChestId;

    [SerializeField]
    private DailyActivityControl m_Control = null;

    public void ShowView(List<DailyActivityRewardItem> list, List<DailyActivityRewardItem> vipList, int chestId)
    {
        int normal_reward_num = list != null ? list.Count : 0;
        int vip_reward_num = vipList != null ? vipList.Count : 0;
        int total_reward_num = normal_reward_num + vip_reward_num;

        GridLayoutGroup grid = m_Layout.GetComponent<GridLayoutGroup>();
        // Columns are capped at four: 3 normal plus 2 VIP rewards gives 5 items and 4 columns over
        // two rows, while 2 items give 2 columns.
        grid.constraintCount = total_reward_num < 4 ? total_reward_num : 4;

        m_ChestId = chestId;

        if (list != null)
        {
            for (int i = 0; i < list.Count; i++)
            {
                list[i].transform.SetParent(m_Layout.transform);
                // Local position and scale are reset after reparenting so the grid controls
                // placement and the item is not left scaled by its previous parent.
                list[i].transform.localPosition = Vector3.zero;
                list[i].transform.localScale = Vector3.one;
                list[i].gameObject.SetActive(true);
            }
        }

        if (vipList != null)
        {
            for (int i = 0; i < vipList.Count; ++i)
            {
                vipList[i].transform.SetParent(m_Layout.transform);
                vipList[i].transform.localPosition = Vector3.zero;
                vipList[i].transform.localScale = Vector3.one;
                vipList[i].gameObject.SetActive(true);
            }
        }

        gameObject.SetActive(true);
    }

    public void OnPointClick()
    {
        DailyActivityData data = ActivityLogic.Instance.GetActivityData().DailyActivityData;
        DailyActivityChest chestData = data.Chests[m_ChestId];
        
        List<ItemAddInfo> rewardList = new List<ItemAddInfo>();
        rewardList.AddRange(chestData.rewards);

        // VIP rewards are announced only when the player is currently VIP, regardless of which
        // lists ShowView displayed.
        if (GamePlayer.MainPlayer.PlayerAttr.AttrData.IsVip)
        {
            rewardList.AddRange(chestData.vipRewards);
        }

        for (int i = 0; i < rewardList.Count; i++)
        {
            ItemStaticData tempData = GlobalFunc.GetStaticDataById<ItemStaticData>(rewardList[i].ItemId);
            if (tempData != null)
            {
                // Props report their count and clothes, accessories and jewelry report their
                // duration string; other item kinds get no tip.
                if (tempData.IsProps())
                {
                    CommonUI.Instance.BubbleTips.Push(SystemTips.GetTipsContent("Item_ReceiveItems1", tempData.Name, rewardList[i].ItemCount.ToString()), false);
                }
                else if(tempData.IsCloth() || tempData.IsAccessory() || tempData.IsJewelry())
                {
                    CommonUI.Instance.BubbleTips.Push(SystemTips.GetTipsContent("Item_ReceiveItems2", tempData.Name, GlobalFunc.GetItemDurationStr(rewardList[i].ItemDuration)), false);
                }
            }
            else
            {
                SpecialItemResStaticData specialItemData = GlobalFunc.GetStaticDataById<SpecialItemResStaticData>(rewardList[i].ItemId);
                if (specialItemData != null)
                {
                    // Special resources are named by their Res field and always report a count.
                    CommonUI.Instance.BubbleTips.Push(SystemTips.GetTipsContent("Item_ReceiveItems1", specialItemData.Res, rewardList[i].ItemCount.ToString()), false);
                }
            }
        }

        // The box hides itself before the control is told to collect the reward items.
        gameObject.SetActive(false);
        m_Control.CollectionRewardItem();
    }
}
