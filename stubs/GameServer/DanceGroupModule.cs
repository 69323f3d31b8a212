using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Protocols;
using Protocols.Error;

namespace GameServer
{
    /// Dance groups: the lobby (pages, search, applications, which lapse after ApplySeconds, create, invitations) and a
    /// member's group (info, members, applicants, jobs and their authority, names, badge, texts, records, leave and
    /// dismissal with its countdown, donations, the shop, missions, the doodle and red envelopes). Its handlers and its
    /// dismissal timer share one lock.
    public class DanceGroupModule
    {
        private static readonly Dictionary<EDGJob, EDGJobAuthority[]> s_Authority = new Dictionary<EDGJob, EDGJobAuthority[]>
        {
            { EDGJob.Leader, new[] { EDGJobAuthority.CanInvite, EDGJobAuthority.MangerApply, EDGJobAuthority.ModifyBadge, EDGJobAuthority.ModifySummary, EDGJobAuthority.ModifyAnnouncement, EDGJobAuthority.KickMember, EDGJobAuthority.MangerJobName, EDGJobAuthority.DismissDanceGroup } },
            { EDGJob.ViceLeader, new[] { EDGJobAuthority.CanInvite, EDGJobAuthority.MangerApply, EDGJobAuthority.ModifySummary, EDGJobAuthority.ModifyAnnouncement, EDGJobAuthority.KickMember, EDGJobAuthority.MangerJobName, EDGJobAuthority.QuitDanceGroup } },
            { EDGJob.Manager, new[] { EDGJobAuthority.CanInvite, EDGJobAuthority.MangerApply, EDGJobAuthority.ModifyAnnouncement, EDGJobAuthority.QuitDanceGroup } },
            { EDGJob.Elite, new[] { EDGJobAuthority.CanInvite, EDGJobAuthority.QuitDanceGroup } },
            { EDGJob.Member, new[] { EDGJobAuthority.QuitDanceGroup } },
        };
        private static readonly Dictionary<EDGJob, int> s_JobPositions = new Dictionary<EDGJob, int> { { EDGJob.ViceLeader, 1 }, { EDGJob.Manager, 3 } };

        private readonly Server m_Server;
        private readonly Dictionary<uint, DanceGroupData> m_Groups = new Dictionary<uint, DanceGroupData>();
        private readonly Timer m_DismissTimer;
        private List<ClientSession> m_Sessions = new List<ClientSession>();
        private uint m_NextGroupId = 1000;

        public static DanceGroupModule Instance { get; private set; }
        public int PageSize = 6;
        public int MemberPageSize = 4; // as many as My Guild's member list holds rows (Res/Prefabs/m_GuildMemberPreb.txt)
        public int ApplicantPageSize = 5;
        public int MaxApplications = 5;
        public int ApplySeconds = 24 * 3600;
        public int MaxMembers = 50;
        public int NameMaxLength = 17;
        public int TextMaxLength = 100;
        public int JobNameMaxLength = 32;
        public int BadgeCount = 3;
        public int BadgeChangeResource = 100;
        public int DismissSeconds = 3 * 24 * 3600;
        public int SignInReward = 10;
        public int MaxWeeklyBoom = 1000;
        public readonly Dictionary<int, int> BoomStageContribution = new Dictionary<int, int> { { 50, 20 }, { 200, 50 }, { 500, 100 } };
        public const int CharterItemId = 5101;
        // The item founding a group takes (the lobby offers it in the cart when it is missing); 0: none.
        public int CreateItemId = CharterItemId;
        public readonly Dictionary<int, int> DonateExchange = new Dictionary<int, int> { { 5102, 10 } };
        public readonly List<DanceGroupStoreItemBody> Store = new List<DanceGroupStoreItemBody>
        {
            StoreItem(5103, 1, 100, 7, 250, 30, 600, 0, 100),
            StoreItem(5001, 1, 10, 1, 45, 5, 80, 10, 80),
            StoreItem(1005, 2, 50, 7, 120, 30, 300, 0, 100),
        };
        public readonly Dictionary<DanceGroupMissionTypes, int> Missions = new Dictionary<DanceGroupMissionTypes, int>
        {
            { DanceGroupMissionTypes.DanceGroupWeeklyBoom, 100 }, { DanceGroupMissionTypes.DanceGroupDoodle, 100 }, { DanceGroupMissionTypes.DanceGroupWeeklyContribution, 50 },
        };
        public int MissionReward = 30;
        public int DoodlesPerDay = 3;
        public readonly Dictionary<EDGActivityDoodleBrushTypes, int> BrushPercent = new Dictionary<EDGActivityDoodleBrushTypes, int>
        {
            { EDGActivityDoodleBrushTypes.Pink, 5 }, { EDGActivityDoodleBrushTypes.Green, 10 }, { EDGActivityDoodleBrushTypes.Purple, 20 },
        };
        public int DoodleReward = 50;
        public readonly Dictionary<EnvelopeType, int[]> EnvelopeCostAndShares = new Dictionary<EnvelopeType, int[]>
        {
            { EnvelopeType.Advanced, new[] { 100, 10 } }, { EnvelopeType.Normal, new[] { 50, 5 } }, { EnvelopeType.Small, new[] { 20, 3 } },
        };
        private int m_NextEnvelopeId;

        public DanceGroupModule(Server server)
        {
            m_Server = server;
            Instance = this;
            On<GetDanceGroupListPagingInfoReq>((s, r) => SendPage(s, r.CurPageIndex, 0));
            On<FindDanceGroupReq>(OnFind);
            On<PlayerApplyJoinDanceGroupReq>(OnApply);
            On<PlayerCancelApplyJoinDanceGroupReq>(OnCancelApply);
            On<PlayerGetDanceGroupInfoAppliedListReq>(OnAppliedList);
            On<PlayerCreateDanceGroupReq>(OnCreate);
            On<InviteFriendJoinDanceGroupReq>(OnInvite);
            On<ConfirmFriendJoinDanceGroupInvitingReq>(OnConfirmInvite);
            On<EnterRoleDanceGroupReq>(OnEnter);
            On<GetRoleDanceGroupMemberPagingInfoReq>(OnMemberPage);
            On<GetJoinDanceGroupApplicantListReq>(OnApplicantList);
            On<ApproveJoinDanceGroupApplyReq>(OnApprove);
            On<RejectJoinDanceGroupApplyReq>(OnReject);
            On<PlayerChangeMemberJobReq>(OnChangeJob);
            On<PlayerKickDanceGroupMemberReq>(OnKick);
            On<PlayerRenameDGJobNameReq>(OnRenameJobs);
            On<PlayerChangeDGBadgeReq>(OnChangeBadge);
            On<EditDanceGroupSummaryReq>(OnEditSummary);
            On<EditDanceGroupAnnouncementReq>(OnEditAnnouncement);
            On<PlayerGetDanceGroupRecordListReq>(OnRecordList);
            On<PlayerLeaveDanceGroupReq>(OnLeave);
            On<PlayerDismissDanceGroupReq>(OnDismiss);
            On<PlayerCancelDismissDanceGroupReq>(OnCancelDismiss);
            On<GetDanceGroupActivityInfoReq>(OnActivityInfo);
            On<GetDGActivitySignInInfoReq>(OnSignInInfo);
            On<SignInDGActivityReq>(OnSignIn);
            On<GetDGActivityBoomInfoReq>(OnBoomInfo);
            On<DrawDGActivityBoomRewardReq>(OnDrawBoomReward);
            On<PlayerDonateDGResourceReq>(OnDonate);
            On<GetDanceGroupStoreInfoReq>(OnStoreInfo);
            On<SubmitDanceGroupStorePurchaseReq>(OnStorePurchase);
            On<GetDGActivityMissionInfoReq>(OnMissionInfo);
            On<DrawDGActivityMissionRewardReq>(OnDrawMissionReward);
            On<GetDGActivityDoodleInfoReq>(OnDoodleInfo);
            On<DoodleDGActivityDoodleReq>(OnDoodle);
            On<DrawDGActivityDoodleFinishRewardReq>(OnDrawDoodleReward);
            On<DanceGroupCreateRedEnvelopeReq>(OnCreateEnvelope);
            On<DanceGroupOpenRedEnvelopeReq>(OnOpenEnvelope);
            m_DismissTimer = new Timer(_ => Run(EndDismissals), null, 200, 200);
        }

