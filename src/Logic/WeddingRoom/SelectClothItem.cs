/*
 * Shows one selectable outfit for the couple date: its name, the reward items for the player's
 * sex, and a select button that reports the outfit Id through OnSelectAction. Reward item views
 * are pooled in m_VipRewardItems and reused across refreshes. The pool grows when a config has
 * more rewards and hides extras when it has fewer.
 */
using UnityEngine;
using UnityEngine.UI;
using Protocols;
using System;
using System.Collections.Generic;

public class SelectClothItem : MonoBehaviour
{
    [SerializeField] private GameObject m_RewardItemPrefab;
    [SerializeField] private RectTransform m_ItemContainer;
    [SerializeField] private Button m_SelectBtn;
    [SerializeField] private Text m_SelectBtnText;
    [SerializeField] private Text m_ShowNameText;


    private List<Protocols.GameItemBase> m_UpgradeRewards;

    private List<ActivityRewardItem> m_VipRewardItems = new List<ActivityRewardItem>();

    /// <summary>
    /// If left unset, OnClickSelectBtn does nothing.
    /// </summary>
    public Action<int> OnSelectAction
    {
        get;
        set;
    }
    public List<ActivityRewardItem> VipRewardItems
    {
        get
        {
            return m_VipRewardItems;
        }
    }

    public StaticData.ActivityCoupleDateClothesConf CoupleDateClothesConf
    {
        get;
        private set;
    }

    public void OnClickSelectBtn()
    {
        if (OnSelectAction != null)
        {
            // Reads the config stored by RefreshUI, so RefreshUI must have run before the button
            // is clicked.
            OnSelectAction(CoupleDateClothesConf.Id);
        }
    }

    public void RefreshUI(StaticData.ActivityCoupleDateClothesConf data)
    {
        CoupleDateClothesConf = data;
        m_ShowNameText.text = data.ShowName;
        // Builds the reward list from the male and female item settings and keeps only the set
        // matching the main player's sex.
        m_UpgradeRewards = Protocols.RewardItem.CreateAndFill(data.MaleRewardItem, data.FemaleRewardItem).GetRewardItems(GamePlayer.MainPlayer.PlayerAttr.AttrData.Sex);
        CheckCreateUpgradeRewardItem();
    }

    private void CheckCreateUpgradeRewardItem()
    {
        // Matches the pool to the reward count. With 5 pooled views and 3 rewards, indices 0 to 2
        // stay active and 3 to 4 are hidden. With 2 pooled views and 4 rewards, both are
        // reactivated and two new views are made and added. Equal counts take the second branch
        // and reactivate all.
        if (m_VipRewardItems.Count > m_UpgradeRewards.Count)  //多余的不能显示
        {
            for (int i = 0; i < m_VipRewardItems.Count; i++)
            {
                int index = i;
                m_VipRewardItems[index].gameObject.SetActive(index < m_UpgradeRewards.Count);
            }
        }
        else
        {
            int count = m_VipRewardItems.Count;
            for (int i = 0; i < m_UpgradeRewards.Count; i++)
            {
                if (i < count)
                {
                    m_VipRewardItems[i].gameObject.SetActive(true);
                }
                else
                {
                    GameObject go = Instantiate(m_RewardItemPrefab.gameObject) as GameObject;
                    m_VipRewardItems.Add(go.GetComponent<ActivityRewardItem>());
                }
            }
        }
        // Only active views are laid out and filled, each from the reward at the same index, so
        // pool order must follow m_UpgradeRewards. Each view is reparented into the container with
        // zero position and unit scale.
        for (int i = 0; i < m_VipRewardItems.Count; i++)
        {
            if (m_VipRewardItems[i].gameObject.activeSelf)
            {
                var item = m_VipRewardItems[i];
                var itemTrans = item.gameObject.transform;
                itemTrans.SetParent(m_ItemContainer);
                itemTrans.localPosition = Vector3.zero;
                itemTrans.localScale = Vector3.one;
                // Normal and Resource items are filled the same way, from id, count and duration;
                // any other catalog leaves the view with its previous content.
                if (m_UpgradeRewards[i].catalog == EItemCatalogues.Normal)
                {
                    GameNormalItem gameNormalItem = (GameNormalItem)m_UpgradeRewards[i];
                    item.InitItem(new CommonItemInfo() { ItemId = gameNormalItem.ItemId, Count = gameNormalItem.ItemCount, LeftTime = gameNormalItem.ItemDuration });
                    item.SetViewVisible(true);
                }
                else if (m_UpgradeRewards[i].catalog == EItemCatalogues.Resource)
                {
                    GameResourceItem gameResourceItem = (GameResourceItem)m_UpgradeRewards[i];
                    item.InitItem(new CommonItemInfo(){ItemId = gameResourceItem.ItemId,Count = gameResourceItem.ItemCount,LeftTime = gameResourceItem.ItemDuration});
                    item.SetViewVisible(true);
                }
            }
        }
    }
}
