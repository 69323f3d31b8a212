/*
 * Shows one reward tier as a row of item icons, reusing CommonItemBrief instances across calls.
 * Init binds each ItemAddInfo to a pooled icon and instantiates a new one from the prefab under
 * the layout only when the pool is short. It then hides leftover icons and shows the stage tag by
 * comparing the given stage with this row's configured stage. Clear releases the icons' atlases
 * without removing or hiding them.
 */
using UnityEngine;
using System.Collections.Generic;
using Protocols;

public class GBPersonRewardLevelElem : MonoBehaviour 
{
    //奖励Item组
    [SerializeField]
    private GameObject m_RewardItemPRe;
    [SerializeField]
    //LayOut
    private Transform m_LayOut;
    //字段
    [SerializeField]
    private int m_Stage;
    [SerializeField]
    //字段Tag
    private GameObject m_StageTag;

    //ItemList
    private List<CommonItemBrief> m_ItemList = new List<CommonItemBrief>();

    public void Init(ItemAddInfoList addInfolist, int stage )
    {
        // A null list or a null itemList returns early, leaving earlier icons and the tag as they
        // were.
        if(addInfolist == null)
        {
            return;
        }

        List<ItemAddInfo> curAddInfoList = addInfolist.itemList;

        if(curAddInfoList == null)
        {
            return;
        }

        for(int index = 0; index < curAddInfoList.Count; index++)
        {
            CommonItemBrief commonItemBrief = null;
            if(index < m_ItemList.Count)
            {
                commonItemBrief = m_ItemList[index];
            }
            else
            {
                GameObject obj = Instantiate(m_RewardItemPRe) as GameObject;
                obj.transform.SetParent(m_LayOut);

                if (obj.GetComponent<RectTransform>() != null)
                {
                    GlobalFunc.InitialRectTransform(obj.GetComponent<RectTransform>());
                }

                commonItemBrief = obj.GetComponent<CommonItemBrief>();

                if(commonItemBrief != null )
                {
                    m_ItemList.Add(commonItemBrief);
                }
            }

            commonItemBrief.InitItem(new CommonItemInfo()
            {
                ItemId = curAddInfoList[index].ItemId,
                Count = curAddInfoList[index].ItemCount,
                LeftTime = curAddInfoList[index].ItemDuration,
            }, true, true);

            commonItemBrief.SetViewVisible(true);
        }

        // Example: with a pool of 5 and 3 new items, icons at index 3 and 4 are hidden.
        if(curAddInfoList.Count < m_ItemList.Count)
        {
            for(int index = curAddInfoList.Count; index < m_ItemList.Count; index++)
            {
                m_ItemList[index].SetViewVisible(false);
            }
        }

        // A configured stage of 0 keeps the tag hidden whatever stage is passed in.
        if(m_Stage == 0)
        {
            m_StageTag.SetActive(false);
        }
        else
        {
            m_StageTag.SetActive(m_Stage == stage );
        }
    }

    public void Clear()
    {
        for(int index = 0; index < m_ItemList.Count; index++ )
        {
            m_ItemList[index].ReleaseAtlas();
        }
    }
}