        public DanceGroupData Find(uint id)
        {
            DanceGroupData group;
            return m_Groups.TryGetValue(id, out group) ? group : null;
        }

        private void On<T>(Action<ClientSession, T> handler) where T : ProtoBody
        {
            m_Server.Register<T>((session, req) =>
            {
                if (session.Role == null)
                {
                    return;
                }
                Run(() => handler(session, req));
            });
        }

        /// Runs an act under the module's lock with the sessions taken first, so that the timer never waits on
        /// the server's lock while holding this one.
        private void Run(Action act)
        {
            List<ClientSession> sessions = m_Server.Sessions();
            lock (m_Groups)
            {
                m_Sessions = sessions;
                act();
            }
        }

        private DanceGroupData GroupOf(RoleData role)
        {
            return Find(role.DanceGroupId);
        }

        private DGMemberInfo MemberOf(ClientSession session, out DanceGroupData group)
        {
            group = GroupOf(session.Role);
            DGMemberInfo member;
            return group != null && group.Members.TryGetValue(session.Role.RoleId, out member) ? member : null;
        }

        /// The error of an act of the caller's in its group that needs the given authority, or Success.
        private ErrorID Check(ClientSession session, uint groupId, EDGJobAuthority authority, out DanceGroupData group, out DGMemberInfo me)
        {
            me = MemberOf(session, out group);
            if (me == null)
            {
                return ErrorID.DG_NotInAnyGroup;
            }
            if (group.Info.id != groupId)
            {
                return ErrorID.DG_InvalidGroup;
            }
            return s_Authority[me.job].Contains(authority) ? ErrorID.Success : ErrorID.DG_NotEnoughQualification;
        }

        private ClientSession SessionOf(ulong roleId)
        {
            return m_Sessions.Find(s => s.Role != null && s.Role.RoleId == roleId);
        }

        private void SendTo(ulong roleId, ProtoBody body)
        {
            ClientSession session = SessionOf(roleId);
            if (session != null)
            {
                session.Send(body);
            }
        }

        private void SendToMembers(DanceGroupData group, ProtoBody body, ulong except)
        {
            foreach (ulong id in group.Members.Keys.ToList())
            {
                if (id != except)
                {
                    SendTo(id, body);
                }
            }
        }

        /// The group's info to all its members, the one who changed it too, so that each open My Guild shows it anew.
        private void SendGroupInfo(DanceGroupData group)
        {
            SendToMembers(group, new UpdateDanceGroupInfoNtf { GroupInfo = group.Overall() }, 0);
        }

        private void SetGroupId(RoleData role, uint groupId)
        {
            role.DanceGroupId = groupId;
            PlayerAttrClientNtf ntf = new PlayerAttrClientNtf();
            ntf.AttrsDict["DanceGroupId"] = groupId;
            ntf.AttrsDict["DanceGroupName"] = groupId != 0 ? m_Groups[groupId].Info.name : string.Empty;
            SendTo(role.RoleId, ntf);
            if (groupId != 0)
            {
                ActivityModule.Progressed(SessionOf(role.RoleId));
            }
        }

        private void Record(DanceGroupData group, string message)
        {
            group.Records.Insert(0, DateTime.Now.ToString("yyyy-MM-dd HH:mm") + " " + message);
        }

        private int AppliedCount(ulong roleId)
        {
            return m_Groups.Values.Count(g => g.Applicants.Contains(roleId));
        }

        private void DropApplications(ulong roleId)
        {
            foreach (DanceGroupData group in m_Groups.Values)
            {
                group.Applicants.Remove(roleId);
            }
        }

        private void Join(DanceGroupData group, RoleData role)
        {
            DropApplications(role.RoleId);
            group.Members[role.RoleId] = new DGMemberInfo { id = role.RoleId, job = EDGJob.Member };
            SendGroupInfo(group);
            SetGroupId(role, group.Info.id);
            Record(group, role.Name + " joined");
        }

        private void Remove(DanceGroupData group, ulong roleId)
        {
            group.Members.Remove(roleId);
            RoleData role;
            if (m_Server.Data.Roles.TryGetValue(roleId, out role))
            {
                SetGroupId(role, 0);
            }
        }

        private DGMemberInfo Filled(DGMemberInfo member)
        {
            RoleData role;
            if (m_Server.Data.Roles.TryGetValue(member.id, out role))
            {
                member.name = role.Name;
                member.level = role.Level;
                member.isMale = role.Sex == ESex.Male;
                member.isOnline = role.Online;
            }
            return member;
        }

        private static int PageCount(int count, int size)
        {
            return Math.Max(1, (count + size - 1) / size);
        }

        private void SendPage(ClientSession session, int page, uint highlight)
        {
            List<DanceGroupData> groups = m_Groups.Values.OrderBy(g => g.Info.id).ToList();
            int pages = PageCount(groups.Count, PageSize);
            page = Math.Min(Math.Max(page, 1), pages);
            GetDanceGroupListPagingInfoRsp rsp = new GetDanceGroupListPagingInfoRsp
            {
                CurPageIndex = (short)page,
                PageIndexCount = (short)pages,
                HighlightGroupId = highlight,
                AppliedGroupCount = AppliedCount(session.Role.RoleId),
                ApplyingGroupAvailableCount = MaxApplications,
            };
            rsp.DanceGroupSet.AddRange(groups.Skip((page - 1) * PageSize).Take(PageSize).Select(g => g.Overall()));
            session.Send(new DanceGroupCommonConfigInfoNtf { DanceGroupBadgeChangeResourceAmount = BadgeChangeResource, RequiredItemId = CreateItemId });
            session.Send(rsp);
        }

        private void OnFind(ClientSession session, FindDanceGroupReq req)
        {
            List<uint> ids = m_Groups.Keys.OrderBy(id => id).ToList();
            int index = ids.IndexOf(req.GroupId);
            if (index >= 0)
            {
                SendPage(session, index / PageSize + 1, req.GroupId);
            }
            else
            {
                session.Send(new EnterRoleDanceGroupRsp { Error = ErrorID.DG_InvalidGroup });
            }
        }

