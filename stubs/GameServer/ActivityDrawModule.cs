using System;
using System.Collections.Generic;
using Protocols;
using Protocols.Error;

namespace GameServer
{
    /// The draw activities: the puzzle (scratch card pages paid with cards, a page's reward once all is scraped), the secret
    /// zone (cards dealt from its pool, opened with keys, reset for M coins while some are closed) and the roulette (draws
    /// paid with coins that add points, points exchanged for goods); each from its table and the role's state.
    public class ActivityDrawModule
    {
        private const int SecretZoneItemId = 30003, SecretZoneCards = 4, ResetMoneyType = 2, ResetMoneyCount = 20;
        private const int RouletteItemId = 30004, RouletteVersion = 1, PointsPerDraw = 10;
        private readonly Random m_Random = new Random();
        private readonly List<RouletteDrawRecord> m_SecretZoneRecords = new List<RouletteDrawRecord>();
        private readonly List<RouletteDrawRecord> m_RouletteRecords = new List<RouletteDrawRecord>();

        public ActivityDrawModule(Server server)
        {
            server.Register<PlayerActivityScrapeOpenUIReq>((session, req) => SendScrape(session, req.activityId));
            server.Register<PlayerActivityScrapeActionReq>(OnScrape);
            server.Register<PlayerActivitySecretZoneOpenUIReq>((session, req) => SendSecretZone(session));
            server.Register<PlayerActivitySecretZoneDrawReq>(OnSecretZoneDraw);
            server.Register<PlayerActivitySecretZoneResetReq>(OnSecretZoneReset);
            server.Register<PlayerActivityRouletteOpenUIReq>((session, req) => SendRoulette(session));
            server.Register<PlayerActivityRouletteDrawReq>(OnRouletteDraw);
            server.Register<PlayerActivityRouletteOpenExchangeUIReq>((session, req) => session.Send(RouletteGoods(session.Role)));
            server.Register<PlayerActivityRouletteExchangeReq>(OnRouletteExchange);
        }

        private static int Count(RoleData role, int itemId)
        {
            GridItem item = ItemModule.Find(role, itemId);
            return item == null ? 0 : item.Count;
        }

        private static void Give(ClientSession session, int itemId, int count)
        {
            ActivityModule.Pay(session, itemId + "," + count + ",0");
        }

        private static ScrapePageData Page(RoleData role, Dictionary<string, string> row)
        {
            ScrapePageData page = new ScrapePageData { BigIconName = row["BigIconName"], CostItemId = ActivityModule.Int(row, "CostItemId"), CostItemNum = ActivityModule.Int(row, "CostItemNum"), RankNum = ActivityModule.Int(row, "RankNum") };
            HashSet<int> scraped;
            if (ActivityRoleData.Of(role).Scraped.TryGetValue(ActivityModule.Int(row, "Page"), out scraped))
            {
                page.alreadyScrapeRankeIndex.UnionWith(scraped);
            }
            string[] f = row["reward"].Split(',');
            page.reward.Add(new ItemAddInfo { itemId = int.Parse(f[0]), itemCount = int.Parse(f[1]), itemDuration = int.Parse(f[2]) });
            page.complate = page.alreadyScrapeRankeIndex.Count >= page.RankNum;
            return page;
        }

        private void SendScrape(ClientSession session, int activityId)
        {
            PlayerActivityScrapeOpenUIRsp rsp = new PlayerActivityScrapeOpenUIRsp { activityId = activityId };
            foreach (Dictionary<string, string> row in ActivityModule.Table("ScrapePageConf"))
            {
                rsp.scrapeData[ActivityModule.Int(row, "Page")] = Page(session.Role, row);
            }
            session.Send(rsp);
        }

