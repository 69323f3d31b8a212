/*
 * Client-side cache of mall goods and recommended clothing groups, with filtering and lookup
 * helpers. A lazily created shared Instance holds two lists: goods appended from
 * GetAllGoodsListRsp responses, and cloth groups that InitClothGroupGoods replaces wholesale.
 * GetGoodsFilter first drops goods whose static item data is missing or belongs to the other sex.
 * JudgeDetailType then matches the selected category and toggle, and GetGoodsByCouple can narrow
 * the result further. ClearData empties both lists and resets the cloth-group flag so fresh data
 * can be loaded.
 */
using System;
using System.Collections.Generic;
using Protocols;
using StaticData;
using UnityEngine;

public class MomoMallData
{
    /// <summary>
    /// Backing field for Instance. The public constructor still allows separate objects that do not
    /// share this cache.
    /// </summary>
    private static MomoMallData s_MallData;
    private List<MomoGoods> MomoGoodsList = new List<MomoGoods>();
    private List<RecommendClothStaticData> ClothGroupGoods = new List<RecommendClothStaticData>();

    /// <summary>
    /// True once InitClothGroupGoods has run and false again after ClearData.
    /// </summary>
    private bool m_IsClothGroupInited = false;

    public MomoMallData()
    {
    }

    public static MomoMallData Instance
    {
        get
        {
            // Created on first access and then kept; ClearData empties it but never replaces it.
            if (s_MallData == null)
            {
                s_MallData = new MomoMallData();
            }
            return s_MallData;
        }
    }

    public bool IsClothGroupInited
    {
        get { return m_IsClothGroupInited; }
    }

    /// <summary>
    /// Appends rather than replaces, so two calls without ClearData in between leave duplicate
    /// goods. Entries that are not MomoGoods are skipped.
    /// </summary>
    public void AddMallGoods(GetAllGoodsListRsp rsp)
    {
        if (rsp.listGoods != null)
        {
            for (int i = 0; i < rsp.listGoods.Count; i++)
            {
                MomoGoods good = rsp.listGoods[i] as MomoGoods;
                if (good != null) {
                    MomoGoodsList.Add(good);
                }
            }
        }
    }

    /// <summary>
    /// Copies the given entries into the existing list and then sets the flag. A null argument
    /// makes AddRange throw before the flag is set, after the old groups were already cleared.
    /// </summary>
    public void InitClothGroupGoods(List<RecommendClothStaticData> listRandomGoods)
    {
        ClothGroupGoods.Clear();
        ClothGroupGoods.AddRange(listRandomGoods);
        m_IsClothGroupInited = true;
    }

    /// <summary>
    /// Builds a new list on each call, preserving the order of MomoGoodsList.
    /// </summary>
    public List<MomoGoods> GetGoodsFilter(EMomoMallGoodFilterType filterType, EMomoMallDetailToggleType detailType, ESex sex)
    {
        List<MomoGoods> filterGoods = new List<MomoGoods>();
        bool result = false;
        for (int i = 0; i < MomoGoodsList.Count; i++)
        {
            MomoGoods good = MomoGoodsList[i];
            // Goods without static data are dropped here before JudgeDetailType, which
            // dereferences itemData. Sex 0 passes for either sex; otherwise the item's Sex must
            // equal the numeric ESex value.
            ItemStaticData itemData= GlobalFunc.GetStaticDataById<ItemStaticData>(good.ItemId);
            //  过滤性别
            if (itemData == null || (itemData != null && itemData.Sex != 0 && itemData.Sex != (int)sex) )
            {
                result = false;
                continue;
            }
            result = JudgeDetailType(filterType, detailType, good, itemData);
            if (result)
            {
                filterGoods.Add(good);
            }
        }
        
        return filterGoods;
    }