        private void OnApply(ClientSession session, PlayerApplyJoinDanceGroupReq req)
        {
            DanceGroupData group = Find(req.id);
            PlayerApplyJoinDanceGroupRsp rsp = new PlayerApplyJoinDanceGroupRsp { GroupId = req.id };
            ulong roleId = session.Role.RoleId;
            rsp.Error = GroupOf(session.Role) != null ? ErrorID.DG_AlreadyInGroup
                : group == null ? ErrorID.DG_InvalidGroup
                : group.Applicants.Contains(roleId) ? ErrorID.DG_DeplicatedApplying
                : AppliedCount(roleId) >= MaxApplications ? ErrorID.DG_ApplyingOutOfRange
                : group.Members.Count >= MaxMembers ? ErrorID.DG_GroupMemberFull
                : ErrorID.Success;
            if (rsp.Error == ErrorID.Success)
            {
                group.Applicants.Add(roleId);
                group.AppliedAt[roleId] = DateTime.UtcNow;
            }
            session.Send(rsp);
        }

        private void OnCancelApply(ClientSession session, PlayerCancelApplyJoinDanceGroupReq req)
        {
            DanceGroupData group = Find(req.id);
            bool removed = group != null && group.Applicants.Remove(session.Role.RoleId);
            session.Send(new PlayerCancelApplyJoinDanceGroupRsp { GroupId = req.id, Error = removed ? ErrorID.Success : ErrorID.DG_NotAppliedYet });
        }

        private void OnAppliedList(ClientSession session, PlayerGetDanceGroupInfoAppliedListReq req)
        {
            List<DanceGroupInfoApplied> list = m_Groups.Values.Where(g => g.Applicants.Contains(session.Role.RoleId))
                .Select(g => new DanceGroupInfoApplied { danceGroupInfo = g.Overall().GroupBaseInfo }).ToList();
            session.Send(new PlayerGetDanceGroupInfoAppliedListRsp { AppliedList = list, AppliedCount = (byte)list.Count, AvailableCount = (byte)MaxApplications });
        }

        private void OnCreate(ClientSession session, PlayerCreateDanceGroupReq req)
        {
            RoleData role = session.Role;
            PlayerCreateDanceGroupRsp rsp = new PlayerCreateDanceGroupRsp();
            rsp.Error = GroupOf(role) != null ? ErrorID.DG_AlreadyInGroup
                : string.IsNullOrWhiteSpace(req.name) || req.name.Length > NameMaxLength ? ErrorID.DG_CreatingGroupInvalidName
                : m_Groups.Values.Any(g => g.Info.name == req.name) ? ErrorID.DG_DuplicatedGroupName
                : req.badge < 1 || req.badge > BadgeCount ? ErrorID.DG_InvalidBadge
                : CreateItemId != 0 && ItemModule.Find(role, CreateItemId) == null ? ErrorID.DG_CreatingGroupNotEnoughItem
                : ErrorID.Success;
            if (rsp.Error == ErrorID.DG_CreatingGroupNotEnoughItem)
            {
                session.Send(CommonConfig());
            }
            if (rsp.Error == ErrorID.Success)
            {
                if (CreateItemId != 0)
                {
                    ItemModule.Take(session, CreateItemId, 1);
                }
                DanceGroupData group = new DanceGroupData();
                group.Info = new DanceGroupBaseInfo
                {
                    id = ++m_NextGroupId, name = req.name, badgeIndex = req.badge, level = 1, MaxMemberCount = MaxMembers, maxHonor = 1000,
                    createTime = DateTime.Now, leaderId = role.RoleId, leaderName = role.Name, leaderSex = (int)role.Sex,
                    summary = string.Empty, announcement = string.Empty,
                };
                group.Info.rank = m_Groups.Count + 1;
                foreach (EDGJob job in s_Authority.Keys)
                {
                    group.JobNames[job] = SystemTips.GetTipsContent("Guild_Default" + job + "Name");
                }
                m_Groups.Add(group.Info.id, group);
                DropApplications(role.RoleId);
                group.Members[role.RoleId] = new DGMemberInfo { id = role.RoleId, job = EDGJob.Leader };
                Record(group, role.Name + " created " + req.name);
                SetGroupId(role, group.Info.id);
            }
            session.Send(rsp);
        }

        private void OnInvite(ClientSession session, InviteFriendJoinDanceGroupReq req)
        {
            DanceGroupData group;
            DGMemberInfo me;
            InviteFriendJoinDanceGroupRsp rsp = new InviteFriendJoinDanceGroupRsp { Error = Check(session, req.GroupId, EDGJobAuthority.CanInvite, out group, out me) };
            RoleData invitee;
            if (rsp.Error == ErrorID.Success)
            {
                rsp.Error = !m_Server.Data.Roles.TryGetValue(req.InviteeId, out invitee) || SessionOf(req.InviteeId) == null ? ErrorID.PlayerIsNotOnline
                    : GroupOf(invitee) != null ? ErrorID.DG_FriendAlreadyInGroup
                    : ErrorID.Success;
            }
            if (rsp.Error == ErrorID.Success)
            {
                SendTo(req.InviteeId, new ConfirmFriendJoinDanceGroupInvitingNtf
                {
                    InviterId = session.Role.RoleId, InviterName = session.Role.Name, GroupId = group.Info.id, GroupName = group.Info.name,
                    BadgeIndex = group.Info.badgeIndex, GroupLevel = group.Info.level,
                });
            }
            session.Send(rsp);
        }

        private void OnConfirmInvite(ClientSession session, ConfirmFriendJoinDanceGroupInvitingReq req)
        {
            DanceGroupData group = Find(req.JoiningDanceGroupId);
            ConfirmFriendJoinDanceGroupInvitingRsp rsp = new ConfirmFriendJoinDanceGroupInvitingRsp();
            rsp.Error = !req.Accepted ? ErrorID.DG_RejectInvitation
                : group == null || !group.Members.ContainsKey(req.InviterId) ? ErrorID.DG_InvalidGroup
                : GroupOf(session.Role) != null ? ErrorID.DG_AlreadyInGroup
                : group.Members.Count >= MaxMembers ? ErrorID.DG_GroupMemberFull
                : ErrorID.Success;
            if (rsp.Error == ErrorID.Success)
            {
                Join(group, session.Role);
            }
            else if (!req.Accepted)
            {
                SendTo(req.InviterId, new ConfirmFriendJoinDanceGroupInvitingRsp { Error = ErrorID.DG_RejectInvitation });
                return;
            }
            session.Send(rsp);
        }

