/*
 * Shows a popup listing a rank's rewards. Each ShowView destroys the previous cells, builds a
 * fresh cell per reward, sizes the container and sets the rank and reward-type texts. A click
 * pushes one bubble tip per recognised reward and hides the popup, and disabling releases each
 * cell's atlas and destroys the cells.
 */
using System.Collections.Generic;
using Protocols;
using UnityEngine;
using UnityEngine.UI;

public class StarDanceRewardView : MonoBehaviour
{
    [SerializeField] private GameObject m_ItemParent;
    [SerializeField] private GameObject m_ItemPreb;
    [SerializeField] private Text m_TipText;
    [SerializeField] private Text m_RewardTypeText;

    /// <summary>
    /// Cells built by the latest ShowView; always cleared after the cells are destroyed so they are
    /// never destroyed twice.
    /// </summary>
    private readonly List<GameObject> m_ItemList = new List<GameObject>();
    /// <summary>
    /// Copy of the rewards from the latest ShowView, read later by OnPointerClick.
    /// </summary>
    private readonly List<ItemAddInfo> m_RewardDataList = new List<ItemAddInfo>();

    public void ShowView(int rank, string guildName, List<ItemAddInfo> rewardDataList, bool hasReward)
    {
        if (m_ItemList.Count > 0)
        {
            for (int i = 0; i < m_ItemList.Count; i++)
            {
                DestroyObject(m_ItemList[i]);
            }
            m_ItemList.Clear();
        }

        m_RewardDataList.Clear();
        m_RewardDataList.AddRange(rewardDataList);

        for (int i = 0; i < rewardDataList.Count; i++)
        {
            GameObject itemObj = (GameObject)Instantiate(m_ItemPreb);
            itemObj.transform.SetParent(m_ItemParent.transform);
            itemObj.transform.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
            itemObj.transform.localScale = Vector3.one;
            StarDanceRewardItem item = itemObj.GetComponent<StarDanceRewardItem>();
            CommonItemInfo itemInfo = default(CommonItemInfo);
            itemInfo.ItemId = rewardDataList[i].ItemId;
            itemInfo.Count = rewardDataList[i].ItemCount;
            itemInfo.LeftTime = rewardDataList[i].ItemDuration;
            item.InitItem(itemInfo);
            item.SetViewVisible(true);
            m_ItemList.Add(itemObj);
        }

        // Width is 85 per cell minus 10, capped at 415: 3 cells give 245, and 5 or more give 415.
        m_ItemParent.GetComponent<RectTransform>().sizeDelta = new Vector2(Mathf.Min(85 * m_ItemList.Count - 10, 415), 0);

        // A rank of 0 or below picks the not-ranked tip; otherwise the guild name and rank fill
        // the ranked template.
        m_TipText.text = rank <= 0 ? SystemTips.GetTipsContent("Activity_StarDanceHasNotRank") : SystemTips.GetTipsContent("Activity_StarDanceHasRank", new string[] { guildName, rank.ToString() });
        m_RewardTypeText.text = !hasReward ? SystemTips.GetTipsContent("StarDance_RewardViewNotInRankText") : SystemTips.GetTipsContent("StarDance_RewardViewInRankText");
        SetViewVisible(true);
    }

    /// <summary>
    /// Props report their count, while cloth, accessories and jewelry report a duration string. Ids
    /// without ItemStaticData fall back to SpecialItemResStaticData and report its Res with the
    /// count. Any other item gets no tip, and the popup hides afterwards.
    /// </summary>
    public void OnPointerClick()
    {
        for (int i = 0; i < m_RewardDataList.Count; i++)
        {
            StaticData.ItemStaticData data = GlobalFunc.GetStaticDataById<StaticData.ItemStaticData>(m_RewardDataList[i].ItemId);
            if (data != null)
            {
                if (data.IsProps())
                {
                    CommonUI.Instance.BubbleTips.Push(SystemTips.GetTipsContent("Item_ReceiveItems1", new string[]
                        {
                         data.Name, m_RewardDataList[i].ItemCount.ToString()
                        }));
                }
                else if (data.IsCloth() || data.IsAccessory() || data.IsJewelry())
                {
                    CommonUI.Instance.BubbleTips.Push(SystemTips.GetTipsContent("Item_ReceiveItems2", new string[]
                        {
                         data.Name, GlobalFunc.GetItemDurationStr(m_RewardDataList[i].ItemDuration)
                        }));
                }
            }
            else
            {
                StaticData.SpecialItemResStaticData data1 = GlobalFunc.GetStaticDataById<StaticData.SpecialItemResStaticData>(m_RewardDataList[i].ItemId);

                if (data1 != null)
                {
                    CommonUI.Instance.BubbleTips.Push(SystemTips.GetTipsContent("Item_ReceiveItems1", new string[]
                        {
                         data1.Res, m_RewardDataList[i].ItemCount.ToString()
                        }));
                }
            }
        }

        SetViewVisible(false);
    }

    private void SetViewVisible(bool flag)
    {
        gameObject.SetActive(flag);
    }

    /// <summary>
    /// Each cell's atlas is released before the cell is destroyed, and the list is cleared so a
    /// later ShowView does not destroy the same cells again.
    /// </summary>
    private void OnDisable()
    {
        if (m_ItemList.Count != 0)
        {
            for (int i = 0; i < m_ItemList.Count; i++)
            {
                m_ItemList[i].GetComponent<StarDanceRewardItem>().ReleaseAtlas();
                DestroyObject(m_ItemList[i]);
            }
            m_ItemList.Clear();
        }
    }
}
