using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Protocols;
using Protocols.Error;

namespace GameServer
{
    /// The guild battle for the dance groups that DanceGroupModule holds: the phase and its times on the schedule of
    /// its settings, enrolment (leader only), participants (leader picks), prepare contributions (donations to the
    /// group in the prepare phase) and rewards, the stages with their
    /// occupiers, challenges (counted per role), records and the ranking. A challenge is danced alone in a
    /// group-war dance scene (RoomModule's stage) and settled at its end: the challenger's mark against the occupier's.
    public class GuildBattleModule
    {
        private readonly Server m_Server;
        private readonly Dictionary<uint, GuildBattleData> m_Battles = new Dictionary<uint, GuildBattleData>();
        private readonly Dictionary<int, ChallengerInfo> m_Occupiers = new Dictionary<int, ChallengerInfo>();
        private readonly List<ChallengeRecord> m_Records = new List<ChallengeRecord>();

        public static GuildBattleModule Instance { get; private set; }
        public DanceGroupWarPhase Phase = DanceGroupWarPhase.UnOpened;
        public DateTime EnrollEndTime;
        public DateTime PrepareBeginTime;
        public DateTime PrepareEndTime;
        public DateTime StartEndTime;
        // The schedule: rounds one after another from ScheduleStart (unopened before it), each with its enrolment,
        // prepare, battle and end phases lasting these seconds; a round's enrolment starts the battle afresh.
        public DateTime ScheduleStart = DateTime.Now;
        public int EnrollSeconds = 60;
        public int PrepareSeconds = 60;
        public int BattleSeconds = 180;
        public int EndSeconds = 60;
        public int MaxParticipants = 10;
        public int ChallengeTimes = 3;
        public int StageCount = 6;
        public int StageSong = 1;
        public int ContributePerDonate = 10;
        public int[] ResourceLevels = { 100, 300, 600 };
        public int[] ContributeLevels = { 10, 30, 60 };
        public int[] PersonalRewardItems = { 5001, 5003, 5102 };
        public int[] GroupRewardItems = { 5006, 5007, 5040 };

        public GuildBattleModule(Server server)
        {
            m_Server = server;
            Instance = this;
            On<DanceGroupWarOpenEnrollUIReq>((s, g, b, r) => { if (r.opCode == 1) s.Send(new DanceGroupWarOpenEnrollUIRsp()); });
            On<DanceGroupWarEnrollReq>(OnEnroll);
            On<DanceGroupWarParticipateMemberListReq>((s, g, b, r) => { if (r.opCode == 1) s.Send(MemberList(g, b)); });
            On<DanceGroupWarEditParticipateMemberReq>(OnEditParticipant);
            On<DanceGroupWarOpenPrepareUIReq>((s, g, b, r) => { if (r.opCode == 1) s.Send(PrepareState(b)); });
            On<DanceGroupWarOpenRewardUIReq>(OnReward);
            On<DanceGroupWarMainUIReq>((s, g, b, r) => { if (r.opCode == 1) s.Send(MainState(s.Role, g, b)); });
            On<DanceGroupWarOpenStageInfoUIReq>(OnStageInfo);
            On<DanceGroupWarStartChallengeReq>(OnChallenge);
            On<DanceGroupWarOpenRankingListUIReq>((s, g, b, r) => { if (r.opCode == 1) s.Send(Ranking()); });
            Thread schedule = new Thread(() => { while (true) { Tick(); Thread.Sleep(200); } });
            schedule.IsBackground = true;
            schedule.Name = "GuildBattleSchedule";
            schedule.Start();
        }

        public GuildBattleData BattleOf(uint groupId)
        {
            GuildBattleData battle;
            if (!m_Battles.TryGetValue(groupId, out battle))
            {
                battle = m_Battles[groupId] = new GuildBattleData();
            }
            return battle;
        }