        private void OnEnter(ClientSession session, EnterRoleDanceGroupReq req)
        {
            DanceGroupData group;
            DGMemberInfo me = MemberOf(session, out group);
            session.Send(CommonConfig());
            if (me == null)
            {
                session.Send(new GetRoleDanceGroupInfoRsp());
                return;
            }
            if (group.Info.id != req.GroupId)
            {
                session.Send(new EnterRoleDanceGroupRsp { Error = ErrorID.DG_InvalidGroup });
                return;
            }
            DanceGroupActivityConfigBoomBody boom = new DanceGroupActivityConfigBoomBody { Type = EDGActivityTypes.WeeklyBoom };
            foreach (KeyValuePair<int, int> stage in BoomStageContribution)
            {
                boom.ActivityBoomStageRewardItemSet.Add(new DGActivityBoomStageRewardItemConfigBody { ReachPoints = stage.Key, ResourceSet = { new KeyValuePair<GameResourceTypes, int>(GameResourceTypes.DanceGroupMemberContribution, stage.Value) } });
            }
            DanceGroupActivityConfigIntroBody intro = new DanceGroupActivityConfigIntroBody { Type = EDGActivityTypes.Intro };
            intro.DonateResourceExchangeItemSet.AddRange(DonateExchange.Select(kv => new DanceGroupDonateResourceExchangeItemBody { ItemTemplateId = kv.Key, ExchangeGroupResourceAmount = kv.Value }));
            session.Send(new DanceGroupActivityConfigNtf { ConfigList = new List<DanceGroupActivityConfigBaseBody>
            {
                boom, intro, new DanceGroupActivityConfigMissionBody { Type = EDGActivityTypes.Mission }, new DanceGroupActivityConfigDoodleBody { Type = EDGActivityTypes.Doodle },
            } });
            session.Send(new DanceGroupRedEnvelopListNtf
            {
                opType = EnvelopeOpType.Init, envelopeList = group.Envelopes.ToList(), advancedInfo = EnvelopeCostAndShares[EnvelopeType.Advanced].ToList(),
                normalInfo = EnvelopeCostAndShares[EnvelopeType.Normal].ToList(), smallInfo = EnvelopeCostAndShares[EnvelopeType.Small].ToList(),
            });
            session.Send(new EnterRoleDanceGroupRsp { Error = ErrorID.Success });
            session.Send(new GetRoleDanceGroupInfoRsp
            {
                GroupInfo = group.Overall(), AuthorityList = s_Authority[me.job].ToList(), MemberInfo = Filled(me), DismissLeftTime = group.DismissLeftSeconds(),
            });
        }

        private DanceGroupCommonConfigInfoNtf CommonConfig()
        {
            return new DanceGroupCommonConfigInfoNtf { DanceGroupBadgeChangeResourceAmount = BadgeChangeResource, RequiredItemId = CreateItemId };
        }

        private void OnMemberPage(ClientSession session, GetRoleDanceGroupMemberPagingInfoReq req)
        {
            DanceGroupData group;
            DGMemberInfo me;
            GetRoleDanceGroupMemberPagingInfoRsp rsp = new GetRoleDanceGroupMemberPagingInfoRsp { Error = Check(session, req.GroupId, EDGJobAuthority.QuitDanceGroup, out group, out me) };
            if (rsp.Error == ErrorID.DG_NotEnoughQualification)
            {
                rsp.Error = ErrorID.Success;
            }
            if (rsp.Error == ErrorID.Success)
            {
                List<DGMemberInfo> members = group.Members.Values.OrderBy(m => m.job).ThenBy(m => m.id).ToList();
                rsp.TotalPage = PageCount(members.Count, MemberPageSize);
                rsp.page = Math.Min(Math.Max(req.page, 1), rsp.TotalPage);
                rsp.MemberList = members.Skip((rsp.page - 1) * MemberPageSize).Take(MemberPageSize).Select(Filled).ToList();
            }
            session.Send(rsp);
        }

        private void OnApplicantList(ClientSession session, GetJoinDanceGroupApplicantListReq req)
        {
            DanceGroupData group;
            DGMemberInfo me;
            GetJoinDanceGroupApplicantListRsp rsp = new GetJoinDanceGroupApplicantListRsp { Error = Check(session, req.GroupId, EDGJobAuthority.MangerApply, out group, out me) };
            if (rsp.Error == ErrorID.Success)
            {
                group.Applicants.RemoveAll(id => group.ApplyLeftSeconds(id, ApplySeconds) == 0);
                rsp.TotalPage = PageCount(group.Applicants.Count, ApplicantPageSize);
                int page = Math.Min(Math.Max(req.page, 1), rsp.TotalPage);
                rsp.ApplicantList = new List<JoinDanceGroupApplicantBody>();
                foreach (ulong id in group.Applicants.Skip((page - 1) * ApplicantPageSize).Take(ApplicantPageSize))
                {
                    RoleData role = m_Server.Data.Roles[id];
                    rsp.ApplicantList.Add(new JoinDanceGroupApplicantBody { roleId = id, name = role.Name, level = role.Level, isMale = role.Sex == ESex.Male, isOnline = role.Online, leftTime = group.ApplyLeftSeconds(id, ApplySeconds) });
                }
            }
            session.Send(rsp);
        }

        private void OnApprove(ClientSession session, ApproveJoinDanceGroupApplyReq req)
        {
            DanceGroupData group;
            DGMemberInfo me;
            ApproveJoinDanceGroupApplyRsp rsp = new ApproveJoinDanceGroupApplyRsp { RoleId = req.RoleId, Error = Check(session, req.GroupId, EDGJobAuthority.MangerApply, out group, out me) };
            if (rsp.Error == ErrorID.Success)
            {
                RoleData applicant = group.Applicants.Contains(req.RoleId) ? m_Server.Data.Roles[req.RoleId] : null;
                rsp.Error = applicant == null ? ErrorID.DG_InvalidApplicant
                    : GroupOf(applicant) != null ? ErrorID.DG_AlreadyInGroup
                    : group.Members.Count >= MaxMembers ? ErrorID.DG_GroupMemberFull
                    : ErrorID.Success;
                if (rsp.Error == ErrorID.Success)
                {
                    Join(group, applicant);
                }
                else if (applicant != null && rsp.Error == ErrorID.DG_AlreadyInGroup)
                {
                    group.Applicants.Remove(req.RoleId);
                }
            }
            session.Send(rsp);
        }

        private void OnReject(ClientSession session, RejectJoinDanceGroupApplyReq req)
        {
            DanceGroupData group;
            DGMemberInfo me;
            RejectJoinDanceGroupApplyRsp rsp = new RejectJoinDanceGroupApplyRsp { RoleId = req.RoleId, Error = Check(session, req.GroupId, EDGJobAuthority.MangerApply, out group, out me) };
            if (rsp.Error == ErrorID.Success)
            {
                rsp.Error = group.Applicants.Remove(req.RoleId) ? ErrorID.Success : ErrorID.DG_InvalidApplicant;
                if (rsp.Error == ErrorID.Success)
                {
                    SendTo(req.RoleId, new RejectJoinDanceGroupApplyNtf { GroupId = group.Info.id });
                }
            }
            session.Send(rsp);
        }

        private void OnChangeJob(ClientSession session, PlayerChangeMemberJobReq req)
        {
            DanceGroupData group;
            DGMemberInfo me;
            DGMemberInfo target = null;
            PlayerChangeMemberJobRsp rsp = new PlayerChangeMemberJobRsp { id = req.id, job = req.job, Error = Check(session, req.GroupId, EDGJobAuthority.MangerJobName, out group, out me) };
            int max;
            if (rsp.Error == ErrorID.Success)
            {
                rsp.Error = !group.Members.TryGetValue(req.id, out target) ? ErrorID.DG_InvalidGroupMember
                    : target.job <= me.job || req.job <= me.job || !s_Authority.ContainsKey(req.job) ? ErrorID.DG_NotEnoughQualification
                    : s_JobPositions.TryGetValue(req.job, out max) && group.Members.Values.Count(m => m.job == req.job) >= max ? ErrorID.DG_NotEnoughJobPosition
                    : ErrorID.Success;
            }
            if (rsp.Error == ErrorID.Success)
            {
                target.job = req.job;
                Record(group, Filled(target).name + " became " + group.JobNames[req.job]);
                SendTo(req.id, new RoleMemberChangedNtf { MemberInfo = new DGMemberInfo { id = req.id, job = req.job, contribution = -1, merits = -1 } });
                SendTo(req.id, new MemberAuthorityChangedNtf { AuthorityList = s_Authority[req.job].ToList() });
            }
            session.Send(rsp);
        }

