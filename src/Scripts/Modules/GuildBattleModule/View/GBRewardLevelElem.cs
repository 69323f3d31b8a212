/*
 * Displays one reward tier as a row of item icons. It reuses pooled CommonItemBrief instances
 * under m_LayOut and creates more from the prefab only when the list is longer than the pool. A
 * stage tag marks the tier whose configured m_Stage equals the stage passed to Init. Clear
 * releases atlas resources for every pooled item.
 */
using System;

using UnityEngine;

using System.Collections.Generic;
using Protocols;
public class  GBRewardLevelElem:MonoBehaviour
{
    [SerializeField]
    GameObject m_RewardItemPRe;

    [SerializeField]
    Transform m_LayOut;

    [SerializeField]
    GameObject m_StageTag;
    /// <summary>
    /// The stage this tier represents; 0 means the tag is never shown.
    /// </summary>
    [SerializeField]
    int m_Stage=0;
    private List<CommonItemBrief> m_ItemList = new List<CommonItemBrief>();

    public void Init(ItemAddInfoList addInfolist,int stage)
    {
        // A null list returns before anything changes, so the icons, tag and hidden state from the
        // previous call remain.
        if (addInfolist == null)
            return;
        List<ItemAddInfo>items=addInfolist.itemList;
        for (int i = 0; i < items.Count; i++)
        {
            CommonItemBrief itemScp=null;
            if (i < m_ItemList.Count)
            {
                itemScp = m_ItemList[i];
            }
            else
            {
                var element = Instantiate(m_RewardItemPRe) as GameObject;
                element.transform.SetParent(m_LayOut);
                if (element.GetComponent<RectTransform>()!=null)
                {
                    GlobalFunc.InitialRectTransform(element.GetComponent<RectTransform>());
                }
                itemScp = element.GetComponent<CommonItemBrief>();
                if (itemScp!=null)
                {
                    m_ItemList.Add(itemScp);
                }
               
            }
            // Each item is initialised from its id, count and duration and made visible.
            itemScp.InitItem(new CommonItemInfo() { ItemId = items[i].ItemId, Count = items[i].ItemCount , LeftTime =items[i].ItemDuration}, true, true);
            itemScp.SetViewVisible(true);
        }

        // With m_Stage 3, the tag shows for stage 3 and hides for any other stage.
        if (m_Stage!=0)
        {
            m_StageTag.SetActive(stage==m_Stage);
        }
        else
        {
            m_StageTag.SetActive(false);
        }

        // Hides leftover pooled icons: a pool of 6 with 4 new items hides entries 4 and 5.
        if (items.Count<m_ItemList.Count)
        {
            for (int i = items.Count; i < m_ItemList.Count; i++)
            {
                m_ItemList[i].SetViewVisible(false);
            }
        }
    }

    public void Clear()
    {
        for (int i = 0; i < m_ItemList.Count; i++)
        {
            m_ItemList[i].ReleaseAtlas();
        }
    }
}
