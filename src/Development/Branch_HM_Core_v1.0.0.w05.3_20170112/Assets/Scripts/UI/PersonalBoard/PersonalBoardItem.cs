using UnityEngine;

/// <summary>
/// 可显示等级的 Item
/// </summary>
public class PersonalBoardItem : CommonItemBrief
{
    /// <summary>
    /// 心愿单 ID
    /// </summary>
    private int m_WishItemId;

    /// <summary>
    /// 获取 心愿单 ID
    /// </summary>
    public int WishItemId
    {
        get
        {
            return m_WishItemId;
        }
    }

    /// <summary>
    /// 更新
    /// </summary>
    /// <param name="info">info</param>
    /// <param name="id">心愿单 ID</param>
    public void Init(CommonItemInfo info, int id)
    {
        // Both display flags are passed as true, and the wish id is stored after the base item is
        // set up.
        InitItem(info, true, true);
        // RemoveWishItem finds this pooled item by this id, not by its position in the list.
        m_WishItemId = id;
    }
}
