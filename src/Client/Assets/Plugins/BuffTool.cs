/*
 * Builds the buff objects for an item from static data, choosing the buff class by each buff's
 * script name.
 */
using System.Collections.Generic;
using StaticData;

public static class BuffTool
{
    /// <summary>
    /// Returns an empty list, never null, when the item id is unknown; buff ids with no static data
    /// are skipped.
    /// </summary>
    public static List<BuffBase> GetBuffListByItemId(int nItemId)
    {
        List<BuffBase> buffList = new List<BuffBase>();
        ItemStaticData itemData = GlobalFunc.GetStaticDataById<ItemStaticData>(nItemId);
        if (itemData != null)
        {
            for (int i = 0; i < itemData.ListBuff.Count; ++i)
            {
                BuffStaticData buffData = GlobalFunc.GetStaticDataById<BuffStaticData>(itemData.ListBuff[i].Id);
                if (buffData != null)
                {
                    buffList.Add(CreateBuff(buffData));
                }
            }
        }
        return buffList;
    }

    private static BuffBase CreateBuff(BuffStaticData buffData)
    {
        // Only the exact script name BuffScriptAddEffect gets an effect buff; any other name,
        // including null, falls back to the no-op base buff.
        if (buffData.Script == "BuffScriptAddEffect")
        {
            return new BuffAddEffect(buffData);
        }
        return new BuffBase(buffData);
    }
}
