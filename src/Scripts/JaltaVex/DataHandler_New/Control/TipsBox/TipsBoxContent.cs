/*
 * Holds the text and items for one pop-up box; a null item list becomes an empty one, and an empty
 * title lets TipsBoxControl use its default title.
 */
using System.Collections.Generic;
using UnityEngine;

public class TipsBoxContent
{
    public TipsBoxContent(string tip, string title = "", List<CommonItemInfo> itemList = null)
    {
        Title = title;
        Tip = tip;
        ItemList = itemList != null ? itemList : new List<CommonItemInfo>();
    }

    public string Title { get; private set; }

    public string Tip { get; private set; }

    /// <summary>
    /// 展示道具 
    /// </summary>
    public List<CommonItemInfo> ItemList { get; private set; }
}