        /// Moves the battle along its schedule (on a thread of its own, not the thread pool, so that it keeps time): when
        /// the phase or its times change, every member of a group online is told. The sessions are taken first, so
        /// that it never waits on the server's lock while holding this one.
        private void Tick()
        {
            List<ClientSession> sessions = m_Server.Sessions();
            lock (m_Battles)
            {
                DateTime now = DateTime.Now, round = ScheduleStart;
                int[] ends = { EnrollSeconds, EnrollSeconds + PrepareSeconds, EnrollSeconds + PrepareSeconds + BattleSeconds, EnrollSeconds + PrepareSeconds + BattleSeconds + EndSeconds };
                if (now >= round && ends[3] > 0)
                {
                    round = round.AddSeconds(Math.Floor((now - round).TotalSeconds / ends[3]) * ends[3]);
                }
                double at = (now - round).TotalSeconds;
                DanceGroupWarPhase phase = at < 0 ? DanceGroupWarPhase.UnOpened : at < ends[0] ? DanceGroupWarPhase.Enroll : at < ends[1] ? DanceGroupWarPhase.Prepare
                    : at < ends[2] ? DanceGroupWarPhase.Start : DanceGroupWarPhase.Closed;
                if (phase == Phase && EnrollEndTime == round.AddSeconds(ends[0]) && PrepareEndTime == round.AddSeconds(ends[1]) && StartEndTime == round.AddSeconds(ends[2]))
                {
                    return;
                }
                if (phase == DanceGroupWarPhase.Enroll && Phase != DanceGroupWarPhase.Enroll)
                {
                    m_Battles.Clear();
                    m_Occupiers.Clear();
                    m_Records.Clear();
                }
                Phase = phase;
                EnrollEndTime = PrepareBeginTime = round.AddSeconds(ends[0]);
                PrepareEndTime = round.AddSeconds(ends[1]);
                StartEndTime = round.AddSeconds(ends[2]);
                foreach (ClientSession session in sessions)
                {
                    DanceGroupData group = session.Role == null ? null : DanceGroupModule.Instance.Find(session.Role.DanceGroupId);
                    if (group != null)
                    {
                        session.Send(PhaseOf(session.Role, group));
                    }
                }
            }
        }

        /// Tells a role that logs in, if it is in a group, the battle's phase.
        public void LoggedIn(ClientSession session)
        {
            DanceGroupData group = DanceGroupModule.Instance.Find(session.Role.DanceGroupId);
            if (group != null)
            {
                lock (m_Battles)
                {
                    session.Send(PhaseOf(session.Role, group));
                }
            }
        }

        /// Adds a member's prepare contribution (what it donates in the prepare phase of an enrolled group), and the
        /// group's resource with it.
        public void Contribute(uint groupId, ulong roleId, int amount)
        {
            lock (m_Battles)
            {
                GuildBattleData battle = BattleOf(groupId);
                if (Phase == DanceGroupWarPhase.Prepare && battle.Enrolled)
                {
                    battle.Contributions[roleId] = Contribution(battle, roleId) + amount;
                    battle.Resource += amount * ContributePerDonate;
                }
            }
        }

        private void On<T>(Action<ClientSession, DanceGroupData, GuildBattleData, T> handler) where T : ProtoBody
        {
            m_Server.Register<T>((session, req) =>
            {
                DanceGroupData group = session.Role == null ? null : DanceGroupModule.Instance.Find(session.Role.DanceGroupId);
                if (group != null)
                {
                    lock (m_Battles)
                    {
                        handler(session, group, BattleOf(group.Info.id), req);
                    }
                }
            });
        }

        private DanceGroupWarPhaseNtf PhaseOf(RoleData role, DanceGroupData group)
        {
            GuildBattleData battle = BattleOf(group.Info.id);
            int used;
            battle.ChallengesUsed.TryGetValue(role.RoleId, out used);
            return new DanceGroupWarPhaseNtf
            {
                phase = Phase, isEnroll = battle.Enrolled, job = group.Members[role.RoleId].job,
                leftChallengeTimes = ChallengeTimes - used, totalChallengeTimes = ChallengeTimes,
                enrollEndTime = EnrollEndTime, prepareBeginTime = PrepareBeginTime, prepareEndTime = PrepareEndTime, startEndTime = StartEndTime
            };
        }

