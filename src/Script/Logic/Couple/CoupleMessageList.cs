/*
 * Lays out a vertical list of couple message entries that fits within m_ListHeight. InitList hides
 * all pooled entries, then reuses or creates one per message, fills it, and places each entry
 * below the previous one using the height the entry reports. The first entry whose bottom would
 * pass the list height is destroyed and the rest are skipped; ClearList destroys the whole pool.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// CoupleMessageList.cs
/// 这个脚本用于管理情侣信息板块的展示列表
/// </summary>
public class CoupleMessageList : MonoBehaviour
{
    [SerializeField]
    private GameObject m_MsgItemPreb;

    [SerializeField]
    private float m_ListHeight;

    private List<CoupleMessageItem> m_ItemObjList;

    /// <summary>
    /// 初始化展示列表的各个Item
    /// </summary>
    /// <param name="itemList">Item list.</param>
    public void InitList(List<CoupleMsgItem> itemList)
    {
        // Hiding first means pooled entries beyond the new message count stay hidden after the
        // refresh.
        HideAllItems();

        if (m_ItemObjList == null)
        {
            m_ItemObjList = new List<CoupleMessageItem>();
        }

        // 布局用
        float posY = 0; // 初始化第一个embed的位置是整个列表的顶部边缘

        for (int index = 0; index < itemList.Count; ++index)
        {
            CoupleMessageItem objValue = null;
            
            // Entries are reused by index; a new one is created only when the pool is shorter than
            // the message list.
            if (index < m_ItemObjList.Count)
            {
                objValue = m_ItemObjList[index];
            }
            else
            {
                GameObject newItemObj = (GameObject)Object.Instantiate(m_MsgItemPreb);
                objValue = newItemObj.GetComponent<CoupleMessageItem>();
                m_ItemObjList.Add(objValue);
            }

            objValue.InitItem(itemList[index]);

            objValue.gameObject.SetActive(true);
            objValue.gameObject.name = "MsgItem" + (index + 1); // 为了断点时方便观察展示列表的顺序，因为hierarchy按照名字从小到大进行了展示
            objValue.transform.SetParent(this.transform);
            objValue.transform.localScale = Vector3.one;

            // 布局用
            RectTransform objRectTrans = objValue.GetComponent<RectTransform>();
            // posY is the running distance from the top; each entry is placed at -posY, so entries
            // stack downward.
            objRectTrans.anchoredPosition3D = new Vector3(0, -posY, 0);
            posY += objValue.GetItemHeight();

            // With m_ListHeight 300 and heights 120, 120, 100, posY reaches 340 at the third
            // entry, so that entry is destroyed, dropped from the pool and the loop ends.
            if (posY > m_ListHeight)
            {
                Destroy(objValue.gameObject); // 超出整个展示区域的则Destroy对象
                this.m_ItemObjList.Remove(objValue);
                break; // 已经放不下一个完整item，后续索引的item不用进行布局
            }
        }
    }

    /// <summary>
    /// 将所有item清空
    /// </summary>
    public void ClearList()
    {
        DestroyAllItems();
    }

    /// <summary>
    /// 抽象成一个接口，将消息列表的所有item隐藏，再使用时得到复用
    /// </summary>
    private void HideAllItems()
    {
        if (m_ItemObjList != null)
        {
            for (int index = 0; index < m_ItemObjList.Count; ++index)
            {
                m_ItemObjList[index].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 销毁所有item
    /// </summary>
    private void DestroyAllItems()
    {
        if (m_ItemObjList != null)
        {
            // Destroys from the last index down, then empties the list so the next InitList starts
            // a fresh pool.
            for (int index = m_ItemObjList.Count - 1; index >= 0; --index)
            {
                Destroy(m_ItemObjList[index].gameObject);
            }
            
            m_ItemObjList.Clear();
        }
    }
}