        private void OnKick(ClientSession session, PlayerKickDanceGroupMemberReq req)
        {
            DanceGroupData group;
            DGMemberInfo me;
            DGMemberInfo target = null;
            PlayerKickDanceGroupMemberRsp rsp = new PlayerKickDanceGroupMemberRsp { id = req.id, Error = Check(session, req.GroupId, EDGJobAuthority.KickMember, out group, out me) };
            if (rsp.Error == ErrorID.Success)
            {
                rsp.Error = !group.Members.TryGetValue(req.id, out target) ? ErrorID.DG_InvalidGroupMember
                    : target.job <= me.job ? ErrorID.DG_NotEnoughQualification
                    : ErrorID.Success;
            }
            if (rsp.Error == ErrorID.Success)
            {
                Record(group, Filled(target).name + " was removed by " + session.Role.Name);
                Remove(group, req.id);
                SendTo(req.id, new PlayerKickDanceGroupMemberNtf());
                SendGroupInfo(group);
            }
            session.Send(rsp);
        }

        private void OnRenameJobs(ClientSession session, PlayerRenameDGJobNameReq req)
        {
            DanceGroupData group;
            DGMemberInfo me;
            PlayerRenameDGJobNameRsp rsp = new PlayerRenameDGJobNameRsp { Error = Check(session, req.GroupId, EDGJobAuthority.MangerJobName, out group, out me) };
            if (rsp.Error == ErrorID.Success && req.dictJobName.Any(kv => !s_Authority.ContainsKey(kv.Key) || string.IsNullOrWhiteSpace(kv.Value) || kv.Value.Length > JobNameMaxLength))
            {
                rsp.Error = ErrorID.DG_InvalidJobPositionName;
            }
            if (rsp.Error == ErrorID.Success)
            {
                foreach (KeyValuePair<EDGJob, string> kv in req.dictJobName)
                {
                    group.JobNames[kv.Key] = kv.Value;
                }
                rsp.dictJobName = new Dictionary<EDGJob, string>(req.dictJobName);
            }
            session.Send(rsp);
        }

        private void OnChangeBadge(ClientSession session, PlayerChangeDGBadgeReq req)
        {
            DanceGroupData group;
            DGMemberInfo me;
            PlayerChangeDGBadgeRsp rsp = new PlayerChangeDGBadgeRsp { newBadge = req.newBadge, Error = Check(session, req.GroupId, EDGJobAuthority.ModifyBadge, out group, out me) };
            if (rsp.Error == ErrorID.Success)
            {
                rsp.Error = req.newBadge < 1 || req.newBadge > BadgeCount || req.newBadge == group.Info.badgeIndex ? ErrorID.DG_InvalidBadge
                    : group.Info.resource < BadgeChangeResource ? ErrorID.DG_NotEnoughResource
                    : ErrorID.Success;
            }
            if (rsp.Error == ErrorID.Success)
            {
                group.Info.resource -= BadgeChangeResource;
                group.Info.badgeIndex = req.newBadge;
                SendGroupInfo(group);
            }
            session.Send(rsp);
        }

        private void OnEditSummary(ClientSession session, EditDanceGroupSummaryReq req)
        {
            DanceGroupData group;
            DGMemberInfo me;
            EditDanceGroupSummaryRsp rsp = new EditDanceGroupSummaryRsp { NewContents = req.NewContents, Error = Check(session, req.GroupId, EDGJobAuthority.ModifySummary, out group, out me) };
            if (rsp.Error == ErrorID.Success && (req.NewContents ?? string.Empty).Length > TextMaxLength)
            {
                rsp.Error = ErrorID.DG_InvalidSummary;
            }
            if (rsp.Error == ErrorID.Success)
            {
                group.Info.summary = req.NewContents ?? string.Empty;
            }
            session.Send(rsp);
        }

        private void OnEditAnnouncement(ClientSession session, EditDanceGroupAnnouncementReq req)
        {
            DanceGroupData group;
            DGMemberInfo me;
            EditDanceGroupAnnouncementRsp rsp = new EditDanceGroupAnnouncementRsp { NewContents = req.NewContents, Error = Check(session, req.GroupId, EDGJobAuthority.ModifyAnnouncement, out group, out me) };
            if (rsp.Error == ErrorID.Success && (req.NewContents ?? string.Empty).Length > TextMaxLength)
            {
                rsp.Error = ErrorID.DG_InvalidAnnouncement;
            }
            if (rsp.Error == ErrorID.Success)
            {
                group.Info.announcement = req.NewContents ?? string.Empty;
                SendToMembers(group, new UpdateDanceGroupInfoNtf { GroupInfo = group.Overall() }, session.Role.RoleId);
            }
            session.Send(rsp);
        }

        private void OnRecordList(ClientSession session, PlayerGetDanceGroupRecordListReq req)
        {
            DanceGroupData group;
            DGMemberInfo me = MemberOf(session, out group);
            PlayerGetDanceGroupRecordListRsp rsp = new PlayerGetDanceGroupRecordListRsp { Error = me == null ? ErrorID.DG_NotInAnyGroup : ErrorID.Success };
            if (me != null)
            {
                rsp.RecordList = group.Records.Select(r => new DanceGroupRecordBody { Message = r }).ToList();
            }
            session.Send(rsp);
        }

        private void OnLeave(ClientSession session, PlayerLeaveDanceGroupReq req)
        {
            DanceGroupData group;
            DGMemberInfo me;
            PlayerLeaveDanceGroupRsp rsp = new PlayerLeaveDanceGroupRsp { Error = Check(session, req.GroupId, EDGJobAuthority.QuitDanceGroup, out group, out me) };
            if (rsp.Error == ErrorID.Success)
            {
                Record(group, session.Role.Name + " left");
                Remove(group, session.Role.RoleId);
                SendGroupInfo(group);
            }
            session.Send(rsp);
        }

        private void OnDismiss(ClientSession session, PlayerDismissDanceGroupReq req)
        {
            DanceGroupData group;
            DGMemberInfo me;
            PlayerDismissDanceGroupRsp rsp = new PlayerDismissDanceGroupRsp { Error = Check(session, req.GroupId, EDGJobAuthority.DismissDanceGroup, out group, out me) };
            if (rsp.Error == ErrorID.Success && group.DismissAt != DateTime.MinValue)
            {
                rsp.Error = ErrorID.DG_InvalidGroup;
            }
            if (rsp.Error == ErrorID.Success)
            {
                group.DismissAt = DateTime.UtcNow.AddSeconds(DismissSeconds);
                rsp.LeftTime = DismissSeconds;
                Record(group, session.Role.Name + " started the dismissal");
                SendToMembers(group, new DismissDanceGroupCountDownNtf { LeftTime = DismissSeconds }, session.Role.RoleId);
            }
            session.Send(rsp);
        }

        private void OnCancelDismiss(ClientSession session, PlayerCancelDismissDanceGroupReq req)
        {
            DanceGroupData group;
            DGMemberInfo me;
            PlayerCancelDismissDanceGroupRsp rsp = new PlayerCancelDismissDanceGroupRsp { Error = Check(session, req.GroupId, EDGJobAuthority.DismissDanceGroup, out group, out me) };
            if (rsp.Error == ErrorID.Success && group.DismissAt == DateTime.MinValue)
            {
                rsp.Error = ErrorID.DG_InvalidGroup;
            }
            if (rsp.Error == ErrorID.Success)
            {
                group.DismissAt = DateTime.MinValue;
                Record(group, session.Role.Name + " cancelled the dismissal");
                SendToMembers(group, new CancelDismissDanceGroupCountDownNtf(), session.Role.RoleId);
            }
            session.Send(rsp);
        }

