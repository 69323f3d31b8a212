using System;
using System.Collections.Generic;
using System.IO;
using Protocols;
using Protocols.Error;

namespace GameServer
{
    /// Activities: the list (ActivityStaticData/ActivityTemplate), each activity's targets from its config table,
    /// and each role's state (ActivityRoleData): target states, claims, exchanges and the red dots, computed from
    /// what the role has reached and the tables of Res/StaticData.
    public class ActivityModule
    {
        private const int SevenDayTarget = 1, TotalOnline = 4, TotalOnlineGift = 9, TotalRecharge = 5, TotalConsumption = 6, ItemExchange = 7, Compensate = 14, ShoppingStreet = 15, DayRecharge = 16, DiscountBuy = 18, DailyActivity = 19;
        private static readonly Dictionary<string, List<Dictionary<string, string>>> s_Tables = new Dictionary<string, List<Dictionary<string, string>>>();
        private static readonly Random s_Random = new Random();
        private readonly Server m_Server;

        public ActivityModule(Server server)
        {
            m_Server = server;
            server.Register<PlayerActivityGetListReq>(OnGetList);
            server.Register<PlayerActivityClaimRewardReq>(OnClaim);
            server.Register<PlayerActivityTotalOnlineOpenUIReq>((session, req) => SendState(session, TotalOnline));
            server.Register<PlayerGetActivityItemExchangeReq>((session, req) => session.Send(ExchangeState(session.Role)));
            server.Register<PlayerGetActivityDiscountBuyReq>((session, req) => session.Send(new PlayerGetActivityDiscountBuyRsp { discountBuyMap = Counts(session.Role, DiscountBuy) }));
            server.Register<PlayerActivityCompensateOpenUIReq>(OnCompensateOpenUI);
            server.Register<PlayerAttrLevelUpRewardReq>(OnLevelUpReward);
            server.Register<PlayerAttrLevelUpRewardCloseUIReq>((session, req) => { });
            server.Register<PlayerActivityCrazyInfoReq>(OnCrazyInfo);
            server.Register<PlayerActivityCrazyRewardReq>(OnCrazyReward);
            server.SessionClosed += OnSessionClosed;
            RoomModule.Of(server).StageEnded += OnStageEnded;
        }

        /// Each dance counts for the daily target of songs completed.
        private void OnStageEnded(RoomData room, List<RoomMember> dancers)
        {
            foreach (RoomMember dancer in dancers)
            {
                CountDaily(dancer.Session, EDailyActivityTarget.DA_CompleteSong);
            }
        }

        public static void CountDaily(ClientSession session, EDailyActivityTarget target)
        {
            Dictionary<int, int> times = ActivityRoleData.Of(session.Role).DailyTargetTimes;
            int done;
            times.TryGetValue((int)target, out done);
            times[(int)target] = done + 1;
            SendState(session, DailyActivity);
            SendAvailable(session);
        }

        public static List<Dictionary<string, string>> Table(string name)
        {
            lock (s_Tables)
            {
                List<Dictionary<string, string>> rows;
                if (!s_Tables.TryGetValue(name, out rows))
                {
                    rows = new List<Dictionary<string, string>>();
                    string path = Path.Combine(AppContext.BaseDirectory, "Res", "StaticData", name + ".tsv");
                    path = File.Exists(path) ? path : Path.Combine(AppContext.BaseDirectory, "ServerData", name + ".tsv");
                    string[] lines = File.Exists(path) ? File.ReadAllLines(path) : new string[0];
                    for (int i = 1; i < lines.Length; i++)
                    {
                        string[] header = lines[0].Split('\t'), cells = lines[i].Split('\t');
                        Dictionary<string, string> row = new Dictionary<string, string>();
                        for (int c = 0; c < header.Length && c < cells.Length; c++)
                        {
                            row[header[c]] = cells[c];
                        }
                        rows.Add(row);
                    }
                    s_Tables[name] = rows;
                }
                return rows;
            }
        }

        /// A table cell as a number: 0 when the column is missing or not a number.
        public static int Int(Dictionary<string, string> row, string column)
        {
            string value;
            int result;
            return row.TryGetValue(column, out value) && int.TryParse(value, out result) ? result : 0;
        }

