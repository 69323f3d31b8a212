/*
 * Caches the shopping cart as two lists of CartGood, the cart itself and a record list of goods
 * set aside, behind a lazily created shared instance. Goods are looked up in MomoMallData by good
 * id, and ones missing or marked IsNoSell are not added. Adding to the cart first removes that
 * good from the record, while PutAllCartGoodsIntoRecord moves the whole cart the other way.
 * CalcTotalPrice sums the selected cart goods into M and G totals and spends the player's VIP
 * discount allowance on them.
 */
using Protocols;
using System;
using System.Collections.Generic;
using System.Diagnostics.Contracts;
using UnityEngine;
/// <summary>
/// 购物车数据缓存类数据
/// </summary>
public class ShoppingCartData
{
    /// <summary>
    /// Backing field for Instance; ClearData sets it to null so the next Instance access builds
    /// empty lists.
    /// </summary>
    static ShoppingCartData s_ShoppingCartData;
    /// <summary>
    /// 购物车里的物品列表
    /// </summary>
    List<CartGood> m_CartGoodsList = new List<CartGood>();
    /// <summary>
    /// 记录的物品表
    /// </summary>
    List<CartGood> m_RecordGoodList = new List<CartGood>();
    public ShoppingCartData()
    {
    }
    public static ShoppingCartData Instance
    {
        get
        {
            if (s_ShoppingCartData == null)
            {
                s_ShoppingCartData = new ShoppingCartData();
            }
            return s_ShoppingCartData;
        }
    }
    /// <summary>
    /// 增加一件商品
    /// </summary>
    /// <param name="goodID"></param>
    public void AddCartGood(int goodID)
    {
        // Done before the mall lookup, so the good leaves the record list even if it then turns
        // out missing or not for sale.
        RemoveRecordByGoodId(goodID);
        MomoGoods good = MomoMallData.Instance.GetMomoGoodByGoodId(goodID);
        if (good != null)
        {
            // Goods flagged IsNoSell are skipped without a log message, unlike missing ones.
            if (!good.IsNoSell)
            {
                CartGood game = GetCartGoodByGoodId(goodID);
                // A good already in the cart reuses its entry: its Index stays, and only selection
                // and JoinTime are refreshed below.
                if (game == null)
                {
                    game = new CartGood();
                    game.GoodId = goodID;
                    // Index 0 picks the first entry of MomoGood.listTimerOrCountData, whose price
                    // CalcTotalPrice uses.
                    game.Index = 0;
                    game.IsEquiped = false;
                    m_CartGoodsList.Add(game);
                    game.MomoGood = good;
                    game.itemStaticData = GlobalFunc.GetStaticDataById<StaticData.ItemStaticData>(game.MomoGood.ItemId);
                    // A missing item row is only logged; the entry stays in the list with
                    // itemStaticData null.
                    if (game.itemStaticData == null)
                    {
                        Debug.LogError("the item.bytes have not the item : itemId=" + game.MomoGood.ItemId);
                    }
                }
                game.IsSelected = true;
                game.JoinTime = System.DateTime.Now;
            }
        }
        else
        {
            Debug.LogError("malldata have not the good : goodid=" + goodID);
        }

    }

    /// <summary>
    /// 增加记录的商品
    /// </summary>
    /// <param name="goodID"></param>
    public void AddRecordGood(int goodID)
    {
        // Same steps as AddCartGood against the record list, except the good is not taken out of
        // the cart.
        MomoGoods good = MomoMallData.Instance.GetMomoGoodByGoodId(goodID);
        if (good != null)
        {
            if (!good.IsNoSell)
            {
                CartGood game = GetRecordGoodByGoodId(goodID);
                if (game == null)
                {
                    game = new CartGood();
                    game.GoodId = goodID;
                    game.Index = 0;
                    game.IsEquiped = false;
                    m_RecordGoodList.Add(game);
                    game.MomoGood = good;
                    game.itemStaticData = GlobalFunc.GetStaticDataById<StaticData.ItemStaticData>(game.MomoGood.ItemId);
                    if (game.itemStaticData == null)
                    {
                        Debug.LogError("the item.bytes have not the item : itemId=" + game.MomoGood.ItemId);
                    }
                }
                game.IsSelected = true;
                game.JoinTime = System.DateTime.Now;
            }
        }
        else
        {
            Debug.LogError("malldata have not the good : goodid=" + goodID);
        }
    }

    /// <summary>
    /// 通过增值物品的Id获得购物车该物品对象
    /// </summary>
    /// <param name="goodId"></param>
    /// <returns></returns>
    public CartGood GetCartGoodByGoodId(int goodId)
    {
        CartGood good = null;
        for (int i = 0; i < m_CartGoodsList.Count; i++)
        {
            if (m_CartGoodsList[i].GoodId == goodId)
            {
                good = m_CartGoodsList[i];
                break;
            }
        }
        return good;
    }