        private static bool SignedToday(DanceGroupData group, ulong roleId)
        {
            DateTime at;
            return group.SignIns.TryGetValue(roleId, out at) && at.Date == DateTime.Now.Date;
        }

        private void OnActivityInfo(ClientSession session, GetDanceGroupActivityInfoReq req)
        {
            DanceGroupData group;
            DGMemberInfo me = MemberOf(session, out group);
            GetDanceGroupActivityInfoRsp rsp = new GetDanceGroupActivityInfoRsp { Error = me == null ? ErrorID.DG_NotInAnyGroup : ErrorID.Success };
            if (me != null)
            {
                rsp.ActivityList = new List<DanceGroupActivityBriefBaseBody>
                {
                    new DanceGroupActivityBriefSignInBody { Type = EDGActivityTypes.SignIn, IsRoleSignIn = SignedToday(group, me.id) },
                    new DanceGroupActivityBriefBoomBody { Type = EDGActivityTypes.WeeklyBoom, WeeklyBoomPoints = group.WeeklyBoom, maxWeeklyBoomPoints = MaxWeeklyBoom },
                    new DanceGroupActivityBriefMissionBody { Type = EDGActivityTypes.Mission, CompletedCount = MissionList(group, me).Count(m => m.CurrentCount >= m.RequiredCount), TotalCount = Missions.Count },
                    new DanceGroupActivityBriefQuestBody { Type = EDGActivityTypes.Quest },
                    new DanceGroupActivityBriefDoodleBody { Type = EDGActivityTypes.Doodle, CompletedPercent = group.DoodlePercent },
                };
            }
            session.Send(rsp);
        }

        private void OnSignInInfo(ClientSession session, GetDGActivitySignInInfoReq req)
        {
            DanceGroupData group;
            DGMemberInfo me = MemberOf(session, out group);
            GetDGActivitySignInInfoRsp rsp = new GetDGActivitySignInInfoRsp { Error = me == null ? ErrorID.DG_NotInAnyGroup : ErrorID.Success };
            if (me != null)
            {
                List<DGMemberInfo> members = group.Members.Values.OrderBy(m => m.job).ThenBy(m => m.id).ToList();
                rsp.TotalPageCount = PageCount(members.Count, MemberPageSize);
                rsp.PageIndex = Math.Min(Math.Max(req.PageIndex, 1), rsp.TotalPageCount);
                rsp.SignInMemberSet.AddRange(members.Skip((rsp.PageIndex - 1) * MemberPageSize).Take(MemberPageSize)
                    .Select(m => new DGActivitySignInMemberBody { MemberInfo = Filled(m), IsSignedIn = SignedToday(group, m.id) }));
                rsp.SignedInMemberCount = members.Count(m => SignedToday(group, m.id));
                rsp.TotalMemberCount = members.Count;
            }
            session.Send(rsp);
        }

        private void OnSignIn(ClientSession session, SignInDGActivityReq req)
        {
            DanceGroupData group;
            DGMemberInfo me = MemberOf(session, out group);
            SignInDGActivityRsp rsp = new SignInDGActivityRsp();
            rsp.Error = me == null ? ErrorID.DG_NotInAnyGroup : group.Info.id != req.GroupId ? ErrorID.DG_InvalidGroup
                : SignedToday(group, me.id) ? ErrorID.DG_ActivitySignInAlreadySignIn : ErrorID.Success;
            if (rsp.Error == ErrorID.Success)
            {
                group.SignIns[me.id] = DateTime.Now;
                group.Info.resource += SignInReward;
                group.WeeklyBoom += SignInReward;
                me.contribution += SignInReward;
                RankModule.Add(RANK_TYPE.CONTRIBUTE, me.id, SignInReward);
                rsp.RewardDict = new Dictionary<GameResourceTypes, int> { { GameResourceTypes.DanceGroupResource, SignInReward }, { GameResourceTypes.DanceGroupMemberContribution, SignInReward } };
            }
            session.Send(rsp);
        }

        private void OnBoomInfo(ClientSession session, GetDGActivityBoomInfoReq req)
        {
            DanceGroupData group;
            DGMemberInfo me = MemberOf(session, out group);
            GetDGActivityBoomInfoRsp rsp = new GetDGActivityBoomInfoRsp { Error = me == null ? ErrorID.DG_NotInAnyGroup : ErrorID.Success };
            if (me != null)
            {
                rsp.RewardSet = BoomStageContribution.Keys.Select(p => new DGActivityBoomStageRewardItemBody { ReachPoints = p, IsDrawn = Of(group.BoomDrawn, me.id).Contains(p) }).ToList();
            }
            session.Send(rsp);
        }

        private void OnDrawBoomReward(ClientSession session, DrawDGActivityBoomRewardReq req)
        {
            DanceGroupData group;
            DGMemberInfo me = MemberOf(session, out group);
            DrawDGActivityBoomRewardRsp rsp = new DrawDGActivityBoomRewardRsp();
            rsp.Error = me == null ? ErrorID.DG_NotInAnyGroup
                : !BoomStageContribution.ContainsKey(req.ReachPoints) || group.WeeklyBoom < req.ReachPoints || Of(group.BoomDrawn, me.id).Contains(req.ReachPoints) ? ErrorID.DG_InvalidReward
                : ErrorID.Success;
            if (rsp.Error == ErrorID.Success)
            {
                Of(group.BoomDrawn, me.id).Add(req.ReachPoints);
                me.contribution += BoomStageContribution[req.ReachPoints];
                RankModule.Add(RANK_TYPE.CONTRIBUTE, me.id, BoomStageContribution[req.ReachPoints]);
            }
            session.Send(rsp);
        }

        private static DanceGroupStoreItemBody StoreItem(int itemId, short level, int price1, short count1, int price2, short count2, int price3, short count3, byte discount)
        {
            return new DanceGroupStoreItemBody
            {
                GameItemTemplateId = itemId, RequiredGroupLevel = level, DiscountRatio = discount, RequiredResourceLevel1 = new KeyValuePair<int, short>(price1, count1),
                RequiredResourceLevel2 = new KeyValuePair<int, short>(price2, count2), RequiredResourceLevel3 = new KeyValuePair<int, short>(price3, count3),
            };
        }

        private void SendMemberChange(DGMemberInfo me)
        {
            SendTo(me.id, new RoleMemberChangedNtf { MemberInfo = new DGMemberInfo { id = me.id, contribution = me.contribution, merits = me.merits } });
        }

        /// The caller's membership of the group it names: DG_NotInAnyGroup, DG_InvalidGroup or Success.
        private ErrorID Member(ClientSession session, uint groupId, out DanceGroupData group, out DGMemberInfo me)
        {
            me = MemberOf(session, out group);
            return me == null ? ErrorID.DG_NotInAnyGroup : group.Info.id != groupId ? ErrorID.DG_InvalidGroup : ErrorID.Success;
        }