        /// Scrapes one piece (or all that the cards pay for); each piece costs the page's cards; the last piece pays its reward.
        private void OnScrape(ClientSession session, PlayerActivityScrapeActionReq req)
        {
            Dictionary<string, string> row = ActivityModule.Table("ScrapePageConf").Find(r => ActivityModule.Int(r, "Page") == req.pageIndex);
            PlayerActivityScrapeActionRsp rsp = new PlayerActivityScrapeActionRsp { pageIndex = req.pageIndex };
            ScrapePageData page = row == null ? null : Page(session.Role, row);
            List<int> pieces = new List<int>();
            for (int i = 0; page != null && i < page.RankNum; i++)
            {
                if (!page.alreadyScrapeRankeIndex.Contains(i) && (req.opKind == EScrapeOp.SCRAPE_OP_ALL || i == req.opPos))
                {
                    pieces.Add(i);
                }
            }
            if (req.opKind == EScrapeOp.SCRAPE_OP_ALL && page != null)
            {
                pieces = pieces.GetRange(0, Math.Min(pieces.Count, Count(session.Role, page.CostItemId) / page.CostItemNum));
            }
            if (page == null || !ActivityModule.IsOpen(req.activityId))
            {
                rsp.opCodeRsp = ErrorID.ActiveScrapeLotteryRespCodeWrongParamter;
            }
            else if (page.complate)
            {
                rsp.opCodeRsp = ErrorID.ActiveScrapeLotteryRespCodeAlreadyComplete;
            }
            else if (pieces.Count == 0 || !ActivityModule.Spend(session, page.CostItemId, pieces.Count * page.CostItemNum))
            {
                rsp.opCodeRsp = pieces.Count == 0 && req.opKind == EScrapeOp.SCRAPE_OP_ONE ? ErrorID.ActiveScrapeLotteryRespCodeWrongParamter : ErrorID.ActiveScrapeLotteryRespCodeLessItem;
            }
            else
            {
                HashSet<int> scraped;
                if (!ActivityRoleData.Of(session.Role).Scraped.TryGetValue(req.pageIndex, out scraped))
                {
                    scraped = ActivityRoleData.Of(session.Role).Scraped[req.pageIndex] = new HashSet<int>();
                }
                scraped.UnionWith(pieces);
                page = Page(session.Role, row);
                if (page.complate)
                {
                    ActivityModule.Pay(session, row["reward"]);
                }
                rsp.opCodeRsp = ErrorID.ActiveScrapeLotteryRespCodeSeccussed;
            }
            rsp.pageData = page;
            session.Send(rsp);
        }

        private static SecretZoneReward Reward(Dictionary<string, string> row)
        {
            return new SecretZoneReward { ItemId = ActivityModule.Int(row, "ItemId"), ItemCount = ActivityModule.Int(row, "ItemCount"), ItemDuration = ActivityModule.Int(row, "ItemDuration"), quality = ActivityModule.Int(row, "Quality") };
        }

        /// Deals the cards: distinct rows of the pool, each row drawn by its weight.
        private void Deal(RoleData role)
        {
            List<Dictionary<string, string>> pool = new List<Dictionary<string, string>>(ActivityModule.Table("SecretZoneConf"));
            List<SecretZoneCard> cards = ActivityRoleData.Of(role).SecretCards;
            cards.Clear();
            while (cards.Count < SecretZoneCards && pool.Count > 0)
            {
                int total = 0, pick = 0;
                pool.ForEach(r => total += ActivityModule.Int(r, "Weight"));
                for (int roll = m_Random.Next(total); roll >= ActivityModule.Int(pool[pick], "Weight"); pick++)
                {
                    roll -= ActivityModule.Int(pool[pick], "Weight");
                }
                SecretZoneReward reward = Reward(pool[pick]);
                cards.Add(new SecretZoneCard { cardItem = reward, quality = reward.quality });
                pool.RemoveAt(pick);
            }
        }

        private void SendSecretZone(ClientSession session)
        {
            ActivityRoleData data = ActivityRoleData.Of(session.Role);
            if (data.SecretCards.Count == 0)
            {
                Deal(session.Role);
            }
            PlayerActivitySecretZoneStateNtf ntf = new PlayerActivitySecretZoneStateNtf { SecretZoneItemId = SecretZoneItemId, ResetMoneyType = ResetMoneyType, ResetMoneyCount = ResetMoneyCount };
            ntf.cards.AddRange(data.SecretCards);
            session.Send(ntf);
            PlayerActivitySecretZoneState1Ntf state = new PlayerActivitySecretZoneState1Ntf { resetTime = DateTime.Today.AddDays(1) };
            state.drawRecords.AddRange(m_SecretZoneRecords);
            foreach (Dictionary<string, string> row in ActivityModule.Table("SecretZoneConf"))
            {
                if (ActivityModule.Int(row, "Quality") == 2)
                {
                    state.rewardsPreview.Add(Reward(row));
                }
            }
            session.Send(state);
        }

