using System.Collections.Generic;
using Protocols;
using Protocols.Error;
using StaticData;

namespace GameServer
{
    /// The mall: its goods (pay type EPayType: 1 spends coupons then M coins, 2 M coins, 3 G coins; a price a time-or-count row:
    /// seconds of wear for clothes, -1 for ever, a count for the rest). What the jobs spend (loudspeakers, the
    /// rename and info cards, wish stars, dance coins, the wedding's fireworks, the group charter) is priced so
    /// that a new role buys each with what the game gives it: the compensation alone pays 2000 G and 50 M.
    /// and buying them, from the cart or quick buy, refused when the role's money is short; the suits it recommends.
    public class MallModule
    {
        public readonly List<MomoGoods> Goods = new List<MomoGoods>();
        public readonly List<RecommendClothStaticData> Suits = new List<RecommendClothStaticData>
        {
            new RecommendClothStaticData { Id = 1, Sex = (int)ESex.Male, ItemList = "1002,1003" },
            new RecommendClothStaticData { Id = 2, Sex = (int)ESex.Female, ItemList = "1002,1003" },
        };

        public MallModule(Server server)
        {
            AddGoods(1, 1002, 1, 100, -1);
            AddGoods(2, 1003, 3, 500, -1);
            AddGoods(3, 1006, 1, 80, -1);
            AddGoods(4, 5001, 3, 10);
            AddGoods(6, 5030, 1, 200);
            AddGoods(21, 5101, 1, 30);
            AddGoods(7, 5006, 3, 100);
            AddGoods(8, 5007, 3, 200);
            AddGoods(9, 5008, 3, 300);
            AddGoods(10, 5009, 3, 200);
            AddGoods(11, 5004, 2, 20);
            AddGoods(12, 5102, 3, 10);
            AddGoods(13, 5010, 3, 50);
            AddGoods(15, 5012, 1, 20);
            AddGoods(14, 5011, 1, 20);
            AddGoods(31, 30002, 1, 10);
            AddGoods(32, 30003, 1, 20);
            AddGoods(33, 30004, 1, 10);
            AddGoods(34, 5014, 1, 50);
            AddGoods(35, 5015, 1, 20);
            AddGoods(36, 5800006, 1, 20);
            server.Register<GetAllGoodsListReq>((session, req) => session.Send(new GetAllGoodsListRsp { error = ErrorID.Success, listGoods = Goods }));
            server.Register<GetRecommendClothListReq>((session, req) => session.Send(new GetRecommendClothListRsp { error = ErrorID.Success, listRandomGoods = Suits }));
            server.Register<PlayerBuyMerchandiseReq>((session, req) => session.Send(new PlayerBuyMerchandiseRsp { req = req, error = Buy(session, req.items) }));
            server.Register<PlayerQuickBuyGoodsReq>((session, req) => session.Send(new PlayerQuickBuyGoodsRsp { error = Buy(session, new List<BuyGoodsItem> { new BuyGoodsItem { id = req.id, index = 1, count = 1 } }) }));
        }

        private void AddGoods(int id, int itemId, int payType, int price, int timeOrCount = 1)
        {
            Goods.Add(new MomoGoods { Id = id, ItemId = itemId, PayType = payType, Discount = 100, listTimerOrCountData = { new TimeOrCountData { timeOrCount = timeOrCount, price = price } } });
        }

        private ErrorID Buy(ClientSession session, List<BuyGoodsItem> items)
        {
            RoleData role = session.Role;
            long priceCoupon = 0;
            long priceM = 0;
            long priceG = 0;
            foreach (BuyGoodsItem item in items)
            {
                MomoGoods goods = Goods.Find(g => g.Id == item.id);
                if (goods == null || item.index < 1 || item.index > goods.listTimerOrCountData.Count || item.count <= 0)
                {
                    return ErrorID.NotFoundGoods;
                }
                if (goods.IsNoSell)
                {
                    return ErrorID.GoodsIsNoSell;
                }
                long price = (goods.listTimerOrCountData[item.index - 1].price * goods.Discount + 99) / 100 * item.count;
                if (goods.PayType == (int)EPayType.CouponOrCurrencyM)
                {
                    priceCoupon += price;
                }
                else if (goods.PayType == (int)EPayType.CurrencyM)
                {
                    priceM += price;
                }
                else
                {
                    priceG += price;
                }
            }
            if (role.CurrencyG < priceG)
            {
                return ErrorID.NotEnoughCurrencyG;
            }
            if (role.CurrencyM < priceM || role.Coupon + role.CurrencyM < priceCoupon + priceM)
            {
                return ErrorID.NotEnoughCurrencyM;
            }
            long fromCoupon = System.Math.Min(role.Coupon, priceCoupon);
            role.Coupon -= fromCoupon;
            role.CurrencyM -= priceCoupon + priceM - fromCoupon;
            role.CurrencyG -= priceG;
            if (priceCoupon + priceM > 0)
            {
                ActivityModule.Consumed(session, priceCoupon + priceM);
            }
            ActivityModule.CountDaily(session, EDailyActivityTarget.DA_Mall);
            List<ItemAddInfo> bought = new List<ItemAddInfo>();
            foreach (BuyGoodsItem item in items)
            {
                MomoGoods goods = Goods.Find(g => g.Id == item.id);
                int timeOrCount = goods.listTimerOrCountData[item.index - 1].timeOrCount;
                bool equip = StaticDataVisitor.Instance.GetDataById<ItemStaticData>(goods.ItemId).IsEquip();
                ItemAddInfo add = new ItemAddInfo { itemId = goods.ItemId, itemCount = equip ? item.count : timeOrCount * item.count, itemDuration = equip ? timeOrCount : 0 };
                ItemModule.Give(session, add.itemId, add.itemCount, equip ? timeOrCount : -1);
                bought.Add(add);
            }
            session.Send(new ItemAddNtf { actionSrc = EItemActionSrc.Mall, listItems = bought });
            ItemModule.SendAttrs(session, new Dictionary<string, object> { { "CurrencyG", role.CurrencyG }, { "CurrencyM", role.CurrencyM }, { "Coupon", role.Coupon } });
            return ErrorID.Success;
        }
    }
}
