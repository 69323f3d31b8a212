using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Protocols;
using Protocols.Error;

namespace GameServer
{
    /// The role's quests from QuestStaticData: a quest is completed when the role's level reaches its target
    /// (ReachType 1, the only one kept); read marks are kept; submitting a completed quest gives its reward items.
    public class QuestModule
    {
        private class RoleQuests
        {
            public readonly HashSet<int> Read = new HashSet<int>();
            public readonly HashSet<int> Submitted = new HashSet<int>();
        }

        private static readonly ConditionalWeakTable<RoleData, RoleQuests> s_Quests = new ConditionalWeakTable<RoleData, RoleQuests>();

        public QuestModule(Server server)
        {
            server.Register<GetQuestTemplateInfoReq>(OnGetTemplates);
            server.Register<ReadQuestReq>(OnRead);
            server.Register<SubmitQuestReq>(OnSubmit);
        }

        /// Sends the role's open quests (at role login).
        public static void Refresh(ClientSession session)
        {
            RefreshQuestInfoRsp rsp = new RefreshQuestInfoRsp();
            foreach (Dictionary<string, string> row in ActivityModule.Table("QuestStaticData"))
            {
                QuestInfoBody info = Info(session.Role, row);
                if (info.Status != (byte)AcceptedQuestStatus.Submitted)
                {
                    rsp.QuestInfoSet.Add(info);
                }
            }
            session.Send(rsp);
        }

        private static Dictionary<string, string> Row(long questId)
        {
            return ActivityModule.Table("QuestStaticData").Find(r => ActivityModule.Int(r, "Id") == questId);
        }

        private static QuestInfoBody Info(RoleData role, Dictionary<string, string> row)
        {
            RoleQuests quests = s_Quests.GetOrCreateValue(role);
            int id = ActivityModule.Int(row, "Id");
            AcceptedQuestStatus status = quests.Submitted.Contains(id) ? AcceptedQuestStatus.Submitted : role.Level >= ActivityModule.Int(row, "ReachNum") ? AcceptedQuestStatus.Completed : AcceptedQuestStatus.InProgress;
            QuestInfoBody info = new QuestInfoBody { Id = id, TemplateId = id, Status = (byte)status, IsRead = quests.Read.Contains(id) };
            info.ReachItemSet.Add(new QuestReachItemInfoBody { ItemType = (ushort)ActivityModule.Int(row, "ReachType"), ReachedNum = role.Level });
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
                    s_Quests.GetOrCreateValue(session.Role).Submitted.Add((int)questId);
                    ItemModule.Give(session, ActivityModule.Int(row, "RewardItemId"), ActivityModule.Int(row, "RewardCount"));
                    rsp.ResultSet[questId] = ErrorID.Success;
                }
            }
            session.Send(rsp);
        }
    }
}
