using System;
using System.Collections.Generic;
using Protocols;
using Protocols.Error;

namespace GameServer
{
    /// The star dance: the role's star light, drawn by each dance and held up to the capacity of the bottles it bought (each
    /// bottle a price and a most count), exchanged for goods; dance groups ranked by their members' star light, the rank's reward claimed once
    /// the activity has ended.
    public class StarDanceModule
    {
        private const int StarDance = 17;
        private readonly Server m_Server;

        public StarDanceModule(Server server)
        {
            m_Server = server;
            server.Register<PlayerActivityStarDanceBuyBottleReq>(OnBuyBottle);
            server.Register<PlayerActivityStarDanceOpenExchangeUIReq>((session, req) => session.Send(Goods()));
            server.Register<PlayerActivityStarDanceExchangeReq>(OnExchange);
            server.Register<PlayerActivityStarDanceListReq>(OnList);
            server.Register<PlayerActivityStarDanceListClaimRewardReq>(OnClaim);
            RoomModule.Of(server).StageEnded += OnStageEnded;
        }

        /// Each dance while the activity is open draws star light by the dancer's gravitation, up to its bottles' capacity.
        private void OnStageEnded(RoomData room, List<RoomMember> dancers)
        {
            if (!ActivityModule.IsOpen(ActivityModule.ActivityIdOf(StarDance)))
            {
                return;
            }
            foreach (RoomMember dancer in dancers)
            {
                ActivityRoleData data = ActivityRoleData.Of(dancer.Session.Role);
                data.StarLight = Math.Min(Math.Min(data.StarLight, Sum(data, "capacity")) + Sum(data, "gravitation"), Sum(data, "capacity"));
                SendState(dancer.Session);
            }
        }

        private static int Bottles(ActivityRoleData data, Dictionary<string, string> row)
        {
            int count;
            data.Bottles.TryGetValue(ActivityModule.Int(row, "Id"), out count);
            return count;
        }

        private static int Sum(ActivityRoleData data, string column)
        {
            int sum = 0;
            ActivityModule.Table("StarDanceBottleConf").ForEach(r => sum += ActivityModule.Int(r, column) * Bottles(data, r));
            return sum;
        }

        private static DateTime EndTime()
        {
            Dictionary<string, string> activity = ActivityModule.Activity(ActivityModule.ActivityIdOf(StarDance));
            return activity == null ? DateTime.MinValue : DateTime.Parse(activity["EndTime"]);
        }

        public static void SendState(ClientSession session)
        {
            Dictionary<string, string> activity = ActivityModule.Activity(ActivityModule.ActivityIdOf(StarDance));
            if (activity == null)
            {
                return;
            }
            ActivityRoleData data = ActivityRoleData.Of(session.Role);
            PlayerActivityStarDanceStateNtf ntf = new PlayerActivityStarDanceStateNtf { beginTime = DateTime.Parse(activity["BeginTime"]), endTime = EndTime(), maxStarLight = Sum(data, "capacity"), curGravitation = Sum(data, "gravitation"), starLightEmptyTime = EndTime() };
            ntf.curStarLight = Math.Min(data.StarLight, ntf.maxStarLight);
            foreach (Dictionary<string, string> row in ActivityModule.Table("StarDanceBottleConf"))
            {
                ntf.bottles.Add(new StarLightBottleInfo { itemName = row["itemName"], capacity = ActivityModule.Int(row, "capacity"), gravitation = ActivityModule.Int(row, "gravitation"), price = ActivityModule.Int(row, "price"), priceType = ActivityModule.Int(row, "priceType"), isDanceGroup = ActivityModule.Int(row, "isDanceGroup") != 0, curbottleCount = Bottles(data, row), maxBottleCount = ActivityModule.Int(row, "maxBottleCount") });
            }
            session.Send(ntf);
        }

        private void OnBuyBottle(ClientSession session, PlayerActivityStarDanceBuyBottleReq req)
        {
            List<Dictionary<string, string>> rows = ActivityModule.Table("StarDanceBottleConf");
            Dictionary<string, string> row = req.bottleIndex >= 0 && req.bottleIndex < rows.Count ? rows[req.bottleIndex] : null;
            ActivityRoleData data = ActivityRoleData.Of(session.Role);
            ErrorID error = ErrorID.Success;
            if (row == null)
            {
                error = ErrorID.Activity_StarDanceBottleError;
            }
            else if (!ActivityModule.IsOpen(req.activityId))
            {
                error = ErrorID.Activity_StarDanceCanotBuyBottle;
            }
            else if (Bottles(data, row) >= ActivityModule.Int(row, "maxBottleCount"))
            {
                error = ErrorID.Activity_StarDanceBottleNumExceed;
            }
            else if (ActivityModule.Int(row, "isDanceGroup") != 0 && session.Role.DanceGroupId == 0)
            {
                error = ErrorID.Activity_StarDanceNotDanceGroup;
            }
            else if (ActivityModule.Int(row, "price") > 0 && !ActivityModule.Spend(session, ActivityModule.Int(row, "priceType"), ActivityModule.Int(row, "price")))
            {
                error = ErrorID.NotEnoughCurrencyM;
            }
            else
            {
                data.Bottles[ActivityModule.Int(row, "Id")] = Bottles(data, row) + 1;
            }
            session.Send(new PlayerActivityStarDanceBuyBottleRsp { errCode = error });
            SendState(session);
        }

