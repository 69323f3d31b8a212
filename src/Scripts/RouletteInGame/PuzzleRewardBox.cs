/*
 * Reward popup for puzzle pages. ShowBox fills a grid from a pool of reward item views, keeps the
 * list and shows itself. Closing pushes one bubble tip for each reward it can name, then hides the
 * box. Pool views are created on demand and reused, never destroyed.
 */
using UnityEngine;
using Protocols;
using StaticData;
using System.Collections.Generic;
using UnityEngine.UI;

public class PuzzleRewardBox : MonoBehaviour {

    [SerializeField]
    private GridLayoutGroup m_Parent;
    [SerializeField]
    private GameObject m_ItemPre;

    /// <summary>
    /// Rewards last passed to ShowBox and read again by OnClickClose; null until the first ShowBox.
    /// </summary>
    private List<ItemAddInfo> m_InforList;
    private List<DailyActivityRewardItem> m_RewardItemList = new List<DailyActivityRewardItem>();

    #region Input UI Event

    public void OnClickClose()
    {
        if (m_InforList != null)
        {
            for (int i = 0; i < m_InforList.Count; i++)
            {
                ItemStaticData itemData = GlobalFunc.GetStaticDataById<ItemStaticData>(m_InforList[i].ItemId);
                if (itemData != null)
                {
                    // Props get a tip with their count, while cloth, accessory or jewelry get a
                    // tip with their duration; other item kinds get no tip.
                    if (itemData.IsProps())
                    {
                        CommonUI.Instance.BubbleTips.Push(SystemTips.GetTipsContent(
                                        "Item_ReceiveItems1",
                                        itemData.Name, m_InforList[i].ItemCount.ToString()), false);
                    }
                    else if (itemData.IsCloth() || itemData.IsAccessory() || itemData.IsJewelry())
                    {
                        CommonUI.Instance.BubbleTips.Push(SystemTips.GetTipsContent(
                                        "Item_ReceiveItems2",
                                        itemData.Name, GlobalFunc.GetItemDurationStr(m_InforList[i].ItemDuration)), false);
                    }
                }
                else
                {
                    // Ids missing from ItemStaticData fall back to SpecialItemResStaticData and
                    // report their count under the Res name; ids found in neither table are
                    // skipped.
                    SpecialItemResStaticData rData = GlobalFunc.GetStaticDataById<SpecialItemResStaticData>(m_InforList[i].ItemId);
                    if (rData != null)
                    {
                        CommonUI.Instance.BubbleTips.Push(SystemTips.GetTipsContent(
                                        "Item_ReceiveItems1",
                                        rData.Res, m_InforList[i].ItemCount.ToString()), false);
                    }
                }
            }
        }
        gameObject.SetActive(false);
    }

    #endregion


    public void ShowBox(List<ItemAddInfo> list)
    {
        m_InforList = list;
        // All pooled views are hidden first so leftovers from a longer earlier list don't stay
        // visible.
        for (int i = 0; i < m_RewardItemList.Count; i++)
        {
            m_RewardItemList[i].gameObject.SetActive(false);
        }

        if (list != null && list.Count > 0)
        {
            // The grid constraint count is capped at 4: 3 rewards give 3, and 6 rewards give 4.
            m_Parent.constraintCount = list.Count > 4 ? 4 : list.Count;

            for (int i = 0; i < list.Count; i++)
            {
                DailyActivityRewardItem reward = null;
                if (i < m_RewardItemList.Count)
                {
                    reward = m_RewardItemList[i];
                }
                else
                {
                    GameObject go = Instantiate(m_ItemPre) as GameObject;
                    Transform goTrans = go.transform;
                    goTrans.SetParent(m_Parent.transform);
                    goTrans.localPosition = Vector3.zero;
                    goTrans.localScale = Vector3.one;
                    DailyActivityRewardItem p = go.GetComponent<DailyActivityRewardItem>();
                    m_RewardItemList.Add(p);
                    reward = p;
                }
                reward.InitItem(list[i], false);
                reward.gameObject.SetActive(true);
            }
        }
        // The box is shown even for a null or empty list, in that case with no items.
        gameObject.SetActive(true);
    }
}
