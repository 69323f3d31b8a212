/*
 * Shows the rewards of a roulette draw as a popup of tiles. ShowView destroys the previous tiles,
 * keeps a copy of the reward data and creates one RltRewardItem per reward type, pairing it with
 * the data at the same index. It then sizes the container for one or several tiles. Clicking the
 * popup pushes one bubble tip per reward and hides it, and OnDisable destroys the tiles.
 */
using UnityEngine;
using System.Collections.Generic;
using Protocols;
using StaticData;

public class RltResultView : MonoBehaviour
{
    [SerializeField]
    GameObject m_ItemParent;
    [SerializeField]
    GameObject m_ItemPreb;

    List<GameObject> m_ItemList = new List<GameObject>();
    List<ItemAddInfo> m_RewardDataList = new List<ItemAddInfo>();

    /// <summary>
    /// rewardDataList needs at least as many entries as rewardTypeList, since entry i of each is
    /// used together.
    /// </summary>
    public void ShowView(List<ERltRewardType> rewardTypeList, List<ItemAddInfo> rewardDataList)
    {
        if(m_ItemList.Count != 0)
        {
            for(int i = 0; i < m_ItemList.Count; i++)
            {
                Destroy(m_ItemList[i]);
            }
            m_ItemList.Clear();
        }

        // Keeps its own list, so later changes to the caller's list do not change the tips shown
        // on click.
        m_RewardDataList.Clear();
        m_RewardDataList.AddRange(rewardDataList);

        for(int i = 0; i < rewardTypeList.Count; i++)
        {
            GameObject itemObj = (GameObject)Instantiate(m_ItemPreb);
            itemObj.transform.SetParent(m_ItemParent.transform);
            itemObj.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
            itemObj.transform.localScale = Vector3.one;

            itemObj.GetComponent<RltRewardItem>().InitItem(rewardDataList[i], rewardTypeList[i], i);
            m_ItemList.Add(itemObj);
        }

        // The container is 75 wide for a single reward and 415 for any other count, including
        // zero.
        m_ItemParent.GetComponent<RectTransform>().sizeDelta = rewardTypeList.Count == 1 ? new Vector2(75, 0) : new Vector2(415, 0);

        SetViewVisible(true);
    }

    /// <summary>
    /// Props produce a count tip, and clothes, accessories and jewelry produce a duration tip.
    /// Other item kinds produce no tip. Ids missing from the item table fall back to the special
    /// resource table with a count tip.
    /// </summary>
    public void OnPointerClick()
    {
        for(int i = 0; i < m_RewardDataList.Count; i++)
        {
            ItemStaticData itemData = GlobalFunc.GetStaticDataById<ItemStaticData>(m_RewardDataList[i].ItemId);
            if(itemData != null)
            {
                if(itemData.IsProps())
                {
                    CommonUI.Instance.BubbleTips.Push(SystemTips.GetTipsContent("Item_ReceiveItems1", itemData.Name, m_RewardDataList[i].ItemCount.ToString()), false);
                }
                else if(itemData.IsCloth() || itemData.IsAccessory() || itemData.IsJewelry())
                {
                    CommonUI.Instance.BubbleTips.Push(SystemTips.GetTipsContent("Item_ReceiveItems2", itemData.Name, GlobalFunc.GetItemDurationStr(m_RewardDataList[i].ItemDuration)), false);
                }
            }
            else
            {
                SpecialItemResStaticData specialItemData = GlobalFunc.GetStaticDataById<SpecialItemResStaticData>(m_RewardDataList[i].ItemId);
                if(specialItemData != null)
                {
                    CommonUI.Instance.BubbleTips.Push(SystemTips.GetTipsContent("Item_ReceiveItems1", specialItemData.Res, m_RewardDataList[i].ItemCount.ToString()), false);
                }
            }
        }
        SetViewVisible(false);
    }

    void SetViewVisible(bool flag)
    {
        this.gameObject.SetActive(flag);
    }

    /// <summary>
    /// Tiles are destroyed whenever the popup is hidden, so the cleanup in ShowView usually finds
    /// the list already empty.
    /// </summary>
    void OnDisable()
    {
        if(m_ItemList.Count != 0)
        {
            for(int i = 0; i < m_ItemList.Count; i++)
            {
                Destroy(m_ItemList[i]);
            }
            m_ItemList.Clear();
        }
    }
}
