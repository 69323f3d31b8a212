/*
 * Inventory and mall item model. BasicItem is filled from a protocol GridItem or from a binary
 * stream, and it writes itself back in the same field order. Static item data is looked up by id
 * through GlobalFunc.GetStaticDataById, and the sex, type and resource helpers read that lookup.
 * MallItem adds discount and requirement properties on top.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Protocols;
using StaticData;
using System.IO;

public class BasicItem : ICloneable
{
    public int m_nId;
    /// <summary>
    /// 格子Id
    /// </summary>
    public int m_nColumn;
    public int m_nIndex;
    public int m_nUseTimes = 0;
    /// <summary>
    /// 物品数量
    /// </summary>
    public int m_nCount;
    public int m_GetTime;
    /// <summary>
    /// 已装备的
    /// </summary>
    public bool m_IsEquiped;
    /// <summary>
    /// 剩余有效时间
    /// </summary>
    public int m_nLeftLiveTime;
    /// <summary>
    /// 剩余冷却时间
    /// </summary>
    public int m_nLeftCDTime;

    /// <summary>
    /// Set by the GridItem constructor and by Deserialize, but the ItemInfo getter looks the data
    /// up by m_nId instead of reading this field.
    /// </summary>
    public ItemStaticData m_ItemInfo;

    public bool m_IsExpired;

    public BasicItem()
    { }

    public BasicItem(Protocols.GridItem gridItem)
    {
        m_nCount = gridItem.Count;
        m_nId = gridItem.ItemId;
        ItemInfo = GlobalFunc.GetStaticDataById<ItemStaticData>(m_nId);
        ItemCreateTime = gridItem.CreateTime;
        ItemTimeoutLimit = gridItem.TimeoutLimit;
        ItemTimeoutRenew = gridItem.TimeoutRenew;
        m_nLeftCDTime = gridItem.LeftCDTime;
        m_nLeftLiveTime = gridItem.LeftLiveTime;
        m_IsEquiped = gridItem.isEquiped;
        m_IsExpired = gridItem.isExpired;
    }

    public object Clone()
    {
        // MemberwiseClone is shallow: the clone shares m_ItemInfo and copies the value fields.
        return this.MemberwiseClone();
    }

    /// <summary>
    /// Reads in exactly the order InSerialize writes: id, count, three DateTime tick values, live
    /// time, cooldown time, then the two flags. Changing one side without the other breaks round
    /// trips.
    /// </summary>
    public void Deserialize(Stream stream)
    {
        BinaryReader reader = new BinaryReader(stream);
        m_nId = reader.ReadInt32();
        m_nCount = reader.ReadInt32();
        // DateTimes travel as raw Ticks, so DateTimeKind is not carried across.
        long ticks = reader.ReadInt64();
        ItemCreateTime = new DateTime(ticks);
        ticks = reader.ReadInt64();
        ItemTimeoutLimit = new DateTime(ticks);
        ticks = reader.ReadInt64();
        ItemTimeoutRenew = new DateTime(ticks);
        m_nLeftLiveTime = reader.ReadInt32();
        m_nLeftCDTime = reader.ReadInt32();
        m_IsEquiped = reader.ReadBoolean();
        m_IsExpired = reader.ReadBoolean();

        // m_nUseTimes, m_nColumn, m_nIndex and m_GetTime are not part of the stream and keep
        // whatever they held.
        m_ItemInfo = GlobalFunc.GetStaticDataById<ItemStaticData>(m_nId);
    }

    public void InSerialize(Stream stream)
    {
        BinaryWriter writer = new BinaryWriter(stream);
        writer.Write(m_nId);
        writer.Write(m_nCount);
        writer.Write(ItemCreateTime.Ticks);
        writer.Write(ItemTimeoutLimit.Ticks);
        writer.Write(ItemTimeoutRenew.Ticks);
        writer.Write(m_nLeftLiveTime);
        writer.Write(m_nLeftCDTime);
        writer.Write(m_IsEquiped);
        writer.Write(m_IsExpired);
        writer.Flush();
    }

    /// <summary>
    /// Valid only if the id resolves to static data and the count is at least 1.
    /// </summary>
    public bool IsValid() { return ItemInfo != null && m_nCount > 0; }

    /// <summary>
    /// Sex 0 passes both IsForMale and IsForFemale. These helpers need the id to resolve, because
    /// ItemInfo is dereferenced directly.
    /// </summary>
    public bool IsForMale() { return this.ItemInfo.Sex == 0 || this.ItemInfo.Sex == 1; }

    public bool IsForFemale() { return this.ItemInfo.Sex == 0 || this.ItemInfo.Sex == 2; }

    public bool IsItemType(EItemType itemType) { return this.ItemInfo.Type == (int)itemType; }
    
    public string ResourceFile
    {
        get
        {
            string file = string.Empty;
            // Only equip-type items get a resource file. For example, ModuleName "hat01" gives
            // "hat01.clh"; every other type gives an empty string.
            if (ItemTypeFilter.IsEquip((EItemType)ItemInfo.Type))
            {
                file = ItemInfo.ModuleName + ".clh";
            }
            return file;
        }
    }

    public ItemStaticData ItemInfo
    {
        get
        {
            // Looks the data up on every read. A value given to the setter goes to m_ItemInfo and
            // does not change what this getter returns.
            return GlobalFunc.GetStaticDataById<ItemStaticData>(m_nId);
        }
        set { m_ItemInfo = value; }
    }

    public int Count
    {
        get { return m_nCount; }
        set { m_nCount = value; }
    }

    public int UseTimes
    {
        get { return m_nUseTimes; }
        set { m_nUseTimes = value; }
    }

    public string Resource
    {
        get { return (ItemInfo == null) ? string.Empty : ItemInfo.ModuleName; }
    }

    public DateTime ItemCreateTime
    {
        get;
        set;
    }

    public DateTime ItemTimeoutLimit
    {
        get;
        set;
    }

    public DateTime ItemTimeoutRenew
    {
        get;
        set;
    }
}

public class MallItem : BasicItem
{
    public MallItem()
    {
    }
    /// <summary>
    /// 折扣
    /// </summary>
    public byte DiscountRatio
    {
        get;
        set;
    }
    /// <summary>
    /// 要求的群等级
    /// </summary>
    public short RequiredGroupLevel
    {
        get;
        set;
    }

    public KeyValuePair<int, short> RequiredResourceLevel1
    {
        get;
        set;
    }

    public KeyValuePair<int, short> RequiredResourceLevel2
    {
        get;
        set;
    }

    public KeyValuePair<int, short> RequiredResourceLevel3
    {
        get;
        set;
    }
}