        /// Opens one card (drawType 1) or all the closed ones (9), a key a card; each opened card pays its reward.
        private void OnSecretZoneDraw(ClientSession session, PlayerActivitySecretZoneDrawReq req)
        {
            List<SecretZoneCard> cards = ActivityRoleData.Of(session.Role).SecretCards;
            PlayerActivitySecretZoneDrawRsp rsp = new PlayerActivitySecretZoneDrawRsp { drawType = req.drawType };
            for (int i = 0; i < cards.Count; i++)
            {
                if (cards[i].opened == 0 && (req.drawType == 9 || (req.drawType == 1 && i == req.cardIndex)))
                {
                    rsp.cardIndexList.Add(i);
                }
            }
            if (rsp.cardIndexList.Count == 0 || !ActivityModule.IsOpen(req.activityId))
            {
                rsp.errCode = ErrorID.Activity_SecretZoneDrawTimesExceed;
                rsp.cardIndexList.Clear();
            }
            else if (!ActivityModule.Spend(session, SecretZoneItemId, rsp.cardIndexList.Count))
            {
                rsp.errCode = ErrorID.ItemNotEnough;
                rsp.cardIndexList.Clear();
            }
            foreach (int i in rsp.cardIndexList)
            {
                cards[i].opened = 1;
                rsp.cards.Add(cards[i]);
                Give(session, cards[i].cardItem.ItemId, cards[i].cardItem.ItemCount);
                m_SecretZoneRecords.Add(new RouletteDrawRecord { roleName = session.Role.Name, itemId = cards[i].cardItem.ItemId, itemCount = cards[i].cardItem.ItemCount, itemDuration = cards[i].cardItem.ItemDuration, createTime = DateTime.Now });
            }
            session.Send(rsp);
            SendSecretZone(session);
        }

        /// Deals new cards: free once all are open, else for the reset price.
        private void OnSecretZoneReset(ClientSession session, PlayerActivitySecretZoneResetReq req)
        {
            bool closed = ActivityRoleData.Of(session.Role).SecretCards.Exists(c => c.opened == 0);
            PlayerActivitySecretZoneResetRsp rsp = new PlayerActivitySecretZoneResetRsp();
            if (!ActivityModule.IsOpen(req.activityId))
            {
                rsp.errCode = ErrorID.Activity_TargetNotFound;
            }
            else if (closed && !ActivityModule.Spend(session, ResetMoneyType, ResetMoneyCount))
            {
                rsp.errCode = ErrorID.NotEnoughCurrencyM;
            }
            else
            {
                Deal(session.Role);
            }
            session.Send(rsp);
            SendSecretZone(session);
        }

        private void SendRoulette(ClientSession session)
        {
            ActivityRoleData data = ActivityRoleData.Of(session.Role);
            PlayerActivityRouletteStateNtf ntf = new PlayerActivityRouletteStateNtf { version = RouletteVersion, serverTime = DateTime.Now, resetTime = DateTime.Today.AddDays(1), luckyPoints = data.LuckyPoints, rouletteCoinNumber = Count(session.Role, RouletteItemId), rouletteItemId = RouletteItemId, roulettePoints = data.RoulettePoints };
            foreach (Dictionary<string, string> row in ActivityModule.Table("RouletteSlotConf"))
            {
                ntf.lootSlots.Add(new ItemAddInfo { itemId = ActivityModule.Int(row, "ItemId"), itemCount = ActivityModule.Int(row, "ItemCount"), itemDuration = ActivityModule.Int(row, "ItemDuration") });
            }
            ntf.drawRecords.AddRange(m_RouletteRecords);
            session.Send(ntf);
        }