    /// <summary>
    /// When isCouple is false, the input list itself is returned, not a copy. When it is true, a
    /// new list holding only the IsCouple goods is built.
    /// </summary>
    public List<MomoGoods> GetGoodsByCouple(List<MomoGoods> goodList,bool isCouple)
    {
        List<MomoGoods> cloneGoodList = new List<MomoGoods>();
        if (isCouple)
        {
            for (int i = 0; i < goodList.Count; i++)
            {
                MomoGoods good = goodList[i];
                if (good.IsCouple)
                {
                    cloneGoodList.Add(good);
                }
            }
            return cloneGoodList;
        }
        else
        {
            return goodList;
        }
    }
    

    /// <summary>
    /// The All toggle tests the broad category named by filterType, the Recommend toggles test mall
    /// fields, and every other toggle matches one EItemType exactly.
    /// </summary>
    public bool JudgeDetailType(EMomoMallGoodFilterType filterType, EMomoMallDetailToggleType detailType, MomoGoods good, ItemStaticData itemData)
    {
        bool result = false;
        EItemType itemType = (EItemType)itemData.Type;
        switch (detailType)
        {
            case EMomoMallDetailToggleType.All:
                // Under All, a filterType other than these four leaves result false.
                if (filterType == EMomoMallGoodFilterType.Clothes)
                {
                    result = ItemTypeFilter.IsCloth(itemType);
                }
                else if (filterType == EMomoMallGoodFilterType.Accessories)
                {
                    result = ItemTypeFilter.IsAccessory(itemType);
                }
                else if (filterType == EMomoMallGoodFilterType.Jewelry)
                {
                    result = ItemTypeFilter.IsJewelry(itemType);
                }
                else if (filterType == EMomoMallGoodFilterType.Props)
                {
                    result = ItemTypeFilter.IsProps(itemType);
                }
                break;
            case EMomoMallDetailToggleType.RecommendDiscount:
                // Discount below 100 counts here even outside the discount period, unlike
                // IsDiscount, which also checks the dates.
                result = good.Discount < 100;
                break;
            case EMomoMallDetailToggleType.RecommendPreferredBuy:
                // Any required VIP level above 0 lists the good as a preferred buy.
                result = good.NeedVIPLevel > 0;
                break;
            case EMomoMallDetailToggleType.RecommendUnSell:
                result = good.IsNoSell;
                break;
            case EMomoMallDetailToggleType.ClothHair:
                result = (itemType == EItemType.Cloth_Hair);
                break;
            case EMomoMallDetailToggleType.ClothJacket:
                result = itemType == EItemType.Cloth_Coat;
                break;
            case EMomoMallDetailToggleType.ClothPants:
                result = itemType == EItemType.Cloth_Pant;
                break;
            case EMomoMallDetailToggleType.ClothSuit:
                result = itemType == EItemType.Cloth_Suit;
                break;
            case EMomoMallDetailToggleType.ClothGloves:
                result = itemType == EItemType.Cloth_Hand;
                break;
            case EMomoMallDetailToggleType.ClothShose:
                result = itemType == EItemType.Cloth_Shoes;
                break;
            case EMomoMallDetailToggleType.AccessoriesLeftHand:
                result = itemType == EItemType.Accessory_LeftCane;
                break;
            case EMomoMallDetailToggleType.AccessoriesRightHand:
                result = itemType == EItemType.Accessory_RightCane;
                break;
            case EMomoMallDetailToggleType.AccessoriesWing:
                result = itemType == EItemType.Accessory_Wing;
                break;
            case EMomoMallDetailToggleType.AccessoriesShoulder:
                result =itemType == EItemType.Accessory_Shoulder;
                break;
            case EMomoMallDetailToggleType.AccessoriesExpression:
                result = itemType == EItemType.Cloth_Head;
                break;
            case EMomoMallDetailToggleType.AccessoriesBottomshirt:
                result = itemType == EItemType.Surface_Shirt;
                break;
            case EMomoMallDetailToggleType.AccessoriesSock:
                result = itemType == EItemType.Surface_Sock;
                break;
            case EMomoMallDetailToggleType.OtherAccessoriesHead:
                result = itemType == EItemType.Accessory_Hat;
                break;
            case EMomoMallDetailToggleType.OtherAccessoriesFace:
                result = itemType == EItemType.Accessory_Face;
                break;
            case EMomoMallDetailToggleType.OtherAccessoriesArm:
                result = itemType == EItemType.Accessory_Arm;
                break;
            case EMomoMallDetailToggleType.OtherAccessoriesWrist:
                result = itemType == EItemType.Accessory_Wrist;
                break;
            case EMomoMallDetailToggleType.OtherAccessoriesButt:
                result = itemType == EItemType.Accessory_Hip;
                break;
            case EMomoMallDetailToggleType.OtherAccessoriesLeg:
                result = itemType == EItemType.Accessory_Leg;
                break;
            case EMomoMallDetailToggleType.JewelryNecklace:
                result = itemType == EItemType.Jewelry_Neck;
                break;
            case EMomoMallDetailToggleType.JewelryWeddingRing:
                result = itemType == EItemType.Jewelry_LeftFinger;
                break;
            case EMomoMallDetailToggleType.JewelryRing:
                result = itemType == EItemType.Jewelry_RightFinger;
                break;
            case EMomoMallDetailToggleType.JewelryEarring:
                result = itemType == EItemType.Jewelry_Ear;
                break;
            case EMomoMallDetailToggleType.PropsConsume:
                // Other excludes Props_Match, which Special shows on its own, so those two toggles
                // never share a good.
                result = ItemTypeFilter.IsProps(itemType) && itemData.CanUse == 1;
                break;
            case EMomoMallDetailToggleType.PropsOther:
                result = ItemTypeFilter.IsProps(itemType) && itemData.CanUse != 1 && itemType != EItemType.Props_Match;
                break;
            case EMomoMallDetailToggleType.PropsSpecial:
                result = itemData.Type == (int)EItemType.Props_Match;
                break;
            default:
               // An unhandled toggle logs the item type as an error and excludes the good.
               result =false;
               Debug.LogError(itemType);
                break;
        }
        // Every toggle except RecommendUnSell rejects IsNoSell goods after its own test.
        // RecommendUnSell is exempt because its test already requires IsNoSell.
        if(detailType != EMomoMallDetailToggleType.RecommendUnSell)
        {
            result = result && !good.IsNoSell;
        }
        
        return result;
    }