        /// A config row as the game's config class (its fields are readonly, as the game's loader fills them).
        private static T Conf<T>(Dictionary<string, string> row) where T : new()
        {
            T conf = new T();
            foreach (System.Reflection.FieldInfo field in typeof(T).GetFields())
            {
                string value;
                if (row.TryGetValue(field.Name, out value))
                {
                    field.SetValue(conf, Convert.ChangeType(value, field.FieldType));
                }
            }
            return conf;
        }

        /// A reward list as the config tables write it: "id,count,duration|..." (the duration may be left out).
        public static List<ItemAddInfo> Items(string config)
        {
            List<ItemAddInfo> items = new List<ItemAddInfo>();
            foreach (string entry in config.Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] f = entry.Split(',');
                items.Add(new ItemAddInfo { itemId = int.Parse(f[0]), itemCount = int.Parse(f[1]), itemDuration = f.Length > 2 ? int.Parse(f[2]) : 0 });
            }
            return items;
        }

        public static Dictionary<string, string> Activity(int activityId)
        {
            return Table("ActivityStaticData").Find(r => Int(r, "ActivityId") == activityId);
        }

        public static bool IsOpen(int activityId)
        {
            Dictionary<string, string> activity = Activity(activityId);
            return activity != null && IsOpen(activity);
        }

        private static bool IsOpen(Dictionary<string, string> activity)
        {
            DateTime now = DateTime.Now;
            return now >= DateTime.Parse(activity["BeginTime"]) && now <= DateTime.Parse(activity["EndTime"]);
        }

        /// The targets of an activity in table order: the config row and the amount that reaches it.
        private static List<KeyValuePair<int, int>> Targets(int type, int activityId)
        {
            string column;
            string table = TableOf(type, out column);
            List<KeyValuePair<int, int>> targets = new List<KeyValuePair<int, int>>();
            if (table != null)
            {
                foreach (Dictionary<string, string> row in Table(table))
                {
                    if (Int(row, "ActivityId") == activityId || type == DailyActivity || type == TotalOnlineGift)
                    {
                        targets.Add(new KeyValuePair<int, int>(Int(row, "Id"), column == null ? 0 : Int(row, column)));
                    }
                }
            }
            return targets;
        }

        private static string TableOf(int type, out string column)
        {
            string table = null;
            column = null;
            switch (type)
            {
                case SevenDayTarget: table = "SevenDayTargetConf"; column = "#TargetNum"; break;
                case TotalOnline: table = "TotalOnlineConf"; column = "TotalOnlineTime"; break;
                case TotalOnlineGift: table = "TotalOnlineGiftConf"; column = "#OnlineSeconds"; break;
                case TotalRecharge: table = "TotalRechargeConf"; column = "TotalRecharge"; break;
                case TotalConsumption: table = "TotalConsumptionConf"; column = "TotalConsumption"; break;
                case DayRecharge: table = "DayRechargeConf"; column = "TotalRecharge"; break;
                case ItemExchange: table = "ItemExchangeStaticData"; column = "NeedActivityCurrency"; break;
                case DiscountBuy: table = "DiscountBuyStaticData"; column = "NeedActivityCurrency"; break;
                case Compensate: table = "CompensateConf"; break;
                case DailyActivity: table = "DailyActivityChestConf"; column = "activityPoints"; break;
                case ShoppingStreet: table = "ShoppingStreetConf"; column = "TotalShoppingTime"; break;
            }
            return table;
        }

        /// Pays a config row's rewards for the role's sex (items, or money by its resource type) into RoleData and tells the client.
        public static void PayRow(ClientSession session, Dictionary<string, string> row)
        {
            string sex = session.Role.Sex == ESex.Female ? "Female" : "Male";
            foreach (KeyValuePair<string, string> cell in row)
            {
                if (cell.Key == sex + "RewardItem" || cell.Key == sex + "Reward" || cell.Key == "RewardResource" || cell.Key == "ResourceReward" || cell.Key == "rewards")
                {
                    Pay(session, cell.Value);
                }
            }
        }