        private static PlayerActivityStarDanceOpenExchangeUIRsp Goods()
        {
            PlayerActivityStarDanceOpenExchangeUIRsp rsp = new PlayerActivityStarDanceOpenExchangeUIRsp { starLightEmptyTime = EndTime() };
            foreach (Dictionary<string, string> row in ActivityModule.Table("StarDanceExchangeConf"))
            {
                rsp.itemList.Add(new ItemAddInfo { itemId = ActivityModule.Int(row, "ItemId"), itemCount = ActivityModule.Int(row, "ItemCount"), itemDuration = ActivityModule.Int(row, "ItemDuration") });
                rsp.starLightList.Add(ActivityModule.Int(row, "StarLight"));
            }
            return rsp;
        }

        private void OnExchange(ClientSession session, PlayerActivityStarDanceExchangeReq req)
        {
            List<Dictionary<string, string>> rows = ActivityModule.Table("StarDanceExchangeConf");
            ActivityRoleData data = ActivityRoleData.Of(session.Role);
            ErrorID error = ErrorID.Success;
            if (req.index < 0 || req.index >= rows.Count)
            {
                error = ErrorID.Activity_StarDanceItemNotExist;
            }
            else if (Math.Min(data.StarLight, Sum(data, "capacity")) < ActivityModule.Int(rows[req.index], "StarLight"))
            {
                error = ErrorID.Activity_StarDanceNotEnoughLight;
            }
            else
            {
                data.StarLight = Math.Min(data.StarLight, Sum(data, "capacity")) - ActivityModule.Int(rows[req.index], "StarLight");
                ActivityModule.Pay(session, rows[req.index]["ItemId"] + "," + rows[req.index]["ItemCount"] + ",0");
            }
            session.Send(new PlayerActivityStarDanceExchangeRsp { errCode = error });
            SendState(session);
        }

        /// The dance groups by their members' star light, most first, as far as the ranking table goes.
        private List<KeyValuePair<uint, int>> Ranking()
        {
            Dictionary<uint, int> totals = new Dictionary<uint, int>();
            foreach (RoleData role in m_Server.Data.Roles.Values)
            {
                if (role.DanceGroupId != 0)
                {
                    int total;
                    totals.TryGetValue(role.DanceGroupId, out total);
                    ActivityRoleData data = ActivityRoleData.Of(role);
                    totals[role.DanceGroupId] = total + Math.Min(data.StarLight, Sum(data, "capacity"));
                }
            }
            List<KeyValuePair<uint, int>> ranking = new List<KeyValuePair<uint, int>>(totals);
            ranking.Sort((a, b) => b.Value != a.Value ? b.Value.CompareTo(a.Value) : a.Key.CompareTo(b.Key));
            return ranking.GetRange(0, Math.Min(ranking.Count, ActivityModule.Table("StarDanceRankingConf").Count));
        }

        private static string GroupName(uint groupId)
        {
            DanceGroupData group = DanceGroupModule.Instance.Find(groupId);
            return group == null ? string.Empty : group.Info.name;
        }

        private static List<ItemAddInfo> Rewards(RoleData role, int rank)
        {
            Dictionary<string, string> row = ActivityModule.Table("StarDanceRankingConf").Find(r => ActivityModule.Int(r, "Rank") == rank);
            string config = row == null ? string.Empty : row[role.Sex == ESex.Female ? "FemaleReward" : "MaleReward"] + "|" + row["ResourceReward"];
            return ActivityModule.Items(config);
        }

        private void OnList(ClientSession session, PlayerActivityStarDanceListReq req)
        {
            PlayerActivityStarDanceListRsp rsp = new PlayerActivityStarDanceListRsp();
            List<KeyValuePair<uint, int>> ranking = Ranking();
            for (int i = 0; i < ranking.Count; i++)
            {
                rsp.rankingList.Add(new StarLightRankingInfo { danceGroupName = GroupName(ranking[i].Key), totalStarLight = ranking[i].Value, rewards = Rewards(session.Role, i + 1) });
            }
            rsp.rewardAvailable = ranking.Exists(r => r.Key == session.Role.DanceGroupId) && !ActivityRoleData.Of(session.Role).StarRankClaimed;
            session.Send(rsp);
        }

        /// The rank reward of the role's dance group, once, after the activity's end; outside the ranking nothing is paid.
        private void OnClaim(ClientSession session, PlayerActivityStarDanceListClaimRewardReq req)
        {
            ActivityRoleData data = ActivityRoleData.Of(session.Role);
            PlayerActivityStarDanceListClaimRewardRsp rsp = new PlayerActivityStarDanceListClaimRewardRsp { arg = req.arg, danceGroupName = GroupName(session.Role.DanceGroupId) };
            if (session.Role.DanceGroupId == 0)
            {
                rsp.errCode = ErrorID.Activity_StarDanceNotDanceGroup;
            }
            else if (DateTime.Now <= EndTime())
            {
                rsp.errCode = ErrorID.Activity_StarDanceActivityNotEnd;
            }
            else if (data.StarRankClaimed)
            {
                rsp.errCode = ErrorID.Activity_StarDanceAlreadyClaimed;
            }
            else
            {
                rsp.rank = Ranking().FindIndex(r => r.Key == session.Role.DanceGroupId) + 1;
                rsp.rewards = Rewards(session.Role, rsp.rank);
                data.StarRankClaimed = rsp.rank > 0;
                foreach (ItemAddInfo reward in rsp.rewards)
                {
                    ActivityModule.Pay(session, reward.itemId + "," + reward.itemCount + ",0");
                }
            }
            session.Send(rsp);
        }
    }
}