        private void ToMembers(DanceGroupData group)
        {
            foreach (ClientSession session in m_Server.Sessions())
            {
                if (session.Role != null && group.Members.ContainsKey(session.Role.RoleId))
                {
                    session.Send(PhaseOf(session.Role, group));
                }
            }
        }

        private static int Contribution(GuildBattleData battle, ulong roleId)
        {
            int value;
            return battle.Contributions.TryGetValue(roleId, out value) ? value : 0;
        }

        private static int Level(int[] levels, int value)
        {
            return levels.Count(l => value >= l);
        }

        private void OnEnroll(ClientSession session, DanceGroupData group, GuildBattleData battle, DanceGroupWarEnrollReq req)
        {
            ErrorID error = Phase != DanceGroupWarPhase.Enroll ? (Phase < DanceGroupWarPhase.Enroll ? ErrorID.War_EnrollNotReady : ErrorID.War_EnrollClosed)
                : group.Members[session.Role.RoleId].job != EDGJob.Leader ? ErrorID.DG_NotEnoughQualification
                : battle.Enrolled ? ErrorID.War_EnrolledAlready : ErrorID.Success;
            if (error == ErrorID.Success)
            {
                battle.Enrolled = true;
                battle.Participants.Add(session.Role.RoleId);
            }
            session.Send(new DanceGroupWarEnrollRsp { error = error });
            if (error == ErrorID.Success)
            {
                ToMembers(group);
            }
        }

        private DanceGroupWarParticipateMemberListStateNtf MemberList(DanceGroupData group, GuildBattleData battle)
        {
            DanceGroupWarParticipateMemberListStateNtf ntf = new DanceGroupWarParticipateMemberListStateNtf { maxParticipateCount = MaxParticipants };
            foreach (ulong id in group.Members.Keys)
            {
                RoleData role = m_Server.Data.Roles[id];
                int contribution = Contribution(battle, id);
                ntf.participateMembers.Add(new ParticipateMemberInfo
                {
                    playerInfo = new PlayerBaseInfo { id = id, name = role.Name, sex = role.Sex, level = role.Level, headIcon = role.HeadIcon },
                    participate = battle.Participants.Contains(id), prepareContribution = contribution,
                    prepareContributionLevel = Level(ContributeLevels, contribution), totalScore = battle.Scores
                });
            }
            return ntf;
        }

        private void OnEditParticipant(ClientSession session, DanceGroupData group, GuildBattleData battle, DanceGroupWarEditParticipateMemberReq req)
        {
            bool allowed = group.Members[session.Role.RoleId].job == EDGJob.Leader && battle.Enrolled && group.Members.ContainsKey(req.roleId)
                && Phase >= DanceGroupWarPhase.Enroll && Phase <= DanceGroupWarPhase.Prepare && (!req.participate || battle.Participants.Count < MaxParticipants);
            if (allowed && req.participate)
            {
                battle.Participants.Add(req.roleId);
            }
            else if (allowed)
            {
                battle.Participants.Remove(req.roleId);
            }
            session.Send(new DanceGroupWarEditParticipateMemberRsp { roleId = req.roleId, participate = battle.Participants.Contains(req.roleId) });
        }

        private DanceGroupWarPrepareUIStateNtf PrepareState(GuildBattleData battle)
        {
            DanceGroupWarPrepareUIStateNtf ntf = new DanceGroupWarPrepareUIStateNtf
            {
                curResource = battle.Resource, maxResource = ResourceLevels.Last(),
                curContribute = battle.Contributions.Values.Sum(), maxContribute = ContributeLevels.Last()
            };
            ntf.resourceList.AddRange(ResourceLevels);
            ntf.contributionList.AddRange(ContributeLevels);
            return ntf;
        }