    /// <summary>
    /// 获取商城中物品的Data信息
    /// </summary>
    /// <param name="goodID"></param>
    /// <returns></returns>
    public MomoGoods GetMomoGoodByGoodId(int goodID)
    {
        // Linear search that returns the first good with this goods id, or null.
        MomoGoods good = null;
        for (int i = 0; i < MomoGoodsList.Count; i++)
        {
            if (MomoGoodsList[i].Id == goodID)
            {
                good = MomoGoodsList[i];
                break;
            }
        }
        return good;
    }

    /// <summary>
    /// Matches on item id instead. If several goods share one item id, the earliest in the list
    /// wins.
    /// </summary>
    public MomoGoods GetMomoGoodByItemId(int itemID)
    {
        MomoGoods good = null;
        for (int i = 0; i < MomoGoodsList.Count; i++)
        {
            if (MomoGoodsList[i].ItemId == itemID)
            {
                good = MomoGoodsList[i];
                break;
            }
        }
        return good;
    }

    /// <summary>
    /// Only items sold in the mall are searched, in list order. itemData is reset on each miss, so
    /// a failed search returns null rather than the last item checked.
    /// </summary>
    public ItemStaticData GetItemStaticDataByModelName(string itemName)
    {
        ItemStaticData itemData = null;
        for (int i = 0; i < MomoGoodsList.Count; i++)
        {
            itemData = GlobalFunc.GetStaticDataById<ItemStaticData>(MomoGoodsList[i].ItemId);
            if (itemData != null
                && itemName == itemData.ModuleName)
            {
                break;
            }
            else
            {
                itemData = null;
            }
        }
        return itemData;
    }

