using System;
using System.Collections.Generic;
using System.Linq;
using Protocols;
using Protocols.Error;
using StaticData;

namespace GameServer
{
    /// Rank lists computed from what the server keeps, by the period asked (this week from Monday, last week, all
    /// time): each amount that a list counts is kept with its time as it comes (M coins spent, dance group
    /// contribution, loudspeakers used, popularity received, experience gained, a couple's blessings, red envelopes
    /// given); the all-time experience list orders every role by its level's total experience (LevelStaticData) and
    /// its experience. The attributes of the roles picked in a list are sent for their models.
    public class RankModule
    {
        public const int MaxCount = 50;
        private readonly Server m_Server;
        private readonly List<(RANK_TYPE Type, ulong Id, DateTime Time, long Amount)> m_Amounts = new List<(RANK_TYPE, ulong, DateTime, long)>();

        public static RankModule Instance { get; private set; }

        public RankModule(Server server)
        {
            m_Server = server;
            Instance = this;
            server.Register<GetRankListReq>(OnGetRankList);
            server.Register<GetMultiPlayerAttrReq>(OnGetMultiAttr);
        }

        /// Counts an amount for a list: a role's (a couple's for the couple list).
        public static void Add(RANK_TYPE type, ulong id, long amount)
        {
            lock (Instance.m_Amounts)
            {
                Instance.m_Amounts.Add((type, id, DateTime.Now, amount));
            }
        }

        public static DateTime WeekStart()
        {
            return DateTime.Today.AddDays(-(((int)DateTime.Today.DayOfWeek + 6) % 7));
        }

        private void OnGetMultiAttr(ClientSession session, GetMultiPlayerAttrReq req)
        {
            GetMultiPlayerAttrRsp rsp = new GetMultiPlayerAttrRsp { req = req, errorCode = ErrorID.Success };
            foreach (ulong id in req.listPlayerId)
            {
                RoleData role;
                if (!m_Server.Data.Roles.TryGetValue(id, out role))
                {
                    rsp.errorCode = ErrorID.Error_Cannot_Find_Role;
                    continue;
                }
                rsp.dictPlayerAttr[id] = role.AttrNtf(m_Server.Data);
            }
            session.Send(rsp);
        }

        /// Each id's total of the list in the period, and when it last moved.
        private Dictionary<ulong, KeyValuePair<long, DateTime>> Totals(RANK_TYPE type, RANK_PERIOD_TYPE period)
        {
            Dictionary<ulong, KeyValuePair<long, DateTime>> totals = new Dictionary<ulong, KeyValuePair<long, DateTime>>();
            if (type == RANK_TYPE.EXP && period == RANK_PERIOD_TYPE.TOTAL)
            {
                foreach (RoleData role in m_Server.Data.Roles.Values)
                {
                    LevelStaticData level = StaticDataVisitor.Instance.GetDataById<LevelStaticData>(role.Level);
                    totals[role.RoleId] = new KeyValuePair<long, DateTime>((level == null ? 0 : level.TotalExp) + role.Exp, role.CreateTime);
                }
                return totals;
            }
            DateTime from = period == RANK_PERIOD_TYPE.CURRWEEK ? WeekStart() : period == RANK_PERIOD_TYPE.LASTWEEK ? WeekStart().AddDays(-7) : DateTime.MinValue;
            DateTime to = period == RANK_PERIOD_TYPE.LASTWEEK ? WeekStart() : DateTime.MaxValue;
            lock (m_Amounts)
            {
                foreach (var amount in m_Amounts.Where(a => a.Type == type && a.Time >= from && a.Time < to))
                {
                    KeyValuePair<long, DateTime> total;
                    totals.TryGetValue(amount.Id, out total);
                    totals[amount.Id] = new KeyValuePair<long, DateTime>(total.Key + amount.Amount, amount.Time);
                }
            }
            return totals;
        }

        private Elem ElemOf(ulong roleId, KeyValuePair<long, DateTime> total)
        {
            RoleData role = m_Server.Data.Roles[roleId];
            DanceGroupData group = DanceGroupModule.Instance.Find(role.DanceGroupId);
            return new Elem
            {
                id = role.RoleId, name = role.Name, sex = (int)role.Sex, level = role.Level, vip = role.VipLevel, isVip = role.VipDueDate > DateTime.Now ? 1 : 0,
                icon = role.HeadIcon ?? string.Empty, time = total.Value, value = total.Key, GroupName = group == null ? string.Empty : group.Info.name
            };
        }

        private void OnGetRankList(ClientSession session, GetRankListReq req)
        {
            GetRankListRsp rsp = new GetRankListRsp { req = req, errorCode = ErrorID.Success };
            RANK_TYPE type = (RANK_TYPE)req.type;
            Dictionary<ulong, KeyValuePair<long, DateTime>> totals = Totals(type, (RANK_PERIOD_TYPE)req.period);
            KeyValuePair<long, DateTime> mine;
            CoupleRecord myCouple = m_Server.Data.CoupleOf(session.Role.RoleId);
            totals.TryGetValue(type == RANK_TYPE.COUPLE ? (myCouple == null ? 0 : myCouple.Id) : session.Role.RoleId, out mine);
            rsp.value = mine.Key;
            foreach (KeyValuePair<ulong, KeyValuePair<long, DateTime>> total in totals.OrderByDescending(t => t.Value.Key).ThenBy(t => t.Value.Value).Take(MaxCount))
            {
                if (type != RANK_TYPE.COUPLE)
                {
                    rsp.list.Add(ElemOf(total.Key, total.Value));
                    continue;
                }
                CoupleRecord couple = m_Server.Data.Couples.Find(c => c.Id == total.Key);
                if (couple != null)
                {
                    rsp.coupleList.Add(new CoupleElem { id = couple.Id, elemMale = ElemOf(couple.MaleId, total.Value), elemFemale = ElemOf(couple.FemaleId, total.Value), time = total.Value.Value, value = total.Value.Key });
                }
            }
            session.Send(rsp);
        }
    }
}