    /// <summary>
    /// 通过增值物品的Id删除购物车该物品对象
    /// </summary>
    /// <param name="goodId"></param>
    public void RemoveCartGoodByGoodId(int goodId)
    {
        // Removes only the first matching entry and stops; an unknown id does nothing.
        for (int i = 0; i < m_CartGoodsList.Count; i++)
        {
            if (m_CartGoodsList[i].GoodId == goodId)
            {
                m_CartGoodsList.Remove(m_CartGoodsList[i]);
                break;
            }
        }
    }

    /// <summary>
    /// 清空 购物车物品列表
    /// </summary>
    public void RemoveAllCartGood()
    {
        m_CartGoodsList.Clear();
    }
    /// <summary>
    /// 通过增值物品的Id获得该物品对象
    /// </summary>
    /// <param name="goodId"></param>
    /// <returns></returns>
    public CartGood GetRecordGoodByGoodId(int goodId)
    {
        CartGood good = null;
        for (int i = 0; i < m_RecordGoodList.Count; i++)
        {
            if (m_RecordGoodList[i].GoodId == goodId)
            {
                good = m_RecordGoodList[i];
                break;
            }
        }
        return good;
    }

    /// <summary>
    /// 通过goodID 删除记录好的商品
    /// </summary>
    /// <param name="goodId"></param>
    public void RemoveRecordByGoodId(int goodId)
    {
        for (int i = 0; i < m_RecordGoodList.Count; i++)
        {
            if (m_RecordGoodList[i].GoodId == goodId)
            {
                m_RecordGoodList.Remove(m_RecordGoodList[i]);
                break;
            }
        }
    }
    #region:接口
    /// <summary>
    /// 获得可购买物品列表
    /// </summary>
    /// <returns></returns>
    public List<CartGood> GetCartGoodList()
    {
        // Returns the live list, not a copy, so callers that change it or its entries change the
        // cart itself.
        return m_CartGoodsList;
    }


    /// <summary>
    /// 清空购物车
    /// </summary>
    public void ClearAllCartGood()
    {
        m_CartGoodsList.Clear();
    }

    /// <summary>
    /// 将购物车的所有商品都加到记录里
    /// </summary>
    public void PutAllCartGoodsIntoRecord()
    {
        // Drains the cart from the front; each good is re-read from the mall data by id, so goods
        // now missing or IsNoSell leave the cart without reaching the record.
        while (m_CartGoodsList.Count > 0)
        {
            CartGood good = m_CartGoodsList[0];
            m_CartGoodsList.RemoveAt(0);
            // Only the id carries over: a new record entry starts at Index 0, and either way it is
            // selected and stamped with the current time.
            AddRecordGood(good.GoodId);
        }
    }

    /// <summary>
    /// 获得记录商品列表
    /// </summary>
    /// <returns></returns>
    public List<CartGood> GetRecordGoodList()
    {
        // Sorts a copy, so the stored record order is untouched.
        List<CartGood> list = new List<CartGood>();
        list.AddRange(m_RecordGoodList);
        list.Sort((CartGood good1, CartGood good2) =>
            {
                int result = 0;
                // A later JoinTime returns -1, so newest goods come first: a good added five
                // seconds after another is listed before it.
                TimeSpan ts = good1.JoinTime - good2.JoinTime;
                if (ts.TotalSeconds > 0)
                {
                    result = -1;
                }
                else if ((good1.JoinTime - good2.JoinTime).TotalSeconds < 0)
                {
                    result = 1;
                }
                else
                {
                    result = 0;
                }
                return result;

            });

        return list;
    }