        public static void Pay(ClientSession session, string config)
        {
            RoleData role = session.Role;
            foreach (string entry in config.Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] f = entry.Split(',');
                int id = int.Parse(f[0]), count = int.Parse(f[1]);
                if (f.Length > 2 && !Enum.IsDefined(typeof(GameResourceTypes), (short)id))
                {
                    ItemModule.Give(session, id, count);
                }
                else if (id == (int)GameResourceTypes.RoleExp)
                {
                    LevelModule.AddExp(session, count);
                }
                else
                {
                    AddMoney(role, id, count);
                }
            }
            SendMoney(session);
        }

        private static void AddMoney(RoleData role, int type, long amount)
        {
            switch ((GameResourceTypes)type)
            {
                case GameResourceTypes.CurrencyG: role.CurrencyG += amount; break;
                case GameResourceTypes.CurrencyM: role.CurrencyM += amount; break;
                case GameResourceTypes.Coupon: role.Coupon += amount; break;
            }
        }

        public static void SendMoney(ClientSession session)
        {
            RoleData role = session.Role;
            ItemModule.SendAttrs(session, new Dictionary<string, object> { { "CurrencyG", role.CurrencyG }, { "CurrencyM", role.CurrencyM }, { "Coupon", role.Coupon }, { "Exp", role.Exp } });
        }

        /// Spends an amount of a currency (1 G, 2 M, 3 coupons topped up with M) or of an item; false when short.
        public static bool Spend(ClientSession session, int currency, int amount)
        {
            RoleData role = session.Role;
            if (currency > 3)
            {
                return ItemModule.Take(session, currency, amount);
            }
            long have = currency == 1 ? role.CurrencyG : currency == 2 ? role.CurrencyM : role.Coupon + role.CurrencyM;
            if (have < amount)
            {
                return false;
            }
            if (currency == 3)
            {
                long fromCoupon = Math.Min(role.Coupon, amount);
                role.Coupon -= fromCoupon;
                role.CurrencyM -= amount - fromCoupon;
            }
            else
            {
                AddMoney(role, currency, -amount);
            }
            SendMoney(session);
            if (currency != 1)
            {
                Consumed(session, amount);
            }
            return true;
        }

        /// M coins (or coupons) spent count for the total consumption.
        public static void Consumed(ClientSession session, long amount)
        {
            ActivityRoleData.Of(session.Role).TotalConsumption += (int)amount;
            RankModule.Add(RANK_TYPE.CONSUME, session.Role.RoleId, amount);
            SendState(session, TotalConsumption);
            SendAvailable(session);
        }

        private static ACTIVITY_TARGET_STATUS_TYPE Status(RoleData role, int type, int activityId, int index, KeyValuePair<int, int> target)
        {
            ActivityRoleData data = ActivityRoleData.Of(role);
            if (data.ClaimedOf(activityId).Contains(target.Key))
            {
                return ACTIVITY_TARGET_STATUS_TYPE.CLAIMED;
            }
            int reached;
            switch (type)
            {
                case SevenDayTarget:
                    if (index > (DateTime.Now.Date - role.CreateTime.Date).Days)
                    {
                        return ACTIVITY_TARGET_STATUS_TYPE.UNOPENED;
                    }
                    if (SevenDayReached(role, Table("SevenDayTargetConf").Find(r => Int(r, "Id") == target.Key)) >= target.Value)
                    {
                        data.Reached.Add(target.Key);
                    }
                    return data.Reached.Contains(target.Key) ? ACTIVITY_TARGET_STATUS_TYPE.COMPLETED : ACTIVITY_TARGET_STATUS_TYPE.NOTCOMPLETED;
                case Compensate: return ACTIVITY_TARGET_STATUS_TYPE.COMPLETED;
                case DailyActivity: reached = DailyPoints(data); break;
                case ShoppingStreet:
                    if (index > data.ClaimedOf(activityId).Count)
                    {
                        return ACTIVITY_TARGET_STATUS_TYPE.UNOPENED;
                    }
                    reached = data.TotalOnline() / 60;
                    break;
                case TotalOnline: reached = data.TotalOnline() / 60; break;
                case TotalOnlineGift:
                    reached = data.TotalOnline();
                    if (index > 0 && Targets(type, activityId)[index - 1].Value > reached)
                    {
                        return ACTIVITY_TARGET_STATUS_TYPE.UNOPENED;
                    }
                    break;
                case TotalRecharge: reached = data.TotalRecharge; break;
                case TotalConsumption: reached = data.TotalConsumption; break;
                case DayRecharge: reached = data.DayRecharge; break;
                default: return ACTIVITY_TARGET_STATUS_TYPE.NOTCOMPLETED;
            }
            return reached >= target.Value ? ACTIVITY_TARGET_STATUS_TYPE.COMPLETED : ACTIVITY_TARGET_STATUS_TYPE.NOTCOMPLETED;
        }

        /// What the role has reached of a seven-day target's kind (#TargetType, a SEVEN_DAY_TARGET_TYPE).
        private static int SevenDayReached(RoleData role, Dictionary<string, string> row)
        {
            ActivityRoleData data = ActivityRoleData.Of(role);
            switch ((SEVEN_DAY_TARGET_TYPE)Int(row, "#TargetType"))
            {
                case SEVEN_DAY_TARGET_TYPE.RoleLevel: return role.Level;
                case SEVEN_DAY_TARGET_TYPE.DanceGrade: return (int)data.BestGrade;
                case SEVEN_DAY_TARGET_TYPE.FriendsNum: return role.Friends.Count;
                case SEVEN_DAY_TARGET_TYPE.JoinDancegroup: return role.DanceGroupId != 0 ? 1 : 0;
                case SEVEN_DAY_TARGET_TYPE.Roulette: return data.RouletteDraws;
            }
            return 0;
        }

        /// Tells the role (if online) what its acts have moved: the seven-day targets, the red dots and the quests.
        public static void Progressed(ClientSession session)
        {
            if (session != null && session.Role != null)
            {
                SendState(session, SevenDayTarget);
                SendAvailable(session);
                QuestModule.Sync(session);
            }
        }

        private static List<ACTIVITY_TARGET_STATUS_TYPE> StatusList(RoleData role, int type)
        {
            List<ACTIVITY_TARGET_STATUS_TYPE> list = new List<ACTIVITY_TARGET_STATUS_TYPE>();
            int activityId = ActivityIdOf(type);
            List<KeyValuePair<int, int>> targets = Targets(type, activityId);
            for (int i = 0; i < targets.Count; i++)
            {
                list.Add(Status(role, type, activityId, i, targets[i]));
            }
            return list;
        }

        public static int ActivityIdOf(int type)
        {
            Dictionary<string, string> activity = Table("ActivityStaticData").Find(r => Int(r, "ActivityType") == type);
            return activity == null ? 0 : Int(activity, "ActivityId");
        }

        private void OnGetList(ClientSession session, PlayerActivityGetListReq req)
        {
            ActivityRoleData data = ActivityRoleData.Of(session.Role);
            if (data.OnlineSince == default(DateTime))
            {
                data.OnlineSince = DateTime.Now;
            }
            PlayerActivityListStateNtf ntf = new PlayerActivityListStateNtf();
            foreach (Dictionary<string, string> activity in Table("ActivityStaticData"))
            {
                Dictionary<string, string> template = Table("ActivityTemplate").Find(r => Int(r, "Id") == Int(activity, "ActivityType"));
                ntf.activityList.Add(new PlayerActivityStatus
                {
                    activityId = Int(activity, "ActivityId"),
                    activityStatus = IsOpen(activity) ? ACTIVITY_STATUS_TYPE.OPENING : DateTime.Now < DateTime.Parse(activity["BeginTime"]) ? ACTIVITY_STATUS_TYPE.UNOPENED : ACTIVITY_STATUS_TYPE.CLOSED,
                    isActivityCenter = template != null && Int(template, "IsActivityCenter") != 0,
                    BigIcon = activity["#BigIcon"],
                });
            }
            session.Send(ntf);
            foreach (int type in new[] { SevenDayTarget, TotalOnline, TotalRecharge, TotalConsumption, DayRecharge, DailyActivity, ShoppingStreet, TotalOnlineGift })
            {
                SendState(session, type);
            }
            StarDanceModule.SendState(session);
            SendFirstCharge(session);
            SendAvailable(session);
            SendLevelUpRewardLevel(session);
        }

        private void SendLevelUpRewardLevel(ClientSession session)
        {
            PlayerAttrClientNtf attrs = new PlayerAttrClientNtf();
            attrs.AttrsDict["LevelUpRewardLevel"] = ActivityRoleData.Of(session.Role).LevelUpRewardLevel;
            session.Send(attrs);
        }

        /// The level-up award: the lowest level of the table above the last one awarded, up to the role's level.
        private void OnLevelUpReward(ClientSession session, PlayerAttrLevelUpRewardReq req)
        {
            ActivityRoleData data = ActivityRoleData.Of(session.Role);
            int level = 0;
            foreach (Dictionary<string, string> row in Table("LevelUpRewardConf"))
            {
                int l = Int(row, "Level");
                if (l > data.LevelUpRewardLevel && l <= session.Role.Level && (level == 0 || l < level))
                {
                    level = l;
                }
            }
            if (level != 0)
            {
                data.LevelUpRewardLevel = level;
                PayRow(session, Table("LevelUpRewardConf").Find(r => Int(r, "Level") == level));
                SendLevelUpRewardLevel(session);
            }
            session.Send(new PlayerAttrLevelUpRewardRsp { errCode = level != 0 ? ErrorID.Success : ErrorID.FailedToClaimLevelUpReward });
        }

        /// The first charge offer stays open while the role has never paid (the billing stand-in answers unpaid).
        private void SendFirstCharge(ClientSession session)
        {
            Dictionary<string, string> row = Table("FirstChargeRewardConf").Find(r => Activity(Int(r, "ActivityId")) != null);
            if (row != null)
            {
                Dictionary<string, string> activity = Activity(Int(row, "ActivityId"));
                session.Send(new PlayerActivityFirstChargeStateNtf
                {
                    canFirstCharge = ActivityRoleData.Of(session.Role).TotalRecharge == 0,
                    reward = new StaticData.FirstChargeRewardConf { ActivityId = Int(row, "ActivityId"), BeginTime = DateTime.Parse(activity["BeginTime"]), EndTime = DateTime.Parse(activity["EndTime"]), Icon = row["Icon"], slogan = row["slogan"], RewardResource = row["RewardResource"], MaleRewardItem = row["MaleRewardItem"], FemaleRewardItem = row["FemaleRewardItem"] },
                });
            }
        }

        /// The seven-day carnival: the days since the role was created (up to 7) and the goods bought.
        private void OnCrazyInfo(ClientSession session, PlayerActivityCrazyInfoReq req)
        {
            PlayerActivityCrazyInfoRsp rsp = new PlayerActivityCrazyInfoRsp { days = Math.Min(7, (DateTime.Now.Date - session.Role.CreateTime.Date).Days + 1) };
            rsp.records.AddRange(ActivityRoleData.Of(session.Role).ClaimedOf(req.activityId));
            session.Send(rsp);
        }

        /// A carnival purchase: goods of an opened day, once, at the goods' (discount) price in its pay type (1 coupons then M, 2 M, 3 G).
        private void OnCrazyReward(ClientSession session, PlayerActivityCrazyRewardReq req)
        {
            HashSet<int> bought = ActivityRoleData.Of(session.Role).ClaimedOf(req.activityId);
            Dictionary<string, string> conf = Table("SevenDayCrazyConf").Find(r => Int(r, "Day") == req.id && Int(r, "GoodsId") == req.goodsId);
            Dictionary<string, string> goods = Table("SevenDayCrazyGoods").Find(r => Int(r, "Id") == req.goodsId);
            int days = Math.Min(7, (DateTime.Now.Date - session.Role.CreateTime.Date).Days + 1), payType = goods == null ? 0 : Int(goods, "PayType");
            ErrorID error = ErrorID.Success;
            if (conf == null || goods == null || req.id > days)
            {
                error = ErrorID.Activity_TargetNotFound;
            }
            else if (bought.Contains(req.goodsId))
            {
                error = ErrorID.Activity_TargetAlreadyClaimed;
            }
            else if (!Spend(session, 4 - payType, Int(goods, Int(goods, "PriceDiscount") != -1 ? "PriceDiscount" : "Price")))
            {
                error = payType == (int)EPayType.CurrencyG ? ErrorID.NotEnoughCurrencyG : ErrorID.NotEnoughCurrencyM;
            }
            else
            {
                bought.Add(req.goodsId);
                StaticData.ItemStaticData item = StaticData.StaticDataVisitor.Instance.GetDataById<StaticData.ItemStaticData>(Int(goods, "ItemId"));
                ItemModule.Give(session, Int(goods, "ItemId"), item != null && item.BagMaxStackCount > 1 ? Int(goods, "TimeOrCount") : 1);
            }
            session.Send(new PlayerActivityCrazyRewardRsp { errorCode = error });
            OnCrazyInfo(session, new PlayerActivityCrazyInfoReq { activityId = req.activityId });
        }

        private void OnCompensateOpenUI(ClientSession session, PlayerActivityCompensateOpenUIReq req)
        {
            PlayerActivityCompensateOpenUIRsp rsp = new PlayerActivityCompensateOpenUIRsp { activityId = req.activityId };
            Dictionary<string, string> row = Table("CompensateConf").Find(r => Int(r, "ActivityId") == req.activityId);
            if (row == null || ActivityRoleData.Of(session.Role).ClaimedOf(req.activityId).Contains(Int(row, "Id")))
            {
                rsp.errCode = row == null ? ErrorID.Activity_TargetNotFound : ErrorID.Activity_TargetAlreadyClaimed;
            }
            else
            {
                rsp.Description = row["Description"];
                rsp.conf = new StaticData.CompensateConf { Id = Int(row, "Id"), MaleRewardItem = row["MaleRewardItem"], FemaleRewardItem = row["FemaleRewardItem"], RewardResource = row["RewardResource"] };
            }
            session.Send(rsp);
        }

        private static void SendState(ClientSession session, int type)
        {
            RoleData role = session.Role;
            ActivityRoleData data = ActivityRoleData.Of(role);
            switch (type)
            {
                case SevenDayTarget:
                    session.Send(new PlayerActivitySevenDayTargetStateNtf { beginTime = role.CreateTime.Date, endTime = role.CreateTime.Date.AddDays(7), rewardEndTime = role.CreateTime.Date.AddDays(14), targetStatus = StatusList(role, type) });
                    break;
                case TotalOnline:
                    session.Send(new PlayerActivityTotalOnlineStateNtf { isOpening = true, totalOnlineSeconds = data.TotalOnline(), targetStatus = StatusList(role, type) });
                    break;
                case TotalRecharge:
                    session.Send(new PlayerActivityTotalRechargeStateNtf { totalRecharge = data.TotalRecharge, targetStatus = StatusList(role, type) });
                    break;
                case TotalConsumption:
                    session.Send(new PlayerActivityTotalConsumptionStateNtf { totalConsumption = data.TotalConsumption, targetStatus = StatusList(role, type) });
                    break;
                case DailyActivity:
                    PlayerActivityDailyActivityStateNtf daily = new PlayerActivityDailyActivityStateNtf { activityId = ActivityIdOf(type), beginTime = DateTime.Today, curActivityPoints = DailyPoints(data) };
                    foreach (Dictionary<string, string> row in Table("DailyActivityConf"))
                    {
                        int times;
                        data.DailyTargetTimes.TryGetValue(Int(row, "TargetId"), out times);
                        daily.targetConfs.Add(Conf<StaticData.DailyActivityConf>(row));
                        daily.completedTargetTimes.Add(Math.Min(times, Int(row, "TargetMaxCompletedTimes")));
                        daily.completedTargetMaxTimes.Add(Int(row, "TargetMaxCompletedTimes"));
                    }
                    List<ACTIVITY_TARGET_STATUS_TYPE> chests = StatusList(role, type);
                    List<Dictionary<string, string>> chestRows = Table("DailyActivityChestConf");
                    for (int i = 0; i < chestRows.Count; i++)
                    {
                        int status = chests[i] == ACTIVITY_TARGET_STATUS_TYPE.CLAIMED ? 2 : chests[i] == ACTIVITY_TARGET_STATUS_TYPE.COMPLETED ? 1 : 0;
                        daily.chests.Add(new DailyActivityChest { activityPoints = Int(chestRows[i], "activityPoints"), status = status, rewards = Items(chestRows[i]["rewards"]), vipRewards = Items(chestRows[i]["vipRewards"]) });
                    }
                    session.Send(daily);
                    break;
                case ShoppingStreet:
                    List<ACTIVITY_TARGET_STATUS_TYPE> stages = StatusList(role, type);
                    int claimed = data.ClaimedOf(ActivityIdOf(type)).Count;
                    ShoppingStreetStatus street = claimed >= stages.Count ? ShoppingStreetStatus.Claimed : stages[claimed] == ACTIVITY_TARGET_STATUS_TYPE.COMPLETED ? ShoppingStreetStatus.Avaliable : ShoppingStreetStatus.UnAvaliable;
                    session.Send(new PlayerActivityShoppingStreetStateNtf { activityId = ActivityIdOf(type), targetId = claimed, claimStatus = street, totalShoppingTimeMs = data.TotalOnline() * 1000d });
                    break;
                case TotalOnlineGift:
                    List<ACTIVITY_TARGET_STATUS_TYPE> gifts = StatusList(role, type);
                    List<KeyValuePair<int, int>> giftTargets = Targets(type, ActivityIdOf(type));
                    int next = gifts.IndexOf(ACTIVITY_TARGET_STATUS_TYPE.NOTCOMPLETED);
                    PlayerActivityTotalOnlineGiftStateNtf gift = new PlayerActivityTotalOnlineGiftStateNtf { activityId = ActivityIdOf(type), targetStatus = gifts, claimedItems = new ActivityClaimedItems() };
                    gift.countdownTargetId = next < 0 ? 0 : giftTargets[next].Key;
                    gift.countdownSeconds = next < 0 ? 0 : giftTargets[next].Value - data.TotalOnline();
                    session.Send(gift);
                    break;
                case DayRecharge:
                    PlayerActivityDayRechargeStateNtf ntf = new PlayerActivityDayRechargeStateNtf { totalRecharge = data.DayRecharge };
                    List<KeyValuePair<int, int>> targets = Targets(type, ActivityIdOf(type));
                    List<ACTIVITY_TARGET_STATUS_TYPE> states = StatusList(role, type);
                    for (int i = 0; i < targets.Count; i++)
                    {
                        ntf.targetStatus[targets[i].Key] = states[i];
                    }
                    session.Send(ntf);
                    break;
            }
        }

        /// The red dots: each activity of the list with a target reached and not yet claimed.
        private static void SendAvailable(ClientSession session)
        {
            PlayerActivityAvailableRewardsNtf ntf = new PlayerActivityAvailableRewardsNtf();
            foreach (int type in new[] { SevenDayTarget, TotalOnline, TotalRecharge, TotalConsumption, DayRecharge, Compensate, DailyActivity })
            {
                if (StatusList(session.Role, type).Contains(ACTIVITY_TARGET_STATUS_TYPE.COMPLETED))
                {
                    ntf.AvailableRewardsActivityIds.Add(ActivityIdOf(type));
                }
            }
            session.Send(ntf);
        }

        private static Dictionary<int, int> Counts(RoleData role, int type)
        {
            Dictionary<int, int> counts = new Dictionary<int, int>();
            ActivityRoleData data = ActivityRoleData.Of(role);
            foreach (KeyValuePair<int, int> target in Targets(type, ActivityIdOf(type)))
            {
                int count;
                if (data.Exchanges.TryGetValue(type * 100000 + target.Key, out count))
                {
                    counts[target.Key] = count;
                }
            }
            return counts;
        }

        private static PlayerGetActivityItemExchangeRsp ExchangeState(RoleData role)
        {
            Dictionary<string, string> row = Table("ItemExchangeStaticData").Find(r => true);
            GridItem currency = row == null ? null : ItemModule.Find(role, Int(row, "ActivityCurrencyID"));
            return new PlayerGetActivityItemExchangeRsp { currencyExchangeCount = currency == null ? 0 : currency.Count, goodsExchangeMap = Counts(role, ItemExchange) };
        }

        private void OnClaim(ClientSession session, PlayerActivityClaimRewardReq req)
        {
            Dictionary<string, string> activity = Activity(req.activityId);
            int type = activity == null ? 0 : Int(activity, "ActivityType");
            List<KeyValuePair<int, int>> targets = Targets(type, req.activityId);
            int index = type == ShoppingStreet ? req.targetId : targets.FindIndex(t => t.Key == req.targetId);
            index = index < targets.Count ? index : -1;
            ErrorID error = ErrorID.Success;
            if (index < 0 || !IsOpen(activity))
            {
                error = ErrorID.Activity_TargetNotFound;
            }
            else if (type == ItemExchange || type == DiscountBuy)
            {
                error = Exchange(session, type, targets[index]);
            }
            else
            {
                ACTIVITY_TARGET_STATUS_TYPE status = Status(session.Role, type, req.activityId, index, targets[index]);
                error = status == ACTIVITY_TARGET_STATUS_TYPE.CLAIMED ? ErrorID.Activity_TargetAlreadyClaimed
                    : status != ACTIVITY_TARGET_STATUS_TYPE.COMPLETED ? ErrorID.Activity_TargetNotCompleted : ErrorID.Success;
                if (error == ErrorID.Success)
                {
                    ActivityRoleData.Of(session.Role).ClaimedOf(req.activityId).Add(targets[index].Key);
                }
            }
            if (error == ErrorID.Success)
            {
                string column;
                Dictionary<string, string> row = Table(TableOf(type, out column)).Find(r => Int(r, "Id") == targets[index].Key);
                if (type == TotalOnlineGift)
                {
                    string[] library = row["DemonstrateLibrary" + session.Role.Sex + Int(row, "RewardQuality")].Split('|');
                    Pay(session, library[s_Random.Next(library.Length)]);
                }
                else
                {
                    PayRow(session, row);
                }
            }
            session.Send(new PlayerActivityClaimRewardRsp { errorId = error, targetId = req.targetId });
            if (type == 0)
            {
                return;
            }
            if (type == ItemExchange)
            {
                session.Send(new PlayerActivityItemExchangeRsp { errorCode = error, rsp = ExchangeState(session.Role) });
            }
            else if (type == DiscountBuy)
            {
                session.Send(new PlayerGetActivityDiscountBuyRsp { discountBuyMap = Counts(session.Role, DiscountBuy) });
            }
            else
            {
                SendState(session, type);
                SendAvailable(session);
            }
        }

        /// An exchange (or discount buy) of one row: within the row's count, paid with the row's currency or item.
        private static ErrorID Exchange(ClientSession session, int type, KeyValuePair<int, int> target)
        {
            ActivityRoleData data = ActivityRoleData.Of(session.Role);
            Dictionary<string, string> row = Table(type == ItemExchange ? "ItemExchangeStaticData" : "DiscountBuyStaticData").Find(r => Int(r, "Id") == target.Key);
            int key = type * 100000 + target.Key, count;
            data.Exchanges.TryGetValue(key, out count);
            if (count >= Int(row, "ExchangeCount"))
            {
                return ErrorID.Exchange_CountIsEnough;
            }
            int currency = Int(row, "ActivityCurrencyID");
            if (!Spend(session, currency, target.Value))
            {
                return currency == 1 ? ErrorID.NotEnoughCurrencyG : currency <= 3 ? ErrorID.NotEnoughCurrencyM : ErrorID.ItemNotEnough;
            }
            data.Exchanges[key] = count + 1;
            return ErrorID.Success;
        }

        /// Today's points: each daily target's points for each time it was done, up to its most times.
        private static int DailyPoints(ActivityRoleData data)
        {
            int points = 0;
            foreach (Dictionary<string, string> row in Table("DailyActivityConf"))
            {
                int times;
                data.DailyTargetTimes.TryGetValue(Int(row, "TargetId"), out times);
                points += Math.Min(times, Int(row, "TargetMaxCompletedTimes")) * Int(row, "ActivityPoints");
            }
            return points;
        }

        private void OnSessionClosed(ClientSession session)
        {
            if (session.Role != null)
            {
                ActivityRoleData data = ActivityRoleData.Of(session.Role);
                data.OnlineSeconds = data.TotalOnline();
                data.OnlineSince = default(DateTime);
            }
        }
    }
}
