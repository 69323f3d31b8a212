using System.Collections.Generic;
using Protocols;
using Protocols.Error;

namespace GameServer
{
    /// The wish list: each role's wishes (a mall goods row and its time-or-count index), added, listed and removed.
    public class WishModule
    {
        private const int MaxWishes = 10;
        private readonly Server m_Server;
        private readonly MallModule m_Mall;
        private readonly Dictionary<ulong, Dictionary<int, WishItem>> m_Wishes = new Dictionary<ulong, Dictionary<int, WishItem>>();
        private readonly Dictionary<ulong, List<WishStarRecord>> m_Records = new Dictionary<ulong, List<WishStarRecord>>();
        private int m_NextWishId = 1;

        public WishModule(Server server, MallModule mall)
        {
            m_Server = server;
            m_Mall = mall;
            mall.Goods.Add(new MomoGoods { Id = 5, ItemId = 1003, PayType = (int)EPayType.CurrencyG, Discount = 100, IsWish = true, listTimerOrCountData = { Row(7 * 86400, 300), Row(30 * 86400, 900), Row(-1, 3000) } });
            server.Register<PlayerGetWishReq>((session, req) => session.Send(new PlayerGetWishRsp { targetId = req.targetId, wishMap = Wishes(req.targetId) }));
            server.Register<PlayerAddWishReq>(OnAddWish);
            server.Register<PlayerRemoveWishReq>((session, req) => session.Send(new PlayerRemoveWishRsp { wishId = req.wishId, errorCode = Wishes(session.Role.RoleId).Remove(req.wishId) ? ErrorID.Success : ErrorID.Wish_Invalid }));
            server.Register<PlayerUseWishStarReq>(OnUseWishStar);
            server.Register<PlayerGetWishItemReq>(OnGetWishItem);
            server.Register<PlayerGetWishStarRecordReq>((session, req) => session.Send(new PlayerGetWishStarRecordRsp { targetId = req.targetId, wishStarRecordList = Records(req.targetId) }));
            server.Register<PlayerGetWishStarRankingListReq>((session, req) => session.Send(new PlayerGetWishStarRankingListRsp { targetId = req.targetId, wishStarRankingList = Ranking(req.targetId) }));
        }

        private static TimeOrCountData Row(int timeOrCount, int price)
        {
            return new TimeOrCountData { timeOrCount = timeOrCount, price = price, wishStar = price / 100 };
        }

        public Dictionary<int, WishItem> Wishes(ulong roleId)
        {
            if (!m_Wishes.TryGetValue(roleId, out Dictionary<int, WishItem> wishes))
            {
                m_Wishes[roleId] = wishes = new Dictionary<int, WishItem>();
            }
            return wishes;
        }

        private List<WishStarRecord> Records(ulong roleId)
        {
            if (!m_Records.TryGetValue(roleId, out List<WishStarRecord> records))
            {
                m_Records[roleId] = records = new List<WishStarRecord>();
            }
            return records;
        }

        /// The players who lit the role's wishes, by the stars each gave, most first.
        private List<WishStarRanking> Ranking(ulong roleId)
        {
            List<WishStarRanking> ranking = new List<WishStarRanking>();
            foreach (WishStarRecord record in Records(roleId))
            {
                WishStarRanking row = ranking.Find(r => r.playerInfo.id == record.playerInfo.id);
                if (row == null)
                {
                    ranking.Add(row = new WishStarRanking { playerInfo = record.playerInfo });
                }
                row.wishStar += record.wishStar;
            }
            ranking.Sort((a, b) => b.wishStar.CompareTo(a.wishStar));
            return ranking;
        }

        /// The owner takes a fully lit wish's item; the wish is then gone.
        private void OnGetWishItem(ClientSession session, PlayerGetWishItemReq req)
        {
            PlayerGetWishItemRsp rsp = new PlayerGetWishItemRsp { wishId = req.wishId };
            if (!Wishes(session.Role.RoleId).TryGetValue(req.wishId, out WishItem wish))
            {
                rsp.errorCode = ErrorID.Wish_Invalid;
            }
            else if (wish.wishStar < wish.needWishStar)
            {
                rsp.errorCode = ErrorID.Wish_StarNotEnough;
            }
            else
            {
                Wishes(session.Role.RoleId).Remove(req.wishId);
                ItemModule.Give(session, wish.itemId, wish.count, wish.duration);
            }
            session.Send(rsp);
        }

        /// Lights a wish with the requester's wish stars (the system setting's wish item), telling the wish's owner.
        private void OnUseWishStar(ClientSession session, PlayerUseWishStarReq req)
        {
            int starId = m_Server.Data.SystemSetting.wishSetting.wishItemId;
            GridItem stars = ItemModule.Find(session.Role, starId);
            PlayerUseWishStarRsp rsp = new PlayerUseWishStarRsp { wishStar = req.wishStar };
            if (!Wishes(req.targetId).TryGetValue(req.wishId, out WishItem wish) || req.wishStar <= 0 || wish.wishStar + req.wishStar > wish.needWishStar)
            {
                rsp.errorCode = ErrorID.Wish_Invalid;
            }
            else if (stars == null || stars.Count < req.wishStar)
            {
                rsp.errorCode = ErrorID.Wish_StarNotEnough;
            }
            else
            {
                ItemModule.Give(session, starId, -req.wishStar);
                wish.wishStar += req.wishStar;
                bool complete = wish.wishStar >= wish.needWishStar;
                Records(req.targetId).Add(new WishStarRecord { playerInfo = ChatModule.BaseInfo(session.Role), itemId = wish.itemId, wishStar = req.wishStar, isGetWish = complete });
                ClientSession owner = m_Server.SessionOf(req.targetId);
                owner?.Send(new PlayerUpdateWishStarNtf { wishId = wish.wishId, wishStar = wish.wishStar });
                if (complete)
                {
                    wish.completeTime = System.DateTimeOffset.UtcNow.ToUnixTimeSeconds();
                    owner?.Send(new PlayerGetWishNtf { wishId = wish.wishId });
                }
            }
            session.Send(rsp);
        }

        private void OnAddWish(ClientSession session, PlayerAddWishReq req)
        {
            Dictionary<int, WishItem> wishes = Wishes(session.Role.RoleId);
            MomoGoods goods = m_Mall.Goods.Find(g => g.Id == req.goodsId);
            PlayerAddWishRsp rsp = new PlayerAddWishRsp();
            if (goods == null || req.index < 1 || req.index > goods.listTimerOrCountData.Count)
            {
                rsp.errorCode = ErrorID.NotFoundGoods;
            }
            else if (wishes.Count >= MaxWishes)
            {
                rsp.errorCode = ErrorID.Wish_MaxLimit;
            }
            else
            {
                TimeOrCountData row = goods.listTimerOrCountData[req.index - 1];
                rsp.item = new WishItem { wishId = m_NextWishId++, itemId = goods.ItemId, count = 1, duration = row.timeOrCount, needWishStar = row.wishStar, startTime = System.DateTimeOffset.UtcNow.ToUnixTimeSeconds() };
                wishes[rsp.item.wishId] = rsp.item;
            }
            session.Send(rsp);
        }
    }
}