    /// <summary>
    /// 是否全选
    /// </summary>
    /// <returns></returns>
    public bool IsAllSelected()
    {
        bool result = true;
        // An empty cart counts as not all selected.
        if (m_CartGoodsList.Count == 0)
        {
            result = false;
        }
        else
        {
            for (int i = 0; i < m_CartGoodsList.Count; i++)
            {
                if (!m_CartGoodsList[i].IsSelected)
                {
                    result = false;
                    break;
                }
            }
        }
        return result;
    }
    /// <summary>
    /// 计算购物车中物品总共价格
    ///,原价M,原价G,VIP折扣金额,折后M币,折后G币
    /// </summary>
    /// <returns></returns>
    public int[] CalcTotalPrice()
    {
        int priceG = 0;
        int priceM = 0;
        // Price multiplier as a fraction; left at 1 for non-VIP players or a missing VIP row,
        // which makes both discounts below zero.
        Decimal discountLimit = 1;

        if (GamePlayer.MainPlayer.PlayerAttr.AttrData.IsVip)
        {
            StaticData.VIPStaticData vipData = StaticData.StaticDataVisitor.Instance.GetDataById<StaticData.VIPStaticData>(GamePlayer.MainPlayer.PlayerAttr.AttrData.VipLevel);
            if (vipData != null)
            {
                discountLimit = ((Decimal)vipData.VipDiscount);
            }
        }

        for (int i = 0; i < m_CartGoodsList.Count; i++)
        {
            CartGood good = m_CartGoodsList[i];
            if (good.IsSelected)
            {
                // Index picks the duration or count option and must lie within
                // listTimerOrCountData.
                int price = good.MomoGood.listTimerOrCountData[good.Index].price;
                // PayType 1 and 2 add to the M total, 3 to the G total; any other PayType is left
                // out of both.
                if (good.MomoGood.PayType == 1 || good.MomoGood.PayType == 2)
                {
                    // Item price is price times Discount over 100, rounded up: price 199 with
                    // Discount 85 gives 16915 / 100 = 169.15, counted as 170.
                    priceM += (int)Math.Ceiling(((Decimal)(price * good.MomoGood.Discount)) / 100);
                }
                else if (good.MomoGood.PayType == 3)
                {
                    priceG += (int)Math.Ceiling(((Decimal)(price * good.MomoGood.Discount)) / 100);
                }
            }
        }

        // Remaining VIP discount allowance, cut to int; it is spent on the G discount first, then
        // on the M discount.
        int isVipDisLimit = (int)GamePlayer.MainPlayer.PlayerAttr.AttrData.VipDiscountLimit;
        int totalPrice = priceG;
        int total = priceM;
        int actualTotalPrice = 0;
        int actualTotal = 0;
        // discountTotalPrice is the M discount and discountTotal the G discount, each rounded
        // down: with VipDiscount 0.8, an M total of 250 gives 50 and a G total of 100 gives 20.
        int discountTotalPrice = (int)Math.Floor(((Decimal)total) * (1 - discountLimit));
        int discountTotal = (int)Math.Floor(((Decimal)totalPrice) * (1 - discountLimit));
        int discountPriceG = 0;
        int discountPriceM = 0;
        // Continuing the example with an allowance of 30: G takes its full 20, leaving 10, so G
        // pays 80.
        if (isVipDisLimit >= discountTotal)
        {
            discountPriceG = discountTotal;
            isVipDisLimit = isVipDisLimit - discountTotal;
        }
        else
        {
            discountPriceG = isVipDisLimit;
            isVipDisLimit = 0;
        }
        actualTotalPrice = totalPrice - discountPriceG;
        // With 10 left against an M discount of 50, only 10 is granted, so M pays 240.
        if (isVipDisLimit >= discountTotalPrice)
        {
            discountPriceM = discountTotalPrice;
            isVipDisLimit = isVipDisLimit - discountTotalPrice;
        }
        else
        {
            discountPriceM = isVipDisLimit;
            isVipDisLimit = 0;
        }
        actualTotal = total - discountPriceM;

        // Order is M total, G total, combined discount, M to pay, G to pay; the example returns
        // {250, 100, 30, 240, 80}.
        return new int[] { total, totalPrice, discountPriceM + discountPriceG, actualTotal, actualTotalPrice };
    }


    /// <summary>
    /// 通过物品的itmeId获得购物车该物品对象
    /// </summary>
    /// <param name="itemID"></param>
    /// <returns></returns>
    public CartGood GetCartGoodByItemId(int itemID)
    {
        for (int i = 0; i < m_CartGoodsList.Count; i++)
        {
            // Returns the first cart entry whose good has this item id, in list order, or null
            // when none does.
            if (m_CartGoodsList[i].MomoGood.ItemId == itemID)
            {
                return m_CartGoodsList[i];
            }
        }
        return null;
    }

    /// <summary>
    /// 通过道具在物品item.bytes中的表Id获得记录商品
    /// </summary>
    /// <param name="itemID"></param>
    /// <returns></returns>
    public CartGood GetRecordGoodByItmeId(int itemID)
    {
        for (int i = 0; i < m_RecordGoodList.Count; i++)
        {
            if (m_RecordGoodList[i].MomoGood.ItemId == itemID)
            {
                return m_RecordGoodList[i];
            }
        }
        return null;
    }
    #endregion
    /// <summary>
    /// 退出登录清空数据
    /// </summary>
    public void ClearData()
    {
        // Drops the shared instance rather than clearing its lists; code still holding the old
        // instance or a list from GetCartGoodList keeps the old contents.
        s_ShoppingCartData = null;
    }
}

/// <summary>
/// 购物车中的物品属性
/// </summary>
public class CartGood
{
    /// <summary>
    /// Filled in by ShoppingCartData; GoodId keys the cart and record lookups, while
    /// MomoGood.ItemId links to the item table.
    /// </summary>
    public CartGood()
    {

    }

    /// <summary>
    /// 物品Id:是内增值物品的物品ID，不是道具的物品ID
    /// </summary>
    public int GoodId { get; set; }

    /// <summary>
    /// 是否装备
    /// </summary>
    public bool IsEquiped { get; set; }

    /// <summary>
    /// 商品对象
    /// </summary>
    public Protocols.MomoGoods MomoGood { get; set; }

    /// <summary>
    /// 道具对象
    /// </summary>
    public StaticData.ItemStaticData itemStaticData { get; set; }

    /// <summary>
    /// 选中状态
    /// </summary>
    public bool IsSelected { get; set; }

    /// <summary>
    /// 对应天数或者次数的Index
    /// </summary>
    public int Index { get; set; }

    /// <summary>
    /// 加入购物车时间
    /// </summary>
    public DateTime JoinTime { get; set; }
}