        private void OnDonate(ClientSession session, PlayerDonateDGResourceReq req)
        {
            DanceGroupData group;
            DGMemberInfo me;
            PlayerDonateDGResourceRsp rsp = new PlayerDonateDGResourceRsp { Error = Member(session, req.GroupId, out group, out me) };
            Dictionary<int, int> items = (req.dictItemCount ?? new Dictionary<int, int>()).Where(kv => kv.Value != 0).ToDictionary(kv => kv.Key, kv => kv.Value);
            if (rsp.Error == ErrorID.Success)
            {
                rsp.Error = items.Count == 0 || items.Any(kv => kv.Value < 0 || !DonateExchange.ContainsKey(kv.Key)) ? ErrorID.DG_InvalidDonatedItem
                    : items.Any(kv => ItemModule.Find(session.Role, kv.Key) == null || ItemModule.Find(session.Role, kv.Key).Count < kv.Value) ? ErrorID.ItemNotEnough
                    : ErrorID.Success;
            }
            if (rsp.Error == ErrorID.Success)
            {
                int amount = 0;
                foreach (KeyValuePair<int, int> kv in items)
                {
                    ItemModule.Take(session, kv.Key, kv.Value);
                    amount += DonateExchange[kv.Key] * kv.Value;
                }
                group.Info.resource += amount;
                me.contribution += amount;
                RankModule.Add(RANK_TYPE.CONTRIBUTE, me.id, amount);
                GuildBattleModule.Instance.Contribute(group.Info.id, me.id, items.Values.Sum());
                me.merits += amount;
                rsp.dictResource = new Dictionary<GameResourceTypes, int> { { GameResourceTypes.DanceGroupResource, amount }, { GameResourceTypes.DanceGroupMemberContribution, amount } };
                Record(group, session.Role.Name + " donated " + amount);
                SendMemberChange(me);
                SendGroupInfo(group);
            }
            session.Send(rsp);
        }

        private void OnStoreInfo(ClientSession session, GetDanceGroupStoreInfoReq req)
        {
            DanceGroupData group;
            DGMemberInfo me;
            GetDanceGroupStoreInfoRsp rsp = new GetDanceGroupStoreInfoRsp { Error = Member(session, req.GroupId, out group, out me), VIPDiscount = 1 };
            if (rsp.Error == ErrorID.Success)
            {
                rsp.ItemSet.AddRange(Store);
            }
            session.Send(rsp);
        }

        /// A purchase names the item, one of its three quantities and the price the client worked out (the row's price
        /// at its discount); the member's merits pay for it, and the item goes to the bag, a cloth for the days chosen.
        private void OnStorePurchase(ClientSession session, SubmitDanceGroupStorePurchaseReq req)
        {
            DanceGroupData group;
            DGMemberInfo me;
            SubmitDanceGroupStorePurchaseRsp rsp = new SubmitDanceGroupStorePurchaseRsp { GameItemTemplateId = req.GameItemTemplateId, Error = Member(session, req.GroupId, out group, out me) };
            DanceGroupStoreItemBody row = Store.Find(i => i.GameItemTemplateId == req.GameItemTemplateId);
            KeyValuePair<int, short>[] options = row == null ? new KeyValuePair<int, short>[0] : new[] { row.RequiredResourceLevel1, row.RequiredResourceLevel2, row.RequiredResourceLevel3 };
            int price = options.Where(o => o.Value == req.FixedQuantity).Select(o => (int)(o.Key * row.DiscountRatio * 0.01f)).DefaultIfEmpty(-1).First();
            if (rsp.Error == ErrorID.Success)
            {
                rsp.Error = row == null ? ErrorID.DG_InvalidStoreItem
                    : row.RequiredGroupLevel > group.Info.level ? ErrorID.DG_InvalidGroupLevel
                    : price < 0 || req.FinalTotalPrice.Value != price ? ErrorID.DG_InvalidStorePrice
                    : me.merits < price ? ErrorID.DG_NotEnoughExploit
                    : ErrorID.Success;
            }
            if (rsp.Error == ErrorID.Success)
            {
                StaticData.ItemStaticData info = StaticData.StaticDataVisitor.Instance.GetDataById<StaticData.ItemStaticData>(row.GameItemTemplateId);
                bool equip = info != null && info.IsEquip();
                me.merits -= price;
                // a cloth's quantity is its days of wear, 0 for ever (the pay box shows "7d", "Perm"); another item's its count
                ItemModule.Give(session, row.GameItemTemplateId, equip || req.FixedQuantity <= 0 ? 1 : req.FixedQuantity, equip && req.FixedQuantity > 0 ? req.FixedQuantity * 86400 : -1);
                SendMemberChange(me);
            }
            session.Send(rsp);
        }

        private static HashSet<T> Of<T>(Dictionary<ulong, HashSet<T>> sets, ulong roleId)
        {
            HashSet<T> set;
            if (!sets.TryGetValue(roleId, out set))
            {
                sets[roleId] = set = new HashSet<T>();
            }
            return set;
        }

        private List<DGActivityMissionBody> MissionList(DanceGroupData group, DGMemberInfo me)
        {
            return Missions.Select(kv => new DGActivityMissionBody
            {
                MissionType = kv.Key, RequiredCount = kv.Value, HasDrawn = Of(group.MissionsDrawn, me.id).Contains(kv.Key),
                CurrentCount = Math.Min(kv.Value, kv.Key == DanceGroupMissionTypes.DanceGroupWeeklyBoom ? group.WeeklyBoom : kv.Key == DanceGroupMissionTypes.DanceGroupDoodle ? group.DoodlePercent : me.contribution),
            }).ToList();
        }

        private void OnMissionInfo(ClientSession session, GetDGActivityMissionInfoReq req)
        {
            DanceGroupData group;
            DGMemberInfo me;
            GetDGActivityMissionInfoRsp rsp = new GetDGActivityMissionInfoRsp { Error = Member(session, req.GroupId, out group, out me) };
            if (rsp.Error == ErrorID.Success)
            {
                rsp.MissionSet = MissionList(group, me);
            }
            session.Send(rsp);
        }

        private void OnDrawMissionReward(ClientSession session, DrawDGActivityMissionRewardReq req)
        {
            DanceGroupData group;
            DGMemberInfo me;
            DrawDGActivityMissionRewardRsp rsp = new DrawDGActivityMissionRewardRsp { Error = Member(session, req.GroupId, out group, out me) };
            DGActivityMissionBody mission = rsp.Error == ErrorID.Success ? MissionList(group, me).Find(m => m.MissionType == req.MissionType) : null;
            if (rsp.Error == ErrorID.Success)
            {
                rsp.Error = mission == null || mission.HasDrawn ? ErrorID.DG_InvalidReward
                    : mission.CurrentCount < mission.RequiredCount ? ErrorID.DG_MissionNotCompleted
                    : ErrorID.Success;
            }
            if (rsp.Error == ErrorID.Success)
            {
                Of(group.MissionsDrawn, me.id).Add(req.MissionType);
                me.merits += MissionReward;
                SendMemberChange(me);
            }
            session.Send(rsp);
        }

        private DGActivityDoodleInfoBody DoodleInfo(DanceGroupData group, ulong roleId)
        {
            List<DateTime> times;
            int today = group.Doodles.TryGetValue(roleId, out times) ? times.Count(t => t.Date == DateTime.Now.Date) : 0;
            return new DGActivityDoodleInfoBody { AvailableDoodleCount = Math.Max(0, DoodlesPerDay - today), CompletedPercent = group.DoodlePercent, HasDrawnFinishReward = group.DoodleRewarded.Contains(roleId) };
        }

