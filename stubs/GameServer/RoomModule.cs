using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Protocols;
using Protocols.Error;

namespace GameServer
{
    /// The dance lobby and its rooms: the room list by pages and filters, create, join (by number, quick, with a
    /// password), leave, and in a room its name and password, seats, kick, song, ready, hurry, start and teams.
    public class RoomModule
    {
        public const int PageSize = 6;
        private static readonly Dictionary<Server, RoomModule> s_Modules = new Dictionary<Server, RoomModule>();
        private static readonly Random s_Random = new Random();
        private readonly Server m_Server;
        private readonly List<ClientSession> m_Lobby = new List<ClientSession>();
        private int m_NextIndex = 1000;

        public readonly List<RoomData> Rooms = new List<RoomData>();
        public event Action<RoomData, List<RoomMember>> StageEnded;

        public static RoomModule Of(Server server)
        {
            return s_Modules[server];
        }

        public RoomModule(Server server)
        {
            m_Server = server;
            s_Modules[server] = this;
            server.SessionClosed += session => Leave(session, 0);
            server.Register<PlayerJoinSceneReq>(OnJoin);
            server.Register<SceneBriefInfoListReq>(OnList);
            server.Register<PlayerCreateSceneReq>(OnCreate);
            server.Register<PlayerTryJoinSceneReq>(OnTryJoin);
            server.Register<PlayerQuickJoinSceneReq>(OnQuickJoin);
            server.Register<PlayerLeaveSceneReq>((s, r) => Leave(s, 0));
            server.Register<PlayerChangeSceneBriefInfoReq>(OnChangeBrief);
            server.Register<OpenDancePositionReq>(OnOpenSeat);
            server.Register<CloseDancePositionReq>(OnCloseSeat);
            server.Register<PlayerChangeMusicReq>(OnChangeMusic);
            server.Register<PlayerChangeStateInSceneReq>(OnChangeState);
            server.Register<HastenToReadyReq>(OnHasten);
            server.Register<PlayerStartReq>(OnStart);
            server.Register<TeamOperationReq>(OnTeam);
            server.Register<ReportRoundInfoReq>(OnReportRound);
            server.Register<PlayerIsInvitedJoinSceneReqNtfRsp>(OnInviteAnswer);
        }

        public RoomData RoomOf(ClientSession session)
        {
            return Rooms.Find(r => r.Members.Exists(m => m.Session == session));
        }

        private void OnJoin(ClientSession session, PlayerJoinSceneReq req)
        {
            if (req.sceneType == (int)ESceneTypeDef.DanceLobby)
            {
                if (!m_Lobby.Contains(session))
                {
                    m_Lobby.Add(session);
                }
                session.Send(new PlayerJoinSceneRsp { sceneType = req.sceneType });
                return;
            }
            RoomData room = Rooms.Find(r => r.Index == req.sceneId);
            ErrorID error = room == null ? ErrorID.SceneDontExist : room.Password != (req.password ?? string.Empty) ? ErrorID.PasswordIsNotRight : ErrorID.Success;
            if (error != ErrorID.Success)
            {
                session.Send(new PlayerJoinSceneReqFailRsp { errorCode = error, req = req });
                return;
            }
            Join(session, room, req);
        }

        public void Join(ClientSession session, RoomData room, PlayerJoinSceneReq req)
        {
            int seat = room.FreeSeat();
            bool lookOn = req != null && req.status == (int)Player.EStatus.FineArts_Lookon;
            if (seat < 0 && !lookOn || room.State > EDanceSceneState.Waiting)
            {
                session.Send(new PlayerJoinSceneReqFailRsp { errorCode = room.State > EDanceSceneState.Waiting ? ErrorID.AlreadyInGame : ErrorID.SceneIsFullOfStatus, req = req ?? new PlayerJoinSceneReq { sceneId = room.Index, status = (int)Player.EStatus.FineArts_PlayerWithoutPrepare } });
                return;
            }
            m_Lobby.Remove(session);
            RoomMember member = new RoomMember { Session = session, Status = lookOn ? EDanceScenePlayerStatus.Audiance : EDanceScenePlayerStatus.Dancer, Position = Math.Max(seat, 0) };
            room.SendAll(new PlayerJoinSceneNtf { sceneId = room.Index, playerInfo = room.Detail(member, m_Server.Data) });
            room.Members.Add(member);
            SceneDetailInfo detail = new SceneDetailInfo { briefInfo = room.Brief() };
            foreach (RoomMember m in room.Members)
            {
                detail.listPlayerInfo.Add(room.Detail(m, m_Server.Data));
            }
            session.Send(new PlayerJoinSceneRsp { sceneType = (int)ESceneTypeDef.DanceScene, status = (int)member.Status, sceneInfo = detail });
        }