        /// Draws: a coin a draw, each a slot by its weight; each draw adds points and a lucky point.
        private void OnRouletteDraw(ClientSession session, PlayerActivityRouletteDrawReq req)
        {
            ActivityRoleData data = ActivityRoleData.Of(session.Role);
            PlayerActivityRouletteDrawRsp rsp = new PlayerActivityRouletteDrawRsp();
            List<Dictionary<string, string>> slots = ActivityModule.Table("RouletteSlotConf");
            if (req.version != RouletteVersion)
            {
                rsp.errorCode = ErrorID.Activity_RouletteVersioneError;
            }
            else if ((req.drawCount != 1 && req.drawCount != 10) || !ActivityModule.IsOpen(req.activityId))
            {
                rsp.errorCode = ErrorID.Activity_RouletteTypeError;
            }
            else if (!ActivityModule.Spend(session, RouletteItemId, req.drawCount))
            {
                rsp.errorCode = ErrorID.ItemNotEnough;
            }
            for (int n = 0; rsp.errorCode == ErrorID.Success && n < req.drawCount; n++)
            {
                int total = 0, pick = 0;
                slots.ForEach(r => total += ActivityModule.Int(r, "Weight"));
                for (int roll = m_Random.Next(total); roll >= ActivityModule.Int(slots[pick], "Weight"); pick++)
                {
                    roll -= ActivityModule.Int(slots[pick], "Weight");
                }
                Dictionary<string, string> slot = slots[pick];
                rsp.rewardTypeList.Add(ActivityModule.Int(slot, "Special") != 0 ? ERltRewardType.Special : ERltRewardType.Normal);
                rsp.rewardList.Add(new ItemAddInfo { itemId = ActivityModule.Int(slot, "ItemId"), itemCount = ActivityModule.Int(slot, "ItemCount"), itemDuration = ActivityModule.Int(slot, "ItemDuration") });
                Give(session, ActivityModule.Int(slot, "ItemId"), ActivityModule.Int(slot, "ItemCount"));
                m_RouletteRecords.Add(new RouletteDrawRecord { roleName = session.Role.Name, itemId = ActivityModule.Int(slot, "ItemId"), itemCount = ActivityModule.Int(slot, "ItemCount"), itemDuration = ActivityModule.Int(slot, "ItemDuration"), createTime = DateTime.Now });
                data.RoulettePoints += PointsPerDraw;
                data.LuckyPoints++;
                data.RouletteDraws++;
            }
            SendRoulette(session);
            session.Send(rsp);
            ActivityModule.Progressed(session);
        }

        private static List<Dictionary<string, string>> RouletteExchange(RoleData role)
        {
            return ActivityModule.Table("RouletteExchangeConf").FindAll(r => ActivityModule.Int(r, "Sex") == 0 || ActivityModule.Int(r, "Sex") == (int)role.Sex);
        }

        private static PlayerActivityRouletteOpenExchangeUIRsp RouletteGoods(RoleData role)
        {
            PlayerActivityRouletteOpenExchangeUIRsp rsp = new PlayerActivityRouletteOpenExchangeUIRsp { roulettePoints = ActivityRoleData.Of(role).RoulettePoints };
            foreach (Dictionary<string, string> row in RouletteExchange(role))
            {
                rsp.itemList.Add(new ItemAddInfo { itemId = ActivityModule.Int(row, "ItemId"), itemCount = ActivityModule.Int(row, "Count"), itemDuration = ActivityModule.Int(row, "Duration") });
                rsp.roulettePointList.Add(ActivityModule.Int(row, "RoulettePoints"));
            }
            return rsp;
        }

        /// Exchanges the points for the goods at an index of the list the role was shown.
        private void OnRouletteExchange(ClientSession session, PlayerActivityRouletteExchangeReq req)
        {
            ActivityRoleData data = ActivityRoleData.Of(session.Role);
            List<Dictionary<string, string>> goods = RouletteExchange(session.Role);
            if (req.index >= 0 && req.index < goods.Count && data.RoulettePoints >= ActivityModule.Int(goods[req.index], "RoulettePoints"))
            {
                data.RoulettePoints -= ActivityModule.Int(goods[req.index], "RoulettePoints");
                Give(session, ActivityModule.Int(goods[req.index], "ItemId"), ActivityModule.Int(goods[req.index], "Count"));
            }
            session.Send(new PlayerActivityRouletteExchangeRsp());
            SendRoulette(session);
            session.Send(RouletteGoods(session.Role));
        }
    }
}