        private void OnDoodleInfo(ClientSession session, GetDGActivityDoodleInfoReq req)
        {
            DanceGroupData group;
            DGMemberInfo me;
            GetDGActivityDoodlenInfoRsp rsp = new GetDGActivityDoodlenInfoRsp { Error = Member(session, req.GroupId, out group, out me) };
            if (rsp.Error == ErrorID.Success)
            {
                rsp.DoodleInfo = DoodleInfo(group, me.id);
            }
            session.Send(rsp);
        }

        private void OnDoodle(ClientSession session, DoodleDGActivityDoodleReq req)
        {
            DanceGroupData group;
            DGMemberInfo me;
            DoodleDGActivityDoodleRsp rsp = new DoodleDGActivityDoodleRsp { BrushType = req.BrushType, Error = Member(session, req.GroupId, out group, out me) };
            if (rsp.Error == ErrorID.Success)
            {
                rsp.Error = !BrushPercent.ContainsKey(req.BrushType) || group.DoodlePercent >= 100 ? ErrorID.DG_InvalidDoodleBrush
                    : DoodleInfo(group, me.id).AvailableDoodleCount <= 0 ? ErrorID.DG_DoodleNoAvailableCount
                    : ErrorID.Success;
            }
            if (rsp.Error == ErrorID.Success)
            {
                if (!group.Doodles.ContainsKey(me.id))
                {
                    group.Doodles[me.id] = new List<DateTime>();
                }
                group.Doodles[me.id].Add(DateTime.Now);
                group.DoodlePercent = Math.Min(100, group.DoodlePercent + BrushPercent[req.BrushType]);
                rsp.DoodleInfo = DoodleInfo(group, me.id);
            }
            session.Send(rsp);
        }

        private void OnDrawDoodleReward(ClientSession session, DrawDGActivityDoodleFinishRewardReq req)
        {
            DanceGroupData group;
            DGMemberInfo me;
            DrawDGActivityDoodleFinishRewardRsp rsp = new DrawDGActivityDoodleFinishRewardRsp { Error = Member(session, req.GroupId, out group, out me) };
            if (rsp.Error == ErrorID.Success && (group.DoodlePercent < 100 || group.DoodleRewarded.Contains(me.id)))
            {
                rsp.Error = ErrorID.DG_InvalidReward;
            }
            if (rsp.Error == ErrorID.Success)
            {
                group.DoodleRewarded.Add(me.id);
                me.merits += DoodleReward;
                SendMemberChange(me);
            }
            session.Send(rsp);
        }

        /// A red envelope costs its sender M coins and splits them into shares that the group's members open, one each.
        private void OnCreateEnvelope(ClientSession session, DanceGroupCreateRedEnvelopeReq req)
        {
            DanceGroupData group;
            DGMemberInfo me = MemberOf(session, out group);
            RoleData role = session.Role;
            int[] costAndShares = null;
            DanceGroupCreateRedEnvelopeRsp rsp = new DanceGroupCreateRedEnvelopeRsp();
            rsp.errorCode = me == null ? ErrorID.DG_NotInAnyGroup
                : !EnvelopeCostAndShares.TryGetValue(req.envelopeType, out costAndShares) ? ErrorID.DG_InvalidActivity
                : role.CurrencyM < costAndShares[0] ? ErrorID.NotEnoughCurrencyM
                : ErrorID.Success;
            if (rsp.errorCode == ErrorID.Success)
            {
                role.CurrencyM -= costAndShares[0];
                RankModule.Add(RANK_TYPE.ENVELOPE, role.RoleId, costAndShares[0]);
                ItemModule.SendAttrs(session, new Dictionary<string, object> { { "CurrencyM", role.CurrencyM } });
                RedEnvelopeInfo envelope = new RedEnvelopeInfo
                {
                    redEnvelopeId = ++m_NextEnvelopeId, envelopeType = req.envelopeType, senderId = role.RoleId, senderName = role.Name, senderSex = (int)role.Sex,
                    senderjob = me.job, baseInfo = ChatModule.BaseInfo(role), message = req.message ?? string.Empty, sendTime = DateTime.Now, rewardItem = new ItemAddInfo(),
                };
                for (int i = 0; i < costAndShares[1]; i++)
                {
                    envelope.redEnvelopes.Add(new RedEnvelopeState { amount = costAndShares[0] / costAndShares[1] + (i < costAndShares[0] % costAndShares[1] ? 1 : 0) });
                }
                group.Envelopes.Insert(0, envelope);
                SendToMembers(group, new DanceGroupRedEnvelopListNtf { opType = EnvelopeOpType.Set, envelopeList = new List<RedEnvelopeInfo> { envelope } }, 0);
            }
            session.Send(rsp);
        }

        private void OnOpenEnvelope(ClientSession session, DanceGroupOpenRedEnvelopeReq req)
        {
            DanceGroupData group;
            DGMemberInfo me = MemberOf(session, out group);
            RedEnvelopeInfo envelope = me == null ? null : group.Envelopes.Find(e => e.redEnvelopeId == req.redEnvelopeId);
            RedEnvelopeState share = envelope == null ? null : envelope.redEnvelopes.Find(s => s.openerId == 0);
            DanceGroupOpenRedEnvelopeRsp rsp = new DanceGroupOpenRedEnvelopeRsp { redEnvelopeId = req.redEnvelopeId, envelopeInfo = envelope };
            rsp.errorCode = envelope == null ? ErrorID.Activity_RedEnvelopeNotExist
                : envelope.redEnvelopes.Any(s => s.openerId == me.id) ? ErrorID.Activity_RedEnvelopeAlreadyClaimed
                : share == null ? ErrorID.Activity_RedEnvelopeAlreadyCompleted
                : ErrorID.Success;
            if (rsp.errorCode == ErrorID.Success)
            {
                RoleData role = session.Role;
                share.openerId = role.RoleId;
                share.openerName = role.Name;
                share.sex = (int)role.Sex;
                role.CurrencyM += share.amount;
                ItemModule.SendAttrs(session, new Dictionary<string, object> { { "CurrencyM", role.CurrencyM } });
                SendToMembers(group, new DanceGroupRedEnvelopListNtf { opType = EnvelopeOpType.Set, envelopeList = new List<RedEnvelopeInfo> { envelope } }, role.RoleId);
            }
            session.Send(rsp);
        }

        /// Ends a dance group's dismissal now (the operator's console), the group named or numbered; null when no such
        /// group is being dismissed.
        public string EndDismissal(string group)
        {
            string result = null;
            Run(() =>
            {
                DanceGroupData found = m_Groups.Values.FirstOrDefault(g => g.DismissAt != DateTime.MinValue && (g.Info.name == group || g.Info.id.ToString() == group));
                if (found != null)
                {
                    found.DismissAt = DateTime.UtcNow;
                    EndDismissals();
                    result = "dismissed " + found.Info.name;
                }
            });
            return result;
        }

        private void EndDismissals()
        {
            foreach (DanceGroupData group in m_Groups.Values.Where(g => g.DismissAt != DateTime.MinValue && g.DismissAt <= DateTime.UtcNow).ToList())
            {
                m_Groups.Remove(group.Info.id);
                foreach (ulong id in group.Members.Keys.ToList())
                {
                    Remove(group, id);
                    SendTo(id, new DanceGroupDismissedNtf());
                }
            }
        }
    }
}