        private void OnList(ClientSession session, SceneBriefInfoListReq req)
        {
            List<RoomData> rooms = Rooms.FindAll(r => r.Ended == null && req.listConds.TrueForAll(c => c.param == 0
                || c.conditon == (int)EDanceSceneListFilterCond.Mode && (int)r.Info.mode == c.param
                || c.conditon == (int)EDanceSceneListFilterCond.State && (c.param == (int)EDanceSceneState.Waiting ? r.State <= EDanceSceneState.Waiting : (int)r.State == c.param)));
            int pages = Math.Max(1, (rooms.Count + PageSize - 1) / PageSize);
            int page = Math.Min(Math.Max(req.page, 1), pages);
            SceneBriefInfoListRsp rsp = new SceneBriefInfoListRsp { lobbySceneType = (int)ESceneTypeDef.DanceLobby, curPageIndex = page, totalPageCount = pages };
            for (int i = (page - 1) * PageSize; i < Math.Min(rooms.Count, page * PageSize); i++)
            {
                rsp.listSceneInfo.Add(rooms[i].Brief());
            }
            session.Send(rsp);
        }

        private void OnCreate(ClientSession session, PlayerCreateSceneReq req)
        {
            string name = req.sceneName ?? string.Empty;
            string pwd = req.password ?? string.Empty;
            ErrorID error = name.Length == 0 ? ErrorID.SceneNameIsEmpty : name.Length > 16 ? ErrorID.SceneNameIsTooLong : pwd.Length > 6 ? ErrorID.ScenePwdIsTooLong
                : !pwd.All(char.IsDigit) ? ErrorID.ScenePwdInvalid : session.Role == null || RoomOf(session) != null ? ErrorID.CreateSceneFailed : ErrorID.Success;
            session.Send(new PlayerCreateSceneRsp { errorCode = error });
            if (error == ErrorID.Success)
            {
                RoomData room = new RoomData { Index = ++m_NextIndex, Name = name, Password = pwd };
                Rooms.Add(room);
                Join(session, room, null);
            }
        }

        private void OnTryJoin(ClientSession session, PlayerTryJoinSceneReq req)
        {
            RoomData room = Rooms.Find(r => r.Index == req.sceneIndex);
            if (room == null)
            {
                session.Send(new PlayerTryJoinSceneRsp { error = ErrorID.SceneDontExist });
            }
            else if (room.Password.Length > 0)
            {
                session.Send(new RequirePwdNtf { sceneId = room.Index });
            }
            else
            {
                Join(session, room, new PlayerJoinSceneReq { sceneType = (int)ESceneTypeDef.DanceScene, sceneId = room.Index, status = (int)Player.EStatus.FineArts_PlayerWithoutPrepare, os = req.os });
            }
        }

        private void OnQuickJoin(ClientSession session, PlayerQuickJoinSceneReq req)
        {
            RoomData room = Rooms.Find(r => r.Password.Length == 0 && r.State <= EDanceSceneState.Waiting && r.FreeSeat() >= 0);
            if (room == null)
            {
                session.Send(new PlayerQuickJoinSceneFailRsp { error = ErrorID.NoIdleScene });
                return;
            }
            Join(session, room, null);
        }

        /// The invitee's answer to an invitation: joins the inviter's room (while the inviter is still there and a
        /// seat is free) or tells the inviter of the refusal.
        private void OnInviteAnswer(ClientSession session, PlayerIsInvitedJoinSceneReqNtfRsp req)
        {
            RoomData room = Rooms.Find(r => r.Index == req.sceneId);
            RoomMember inviter = room == null ? null : room.Find(req.inviterPlayerId);
            if (!req.agreed)
            {
                inviter?.Session.Send(new PlayerRefuseInvitedJoinSceneReqRsp());
            }
            else if (inviter == null || room.FreeSeat() < 0 || room.State > EDanceSceneState.Waiting)
            {
                session.Send(new PlayerAgreeInvitedJoinSceneFailRsp { errorCode = inviter == null ? ErrorID.SceneDontExist : ErrorID.SceneIsFullOfStatus, inviterPlayerId = req.inviterPlayerId });
            }
            else
            {
                Join(session, room, null);
            }
        }