        private void OnReward(ClientSession session, DanceGroupData group, GuildBattleData battle, DanceGroupWarOpenRewardUIReq req)
        {
            DanceGroupWarOpenRewardUIRsp rsp = new DanceGroupWarOpenRewardUIRsp
            {
                contributeLevel = Level(ContributeLevels, Contribution(battle, session.Role.RoleId)), resourceLevel = Level(ResourceLevels, battle.Resource)
            };
            for (int i = 0; i < ContributeLevels.Length; i++)
            {
                rsp.items.Add(new ItemAddInfoList { itemList = { new ItemAddInfo { itemId = PersonalRewardItems[i], itemCount = i + 1 } } });
                rsp.dancegGroupReward.Add(new ItemAddInfoList { itemList = { new ItemAddInfo { itemId = GroupRewardItems[i], itemCount = i + 1 } } });
            }
            session.Send(rsp);
        }

        private static string StageName(int stageId)
        {
            return "Stage" + stageId;
        }

        private DanceGroupWarMainUIStateNtf MainState(RoleData role, DanceGroupData group, GuildBattleData battle)
        {
            int used;
            battle.ChallengesUsed.TryGetValue(role.RoleId, out used);
            DanceGroupWarMainUIStateNtf ntf = new DanceGroupWarMainUIStateNtf { stageIconInfos = new List<StageIconInfo>() };
            ntf.dgBaseInfo = new WarMainUIDGBaseInfo
            {
                groupId = group.Info.id, groupName = group.Info.name, badge = group.Info.badgeIndex, score = battle.Scores, maxScore = 3 * StageCount,
                resourceLevel = Level(ResourceLevels, battle.Resource), curChallengeTimes = used, totalChallengeTimes = ChallengeTimes
            };
            for (int id = 1; id <= StageCount; id++)
            {
                ChallengerInfo occupier;
                m_Occupiers.TryGetValue(id, out occupier);
                ntf.stageIconInfos.Add(new StageIconInfo
                {
                    stageId = id, stageName = StageName(id), stars = occupier == null ? 0 : occupier.stars,
                    occupierIconInfo = occupier == null ? null : new StageIconPlayerInfo { playerInfo = occupier.playerInfo, groupId = occupier.groupId, challengeMark = occupier.mark, challengeStar = occupier.stars }
                });
            }
            return ntf;
        }

        private void OnStageInfo(ClientSession session, DanceGroupData group, GuildBattleData battle, DanceGroupWarOpenStageInfoUIReq req)
        {
            if (req.opCode != 1 || req.stageId < 1 || req.stageId > StageCount)
            {
                return;
            }
            DanceGroupWarStageInfoUIStateNtf ntf = new DanceGroupWarStageInfoUIStateNtf { stageId = req.stageId, stageName = StageName(req.stageId), songId = StageSong };
            ChallengerInfo occupier;
            if (m_Occupiers.TryGetValue(req.stageId, out occupier))
            {
                ntf.occupierInfos.Add(occupier);
                ntf.occupierPlayerAttrClientNtfs.Add(m_Server.Data.Roles[occupier.playerInfo.id].AttrNtf(m_Server.Data));
            }
            ntf.challengeRecords.AddRange(m_Records.Where(r => r.stageName == ntf.stageName));
            session.Send(ntf);
        }

