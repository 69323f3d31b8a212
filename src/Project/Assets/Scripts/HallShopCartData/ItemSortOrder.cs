/*
 * Maps item types to sort ranks: the constructor numbers 34 types from 1 upward in group order
 * (clothes, surfaces, accessories, jewellery, props). GetOrder returns a type's rank, or 100 for
 * any type not listed.
 */
using System.Collections.Generic;
using StaticData;

/// <summary>
/// 物品排序权重
/// </summary>
public class ItemSortOrder
{
    /// <summary>
    /// Filled once in the constructor and never changed afterwards.
    /// </summary>
    private readonly Dictionary<EItemType, int> m_OrderDict;

    public ItemSortOrder()
    {
        m_OrderDict = new Dictionary<EItemType, int>();

        // The pre-increment makes the first rank 1, so Cloth_Hair is 1 and Props_Scenario is 34.
        var idx = 0;

        //衣服-7
        m_OrderDict.Add(EItemType.Cloth_Hair, ++idx);
        // Dictionary.Add throws on a repeated key, so each type may appear only once.
        m_OrderDict.Add(EItemType.Cloth_Coat, ++idx);
        m_OrderDict.Add(EItemType.Cloth_Pant, ++idx);
        m_OrderDict.Add(EItemType.Cloth_Suit, ++idx);
        m_OrderDict.Add(EItemType.Cloth_Shoes, ++idx);
        m_OrderDict.Add(EItemType.Cloth_Head, ++idx);
        m_OrderDict.Add(EItemType.Cloth_Hand, ++idx);

        //脸饰-2
        m_OrderDict.Add(EItemType.Surface_Shirt, ++idx);
        m_OrderDict.Add(EItemType.Surface_Sock, ++idx);

        //装饰-10
        m_OrderDict.Add(EItemType.Accessory_Wing, ++idx);
        m_OrderDict.Add(EItemType.Accessory_LeftCane, ++idx);
        m_OrderDict.Add(EItemType.Accessory_RightCane, ++idx);
        m_OrderDict.Add(EItemType.Accessory_Shoulder, ++idx);
        m_OrderDict.Add(EItemType.Accessory_Hip, ++idx);
        m_OrderDict.Add(EItemType.Accessory_Wrist, ++idx);
        m_OrderDict.Add(EItemType.Accessory_Face, ++idx);
        m_OrderDict.Add(EItemType.Accessory_Hat, ++idx);
        m_OrderDict.Add(EItemType.Accessory_Leg, ++idx);
        m_OrderDict.Add(EItemType.Accessory_Arm, ++idx);

        //饰品-4
        m_OrderDict.Add(EItemType.Jewelry_LeftFinger, ++idx);
        m_OrderDict.Add(EItemType.Jewelry_RightFinger, ++idx);
        m_OrderDict.Add(EItemType.Jewelry_Neck, ++idx);
        m_OrderDict.Add(EItemType.Jewelry_Ear, ++idx);

        //道具-11
        m_OrderDict.Add(EItemType.Props_Gift, ++idx);
        m_OrderDict.Add(EItemType.Props_Box, ++idx);
        m_OrderDict.Add(EItemType.Props_VIP, ++idx);
        m_OrderDict.Add(EItemType.Props_Couple, ++idx);
        m_OrderDict.Add(EItemType.Props_DanceGroup, ++idx);
        m_OrderDict.Add(EItemType.Props_Social, ++idx);
        m_OrderDict.Add(EItemType.Props_Basic, ++idx);
        m_OrderDict.Add(EItemType.Props_Match, ++idx);
        m_OrderDict.Add(EItemType.Props_Gain, ++idx);
        m_OrderDict.Add(EItemType.Props_Party, ++idx);
        m_OrderDict.Add(EItemType.Props_Scenario, ++idx);
    }

    /// <summary>
    /// 获取物品排序顺序
    /// </summary>
    public int GetOrder(EItemType itemType)
    {
        // The fallback of 100 is above every listed rank, so unlisted types come after all of
        // them.
        return m_OrderDict.ContainsKey(itemType) ? m_OrderDict[itemType] : 100;
    }
}