        /// Takes the role out of its room (told to all there, itself too) and passes the host on (to a dancer or the
        /// judge before the audience); type 3 is a kick.
        public void Leave(ClientSession session, int leaveType)
        {
            m_Lobby.Remove(session);
            RoomData room = RoomOf(session);
            if (room == null)
            {
                return;
            }
            RoomMember member = room.Members.Find(m => m.Session == session);
            room.SendAll(new PlayerLeaveSceneNtf { sceneId = room.Index, leavePlayerId = member.RoleId, leaveSceneType = leaveType });
            bool host = member == room.Host;
            room.Members.Remove(member);
            if (room.Members.Count == 0)
            {
                Rooms.Remove(room);
            }
            else if (host)
            {
                RoomMember next = room.Members.Find(m => m.Status != EDanceScenePlayerStatus.Audiance) ?? room.Host;
                room.Members.Remove(next);
                room.Members.Insert(0, next);
                RoomStatusModule.Notify(room, next);
            }
            if (room.Members.Count > 0 && room.State == EDanceSceneState.Playing && room.Dancers().TrueForAll(d => d.State == EDanceScenePlayerState.ToEnd))
            {
                EndStage(room, room.Dancers());
            }
        }

        private bool IsHost(ClientSession session, out RoomData room)
        {
            room = RoomOf(session);
            return room != null && room.Host.Session == session;
        }

        private void OnChangeBrief(ClientSession session, PlayerChangeSceneBriefInfoReq req)
        {
            RoomData room;
            string name = req.sceneName ?? string.Empty;
            string pwd = req.newPwd ?? string.Empty;
            ErrorID error = !IsHost(session, out room) ? ErrorID.SceneIsNotValid : name.Length == 0 ? ErrorID.SceneNameIsEmpty : name.Length > 16 ? ErrorID.SceneNameIsTooLong
                : pwd.Length > 6 ? ErrorID.ScenePwdIsTooLong : !pwd.All(char.IsDigit) ? ErrorID.ScenePwdInvalid : ErrorID.Success;
            if (error != ErrorID.Success)
            {
                session.Send(new PlayerChangeSceneBriefInfoFailRsp { error = error });
                return;
            }
            room.Name = name;
            room.Password = pwd;
            room.SendAll(new PlayerChangeSceneBriefInfoNtf { req = req });
        }

        private void OnOpenSeat(ClientSession session, OpenDancePositionReq req)
        {
            RoomData room;
            ErrorID error = !IsHost(session, out room) || req.pos < 0 || req.pos >= RoomData.SeatCount ? ErrorID.SceneIsNotValid : !room.Closed[req.pos] ? ErrorID.DancePostionAlreadyOpened : ErrorID.Success;
            session.Send(new OpenDancePositionRsp { error = error });
            if (error == ErrorID.Success)
            {
                room.Closed[req.pos] = false;
                room.SendAll(new OpenDancePositionNtf { pos = req.pos });
            }
        }

        /// Closes an empty seat; on a taken seat the host kicks its dancer out and the seat stays open.
        private void OnCloseSeat(ClientSession session, CloseDancePositionReq req)
        {
            RoomData room;
            ErrorID error = !IsHost(session, out room) || req.pos < 0 || req.pos >= RoomData.SeatCount ? ErrorID.SceneIsNotValid : room.Closed[req.pos] ? ErrorID.DancePostionAlreadyClosed : ErrorID.Success;
            RoomMember dancer = error == ErrorID.Success ? room.AtSeat(req.pos) : null;
            if (dancer != null && dancer.Session == session)
            {
                error = ErrorID.SceneIsNotValid;
            }
            session.Send(new CloseDancePositionRsp { error = error });
            if (error != ErrorID.Success)
            {
                return;
            }
            if (dancer != null)
            {
                dancer.Session.Send(new PlayerIsKickedInSceneNtf { kickedPlayerId = dancer.RoleId });
                Leave(dancer.Session, (int)ESceneLeaveType.KickRole);
                return;
            }
            room.Closed[req.pos] = true;
            room.SendAll(new CloseDancePositionNtf { pos = req.pos });
        }

        private void OnChangeMusic(ClientSession session, PlayerChangeMusicReq req)
        {
            RoomData room;
            if (IsHost(session, out room) && req.info != null)
            {
                room.Info = req.info;
                room.SendAll(new PlayerChangeMusicNtf { info = req.info, championInfo = SongModule.Of(m_Server).Champion(req.info) });
            }
        }