    /// <summary>
    /// Both ends of the period are inclusive. For example, Discount 80 with an expired period gives
    /// false.
    /// </summary>
    public bool IsDiscount(MomoGoods good)
    {
        bool result = false;
        if (good.DiscountBeginTime <= System.DateTime.Now
            && good.DiscountEndTime >= System.DateTime.Now
            && good.Discount <100)
        {
            result = true;
        }
        return result;
    }

    /// <summary>
    /// When the sex has no groups, this returns int.MaxValue and logs an error.
    /// </summary>
    public int GetMinClothGroupId(ESex sex)
    {
        int minGroupId = int.MaxValue;
        for (int i = 0; i < ClothGroupGoods.Count; i++)
        {
            if (ClothGroupGoods[i].Sex == (int)sex&& minGroupId > ClothGroupGoods[i].Id)
            {
                minGroupId = ClothGroupGoods[i].Id;
            }
        }
        if (minGroupId == int.MaxValue)
        {
            Debug.LogError("this Sex have not recomm clothGroup:"+sex);
        }
        return minGroupId;
    }

    /// <summary>
    /// Starts at 0, so with no groups for the sex it returns 0 and logs nothing.
    /// </summary>
    public int GetMaxClothGroupId(ESex sex)
    {
        int maxGroupId = 0;
        for (int i = 0; i < ClothGroupGoods.Count; i++)
        {
            if (ClothGroupGoods[i].Sex == (int)sex && maxGroupId < ClothGroupGoods[i].Id)
            {
                maxGroupId = ClothGroupGoods[i].Id;
            }
        }
       
        return maxGroupId;
    }


    public List<RecommendClothStaticData> GetClothGroupList(ESex sex)
    {
        List<RecommendClothStaticData> groupList = new List<RecommendClothStaticData>();
        for (int i = 0; i < ClothGroupGoods.Count; i++)
        {
            if (ClothGroupGoods[i].Sex == (int)sex)
            {
                groupList.Add(ClothGroupGoods[i]);
            }
        }
        // Sorted ascending by Id, so the list runs from GetMinClothGroupId to GetMaxClothGroupId
        // for the same sex.
        groupList.Sort((a, b) => { return a.Id - b.Id; });
        return groupList;
    }

    /// <summary>
    /// 获取一组服装的列表
    /// </summary>
    /// <param name="sex"></param>
    /// <param name="groupId"></param>
    /// <returns></returns>
    public List<MomoGoods> GetClothGroupItems(ESex sex, int groupId)
    {
        // With no break in the search, a later entry with the same sex and id replaces an earlier
        // one. Ids that fail to parse or are not sold in the mall are logged and skipped. For
        // example, "101,abc,102" yields at most two goods.
        List<MomoGoods> clothItems = new List<MomoGoods>();
        RecommendClothStaticData recommend = null;
        for (int i = 0; i < ClothGroupGoods.Count; i++)
        {
            if (ClothGroupGoods[i].Sex == (int)sex && groupId == ClothGroupGoods[i].Id)
            {
                recommend = ClothGroupGoods[i];
            }
        }
        if (recommend != null)
        {
            string[] items = recommend.ItemList.Split(new char[] { ','});
            if (items != null)
            {
                for (int i = 0; i < items.Length; i++)
                {
                    int itemid = 0;
                    if (int.TryParse(items[i], out itemid))
                    {
                        MomoGoods good = GetMomoGoodByItemId(itemid);
                        if (good != null)
                        {
                            clothItems.Add(good);
                        }
                        else
                        {
                            Debug.LogError("mall is not exist the good, the itemId:"+itemid);
                        }
                    }
                    else
                    {
                        Debug.LogError("itemid is not exist:" + items[i]);
                    }
                }
            }
        }
        return clothItems;
    }

    /// <summary>
    /// Resets the cache for a fresh load; the Instance object itself is kept.
    /// </summary>
    public void ClearData()
    {
        MomoGoodsList.Clear();
        ClothGroupGoods.Clear();
        m_IsClothGroupInited = false;
    }

}
