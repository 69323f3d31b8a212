using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Protocols;
using Protocols.Error;

namespace GameServer
{
    /// The role's quests from QuestStaticData: a quest is completed when what the role has done of its kind
    /// (ReachType: 1 the role's level, 2 matches danced, 3 mode tutorials begun) reaches its ReachNum; a daily quest
    /// counts today's, a weekly one this week's, and comes again the next day or week once submitted. The progress
    /// comes at login and whenever it moves; read marks are kept; submitting a completed quest gives its reward items.
    public class QuestModule
    {
        public const int ReachLevel = 1, ReachMatches = 2, ReachTutorials = 3;

        private class RoleQuests
        {
            public readonly HashSet<int> Read = new HashSet<int>();
            public readonly Dictionary<int, DateTime> Submitted = new Dictionary<int, DateTime>();
            public readonly Dictionary<int, string> Sent = new Dictionary<int, string>();
        }

        private static readonly ConditionalWeakTable<RoleData, RoleQuests> s_Quests = new ConditionalWeakTable<RoleData, RoleQuests>();

        public QuestModule(Server server)
        {
            server.Register<GetQuestTemplateInfoReq>(OnGetTemplates);
            server.Register<ReadQuestReq>(OnRead);
            server.Register<SubmitQuestReq>(OnSubmit);
        }

        /// Sends the role's open quests with their progress (at role login).
        public static void Refresh(ClientSession session)
        {
            RefreshQuestInfoRsp rsp = new RefreshQuestInfoRsp();
            s_Quests.GetOrCreateValue(session.Role).Sent.Clear();
            rsp.QuestInfoSet.AddRange(Changed(session.Role));
            session.Send(rsp);
        }

        /// Sends the open quests whose progress or status has moved since last sent.
        public static void Sync(ClientSession session)
        {
            List<QuestInfoBody> changed = Changed(session.Role);
            if (changed.Count > 0)
            {
                SyncQuestInfoRsp rsp = new SyncQuestInfoRsp();
                rsp.QuestInfoSet.AddRange(changed);
                session.Send(rsp);
            }
        }

        private static List<QuestInfoBody> Changed(RoleData role)
        {
            Dictionary<int, string> sent = s_Quests.GetOrCreateValue(role).Sent;
            List<QuestInfoBody> changed = new List<QuestInfoBody>();
            foreach (Dictionary<string, string> row in ActivityModule.Table("QuestStaticData"))
            {
                QuestInfoBody info = Info(role, row);
                string state = info.Status + "/" + info.ReachItemSet[0].ReachedNum;
                string last;
                if (info.Status != (byte)AcceptedQuestStatus.Submitted && (!sent.TryGetValue(info.TemplateId, out last) || last != state))
                {
                    sent[info.TemplateId] = state;
                    changed.Add(info);
                }
            }
            return changed;
        }

        /// From when a quest of the catalog counts: today for a daily one, this week (from Monday) for a weekly one.
        private static DateTime Since(Dictionary<string, string> row)
        {
            switch ((QuestCatalogues)ActivityModule.Int(row, "Catalog"))
            {
                case QuestCatalogues.Daily: return DateTime.Today;
                case QuestCatalogues.Weekly: return RankModule.WeekStart();
            }
            return DateTime.MinValue;
        }

        private static int Reached(RoleData role, int kind, DateTime since)
        {
            ActivityRoleData data = ActivityRoleData.Of(role);
            switch (kind)
            {
                case ReachLevel: return role.Level;
                case ReachMatches: return data.Matches.Count(t => t >= since);
                case ReachTutorials: return data.Tutorials.Count(t => t >= since);
            }
            return 0;
        }

        private static Dictionary<string, string> Row(long questId)
        {
            return ActivityModule.Table("QuestStaticData").Find(r => ActivityModule.Int(r, "Id") == questId);
        }

        private static QuestInfoBody Info(RoleData role, Dictionary<string, string> row)
        {
            RoleQuests quests = s_Quests.GetOrCreateValue(role);
            int id = ActivityModule.Int(row, "Id"), kind = ActivityModule.Int(row, "ReachType");
            DateTime since = Since(row), submitted;
            int reached = Reached(role, kind, since), target = ActivityModule.Int(row, "ReachNum");
            AcceptedQuestStatus status = quests.Submitted.TryGetValue(id, out submitted) && submitted >= since ? AcceptedQuestStatus.Submitted
                : reached >= target ? AcceptedQuestStatus.Completed : AcceptedQuestStatus.InProgress;
            QuestInfoBody info = new QuestInfoBody { Id = id, TemplateId = id, Status = (byte)status, IsRead = quests.Read.Contains(id) };
            info.ReachItemSet.Add(new QuestReachItemInfoBody { ItemType = (ushort)kind, ReachedNum = Math.Min(reached, target) });
            return info;
        }

        private void OnGetTemplates(ClientSession session, GetQuestTemplateInfoReq req)
        {
            GetQuestTemplateInfoRsp rsp = new GetQuestTemplateInfoRsp();
            foreach (int id in req.TemplateIdSet)
            {
                Dictionary<string, string> row = Row(id);
                if (row != null)
                {
                    QuestTemplateBody body = new QuestTemplateBody { QuestTemplateId = id, Catalog = (byte)ActivityModule.Int(row, "Catalog"), Name = row["Name"], Description = row["Description"], Reward = new QuestRewardTemplateBody() };
                    body.ReachItemSet.Add(new QuestReachItemTemplateBody { ItemType = (ushort)ActivityModule.Int(row, "ReachType"), ReachNum = ActivityModule.Int(row, "ReachNum"), Description = row["Description"] });
                    body.Reward.GameItemSet.Add(new GameNormalItem { itemId = ActivityModule.Int(row, "RewardItemId"), quantity = ActivityModule.Int(row, "RewardCount") });
                    rsp.TemplateSet.Add(body);
                }
            }
            session.Send(rsp);
        }

        private void OnRead(ClientSession session, ReadQuestReq req)
        {
            bool found = session.Role != null && Row(req.QuestId) != null;
            if (found)
            {
                s_Quests.GetOrCreateValue(session.Role).Read.Add((int)req.QuestId);
            }
            session.Send(new ReadQuestRsp { Result = found ? ErrorID.Success : ErrorID.Quest_QuestNotFound });
        }

        private void OnSubmit(ClientSession session, SubmitQuestReq req)
        {
            SubmitQuestRsp rsp = new SubmitQuestRsp();
            foreach (long questId in req.QuestIdSet)
            {
                Dictionary<string, string> row = Row(questId);
                if (row == null || session.Role == null)
                {
                    rsp.ResultSet[questId] = ErrorID.Quest_QuestNotFound;
                }
                else if (Info(session.Role, row).Status != (byte)AcceptedQuestStatus.Completed)
                {
                    rsp.ResultSet[questId] = ErrorID.Quest_InvalidQuestStatus;
                }
                else
                {
                    s_Quests.GetOrCreateValue(session.Role).Submitted[(int)questId] = DateTime.Now;
                    ItemModule.Give(session, ActivityModule.Int(row, "RewardItemId"), ActivityModule.Int(row, "RewardCount"));
                    rsp.ResultSet[questId] = ErrorID.Success;
                }
            }
            session.Send(rsp);
        }
    }
}
