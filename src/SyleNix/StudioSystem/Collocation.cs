/*
 * Holds a named outfit as a map of cloth item ids and turns it into the matching items from the
 * player's bag. GetClothes reads only the dictionary's values. Each id must exist both in the item
 * table and in the bag; any id that does not is logged and left out.
 */
using System.Collections.Generic;
using UnityEngine;
public class Collocation
{
    public int Id
    {
        set;
        get;
    }

    public Dictionary<int,int> ClothDict
    {
        set;
        get;
    }

    public string Name
    {
        set;
        get;
    }

    public List<BasicItem> GetClothes()
    {
        // A null ClothDict gives an empty list, never null.
        List<BasicItem> items=new List<BasicItem>();
        if (ClothDict != null)
        {
            var clothIdItor=ClothDict.Values.GetEnumerator();
        
            while(clothIdItor.MoveNext())
            {
                int itemId = clothIdItor.Current;
                StaticData.ItemStaticData staticData = GlobalFunc.GetStaticDataById<StaticData.ItemStaticData>(itemId);
                if (staticData != null)
                {
                    var ci = ItemBagLogic.Instance.GetItem((StaticData.EItemType) staticData.Type, staticData.Id);
                    if (ci != null)
                    {
                        items.Add(ci);
                    }
                    else
                    {
                        Debug.LogError("this item is no exist in bag :  id=" + itemId + "  name=" + staticData.Name);
                    }
                }
                else
                {
                    Debug.LogError("this item is no exist in itemExcel : id=" + itemId);
                }
            }
        }
        return items;
    }
}