        /// A challenge, if allowed, counts at once and puts the challenger alone on the stage's song in a dance
        /// scene; the dance's end settles it.
        private void OnChallenge(ClientSession session, DanceGroupData group, GuildBattleData battle, DanceGroupWarStartChallengeReq req)
        {
            ulong roleId = session.Role.RoleId;
            int used;
            battle.ChallengesUsed.TryGetValue(roleId, out used);
            ChallengerInfo occupier;
            m_Occupiers.TryGetValue(req.StageId, out occupier);
            RoomModule rooms = RoomModule.Of(m_Server);
            ErrorID error = Phase != DanceGroupWarPhase.Start ? (Phase < DanceGroupWarPhase.Start ? ErrorID.War_FightNotReady : ErrorID.War_FightClosed)
                : !battle.Enrolled ? ErrorID.War_NotEnroll
                : !battle.Participants.Contains(roleId) ? ErrorID.War_NotParticipate
                : used >= ChallengeTimes ? ErrorID.War_NoChallengeTime
                : rooms.RoomOf(session) != null ? ErrorID.AlreadyInGame
                : req.StageId < 1 || req.StageId > StageCount || (occupier != null && occupier.groupId == group.Info.id) ? ErrorID.War_HasBeenChallenged : ErrorID.Success;
            session.Send(new DanceGroupWarStartChallengeRsp { error = error });
            if (error != ErrorID.Success)
            {
                return;
            }
            battle.ChallengesUsed[roleId] = used + 1;
            session.Send(PhaseOf(session.Role, group));
            RoomData room = new RoomData { Name = StageName(req.StageId), State = EDanceSceneState.Preparing };
            room.Info.musicId = StageSong;
            RoomMember member = new RoomMember { Session = session, Status = EDanceScenePlayerStatus.Dancer };
            room.Members.Add(member);
            room.Ended = end => Settle(session, group, req.StageId, end);
            rooms.Rooms.Add(room);
            SceneDetailInfo detail = new SceneDetailInfo { briefInfo = room.Brief() };
            detail.listPlayerInfo.Add(room.Detail(member, m_Server.Data));
            session.Send(new PlayerJoinSceneRsp { sceneType = (int)ESceneTypeDef.GroupWarDance, status = (int)member.Status, sceneInfo = detail });
            session.Send(new PrepareStartNtf { musicId = room.Info.musicId, mode = room.Info.mode, bgId = room.Info.backgroundId, stage = RoomModule.StageData(room.Info) });
        }

        /// The challenger's mark against the stage's occupier's: the higher takes the stage and its stars.
        private void Settle(ClientSession session, DanceGroupData group, int stageId, EndStageNtf end)
        {
            lock (m_Battles)
            {
                RoleData role = session.Role;
                GuildBattleData battle = BattleOf(group.Info.id);
                EndStagePlayerInfo mine = end.listPlayer.Find(p => p.id == role.RoleId);
                ChallengerInfo occupier;
                m_Occupiers.TryGetValue(stageId, out occupier);
                ChallengerInfo attacker = new ChallengerInfo
                {
                    playerInfo = new PlayerBaseInfo { id = role.RoleId, name = role.Name, sex = role.Sex, level = role.Level, headIcon = role.HeadIcon },
                    groupId = group.Info.id, danceGroupName = group.Info.name, stageName = StageName(stageId), mark = mine.mark, grade = mine.grade, stars = 3,
                    comboNum = mine.comboNum, continuePerfectNum = mine.continuePerfectNum, dictRankNum = mine.dictRankNum
                };
                bool win = occupier == null || attacker.mark > occupier.mark;
                m_Records.Insert(0, new ChallengeRecord { attacker = attacker, defender = occupier, challengeTime = DateTime.Now, stageName = attacker.stageName, winOrLose = win ? 1 : 0 });
                if (win)
                {
                    m_Occupiers[stageId] = attacker;
                    battle.Scores += attacker.stars;
                    if (occupier != null)
                    {
                        BattleOf(occupier.groupId).Scores -= occupier.stars;
                    }
                }
                end.stageKind = eStageKind.StageKindGroupWar;
                session.Send(new DanceGroupWarChallengeResultNtf { winOrLose = win, starCount = win ? attacker.stars : 0, guildStarCount = battle.Scores, isOccupy = win, stageInfo = end });
            }
        }

        private DanceGroupWarRankingListUIStateNtf Ranking()
        {
            DanceGroupWarRankingListUIStateNtf ntf = new DanceGroupWarRankingListUIStateNtf();
            foreach (KeyValuePair<uint, GuildBattleData> pair in m_Battles.Where(p => p.Value.Enrolled).OrderByDescending(p => p.Value.Scores))
            {
                DanceGroupData group = DanceGroupModule.Instance.Find(pair.Key);
                if (group != null)
                {
                    ntf.groupRankingList.Add(new DanceGroupWarGroupRankingInfo
                    {
                        groupId = pair.Key, groupName = group.Info.name, badge = group.Info.badgeIndex, presidentName = group.Info.leaderName,
                        scores = pair.Value.Scores, stages = m_Occupiers.Values.Count(o => o.groupId == pair.Key), totalResource = pair.Value.Resource
                    });
                }
            }
            ntf.challengeRecords.AddRange(m_Records);
            return ntf;
        }
    }
}