        private void OnChangeState(ClientSession session, PlayerChangeStateInSceneReq req)
        {
            RoomData room = RoomOf(session);
            if (room == null)
            {
                session.Send(new PlayerChangeStateInSceneFailRsp { error = ErrorID.PlayerIsNotInScene });
                return;
            }
            RoomMember member = room.Members.Find(m => m.Session == session);
            member.State = (EDanceScenePlayerState)req.state;
            room.SendAll(new PlayerChangeStateInSceneNtf { playerId = member.RoleId, state = req.state });
            List<RoomMember> dancers = room.Dancers();
            if (room.State == EDanceSceneState.Preparing && dancers.TrueForAll(d => d.State == EDanceScenePlayerState.ToStart))
            {
                room.State = EDanceSceneState.Playing;
                room.SendAll(new StartStageNtf());
            }
            else if (room.State == EDanceSceneState.Playing && dancers.TrueForAll(d => d.State == EDanceScenePlayerState.ToEnd))
            {
                EndStage(room, dancers);
            }
        }

        private void OnHasten(ClientSession session, HastenToReadyReq req)
        {
            RoomData room;
            if (IsHost(session, out room))
            {
                room.Members.FindAll(m => m.Session != session && m.State != EDanceScenePlayerState.Ready).ForEach(m => m.Session.Send(new HastenToReadyNtf()));
            }
        }

        /// Starts when every dancer but the host is ready and, if any dancer has a team, both teams are the same size;
        /// a random song (0) is drawn from the songs in use (Flag 2 of MusicStaticData).
        private void OnStart(ClientSession session, PlayerStartReq req)
        {
            RoomData room;
            List<RoomMember> dancers = IsHost(session, out room) ? room.Dancers() : new List<RoomMember>();
            bool teams = dancers.Exists(d => d.Team != TeamId.None);
            ErrorID error = room == null || room.Host.Session != session ? ErrorID.SceneIsNotValid
                : dancers.Exists(d => d.Session != session && d.State != EDanceScenePlayerState.Ready) ? ErrorID.NotAllReady
                : teams && (dancers.FindAll(d => d.Team == TeamId.Team1).Count != dancers.FindAll(d => d.Team == TeamId.Team2).Count || dancers.Exists(d => d.Team == TeamId.None)) ? ErrorID.TeamNotReady : ErrorID.Success;
            if (error != ErrorID.Success)
            {
                session.Send(new PlayerStartFailRsp { error = error });
                return;
            }
            room.State = EDanceSceneState.Preparing;
            dancers.ForEach(d => { d.Mark = 0; d.Ranks.Clear(); d.Rounds.Clear(); });
            DanceSceneMutableInfo info = room.Info;
            List<Dictionary<string, string>> songs = ActivityModule.Table("MusicStaticData").FindAll(r => r["Flag"] == "2");
            room.Stage = info.musicId != 0 || songs.Count == 0 ? info : new DanceSceneMutableInfo { musicId = int.Parse(songs[s_Random.Next(songs.Count)]["MusicId"]), mode = info.mode, difficulty = info.difficulty, backgroundId = info.backgroundId, playWay = info.playWay, playCheckCode = info.playCheckCode };
            room.SendAll(new PrepareStartNtf { musicId = room.Stage.musicId, mode = room.Stage.mode, bgId = room.Stage.backgroundId, stage = StageData(room.Stage) });
        }

        private void OnReportRound(ClientSession session, ReportRoundInfoReq req)
        {
            RoomData room = RoomOf(session);
            RoomMember member = room == null ? null : room.Members.Find(m => m.Session == session);
            if (member == null || room.State != EDanceSceneState.Playing)
            {
                return;
            }
            member.Mark += req.mark;
            foreach (ModeRoundInfo info in req.listInfo)
            {
                member.Ranks[info.rank] = (member.Ranks.ContainsKey(info.rank) ? member.Ranks[info.rank] : 0) + 1;
                member.Rounds.Add(info.rank);
                // A Super Idol hold's middle beats count Perfect (LyricMatchMark), a Bubble press's its first rank
                // (OsuMatchMark); then its end counts.
                KaraokeModeRoundInfo karaoke = info as KaraokeModeRoundInfo;
                BubbleModeRoundInfo bubble = info as BubbleModeRoundInfo;
                if (karaoke != null && (karaoke.opera == EKaraokeOpera.LongSingleDirection || karaoke.opera == EKaraokeOpera.LongDoubleDirection))
                {
                    member.Rounds.AddRange(Enumerable.Repeat(ERoundRank.Perfect, karaoke.midRankCount));
                    member.Rounds.Add(karaoke.endRank);
                }
                else if (bubble != null && (bubble.opera == EBubbleOpera.LongClickDown || bubble.opera == EBubbleOpera.LongSlip))
                {
                    member.Rounds.AddRange(Enumerable.Repeat(bubble.rank, bubble.midRankCount));
                    member.Rounds.Add(bubble.endRank);
                }
            }
            room.SendAll(new SyncRoundMarkNtf { id = member.RoleId, mark = req.mark, totalMark = member.Mark, listInfo = req.listInfo });
        }

        /// The results: each dancer's mark and rank counts, a grade from the mean rank of its rounds (all
        /// Perfect SSS, all Miss or none D) and the experience it gives; the room waits again, each member's wait
        /// state told to all in a wait room (its clients keep the states they are told).
        private void EndStage(RoomData room, List<RoomMember> dancers)
        {
            EndStageNtf ntf = new EndStageNtf();
            foreach (RoomMember d in dancers.OrderByDescending(d => d.Mark))
            {
                int rounds = d.Ranks.Values.Sum();
                int ranks = d.Ranks.Sum(kv => (int)kv.Key * kv.Value);
                EDanceGrade grade = EDanceGrade.D + (rounds == 0 ? 0 : (int)Math.Round(6.0 * ranks / (4 * rounds)));
                EndStagePlayerInfo player = new EndStagePlayerInfo { id = d.RoleId, mark = d.Mark, grade = grade, exp = LevelModule.Danced(d.Session, grade) };
                for (ERoundRank rank = ERoundRank.Miss; rank < ERoundRank.Max; rank++)
                {
                    player.dictRankNum[rank] = d.Ranks.ContainsKey(rank) ? d.Ranks[rank] : 0;
                }
                // As the client's marks count them (MatchMarkBase.CollectBeatRank): a combo runs while no beat is a
                // Miss or Bad, a Perfect streak while each is Perfect; the results show the longest of each.
                int combo = 0, perfects = 0;
                foreach (ERoundRank rank in d.Rounds)
                {
                    combo = rank != ERoundRank.Miss && rank != ERoundRank.Bad ? combo + 1 : 0;
                    perfects = rank == ERoundRank.Perfect ? perfects + 1 : 0;
                    player.comboNum = Math.Max(player.comboNum, combo);
                    player.continuePerfectNum = Math.Max(player.continuePerfectNum, perfects);
                }
                ntf.listPlayer.Add(player);
            }
            foreach (TeamId team in dancers.Select(d => d.Team).Where(t => t != TeamId.None).Distinct().OrderByDescending(t => dancers.Where(d => d.Team == t).Sum(d => d.Mark)))
            {
                ntf.listTeam.Add(new EndStageTeamInfo { teamId = team });
            }
            StageEnded?.Invoke(room, dancers);
            room.State = EDanceSceneState.Waiting;
            room.Members.ForEach(m => m.State = EDanceScenePlayerState.Wait);
            (room.Ended ?? room.SendAll)(ntf);
            if (room.Ended == null)
            {
                room.Members.ForEach(m => room.SendAll(new PlayerChangeStateInSceneNtf { playerId = m.RoleId, state = (int)m.State }));
            }
        }

        /// The stage file of the song and mode, as the game ships it (Res/Stage/{musicId}_{mode}.txt).
        public static byte[] StageData(DanceSceneMutableInfo info)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Res", "Stage", info.musicId + "_" + info.mode + ".txt");
            return File.Exists(file) ? File.ReadAllBytes(file) : null;
        }

        private void OnTeam(ClientSession session, TeamOperationReq req)
        {
            RoomData room = RoomOf(session);
            RoomMember member = room == null ? null : room.Find(req.roleId != 0 ? req.roleId : session.Role.RoleId);
            TeamId target = req.opCode == TeamOpCode.JoinTeam1 ? TeamId.Team1 : req.opCode == TeamOpCode.JoinTeam2 ? TeamId.Team2 : TeamId.None;
            ErrorID error = member == null || member.Status != EDanceScenePlayerStatus.Dancer ? (req.opCode == TeamOpCode.LeaveTeam ? ErrorID.LeaveTeamFailed : ErrorID.JoinTeamFailed)
                : member.Session != session && room.Host.Session != session ? ErrorID.JoinTeamFailed
                : target != TeamId.None && room.Dancers().FindAll(d => d.Team == target).Count >= RoomData.SeatCount / 2 ? ErrorID.JoinTeamFailed : ErrorID.Success;
            session.Send(new TeamOperationRsp { errCode = error });
            if (error != ErrorID.Success)
            {
                return;
            }
            member.Team = target;
            SendTeams(room);
        }

        public void SendTeams(RoomData room)
        {
            foreach (TeamId team in new[] { TeamId.None, TeamId.Team1, TeamId.Team2 })
            {
                TeamStateNtf ntf = new TeamStateNtf { teamId = team };
                room.Dancers().FindAll(d => d.Team == team).ForEach(d => ntf.roleIds.Add(d.RoleId));
                room.SendAll(ntf);
            }
        }
    }
}
