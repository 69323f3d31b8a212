using System;
using System.Collections.Generic;
using System.Linq;
using Protocols;
using Protocols.Error;

namespace GameServer
{
    /// The wedding hall and the couples' wedding rooms: the list by pages, create (one room a couple in love, not
    /// yet married), join (by number, with a password, as audience when the guest places are taken, the couple's
    /// own room), leave, and in a room the password, the guests' status, kick, fireworks, proposing (the groom
    /// only, with the bride there) and the ceremony, which starts when the bride agrees. The scene requests of
    /// roles that are not in the hall or a wedding room go on to RoomModule.
    public class WeddingModule
    {
        public const int PageSize = 6;
        private static readonly Dictionary<Server, WeddingModule> s_Modules = new Dictionary<Server, WeddingModule>();
        private readonly Server m_Server;
        private readonly List<ClientSession> m_Hall = new List<ClientSession>();
        private int m_NextIndex;

        public readonly List<WeddingRoom> Rooms = new List<WeddingRoom>();

        public static WeddingModule Of(Server server)
        {
            return s_Modules[server];
        }

        public WeddingModule(Server server)
        {
            m_Server = server;
            s_Modules[server] = this;
            CoupleSetting setting = server.Data.SystemSetting.coupleSetting;
            setting.freeFireworkCostItemId = 5010;
            setting.normalFireworkCostItemId = 5011;
            setting.normalFireworkCostItemCount = 1;
            setting.advanceFireworkCostItemId = 5012;
            setting.advanceFireworkCostItemCount = 1;
            setting.createWeddingSceneItemId = 5013;
            server.SessionClosed += session => Leave(session);
            Before<PlayerJoinSceneReq>(OnJoin);
            Before<SceneBriefInfoListReq>(OnList);
            Before<PlayerTryJoinSceneReq>(OnTryJoin);
            Before<PlayerCreateSceneReq>(OnCreate);
            Before<PlayerLeaveSceneReq>((session, req) => { Leave(session); return false; });
            Before<PlayerChangeSceneBriefInfoReq>(OnChangeBrief);
            Before<PlayerChangeStatusReq>(OnChangeStatus);
            Before<PlayerKickPlayerInSceneReq>(OnKick);
            Before<PlayerApplyForMarryReq>(OnApplyMarry);
            Action<ClientSession, ProtoBody> answer = server.HandlerOf<PlayerAnswerApplyForMarryReq>();
            server.Register<PlayerAnswerApplyForMarryReq>((session, req) => { answer(session, req); StartCeremony(session); });
            server.Register<PlayerJoinMyWeddingSceneReq>(OnJoinMine);
            server.Register<FireworksReq>(OnFireworks);
            Before<PlayerInvitePlayerJoinSceneReq>(OnInvite);
            Before<PlayerIsInvitedJoinSceneReqNtfRsp>(OnInviteAnswer);
            Action<ClientSession, ProtoBody> breakUp = server.HandlerOf<PlayerBreakUpCoupleReq>();
            server.Register<PlayerBreakUpCoupleReq>((session, req) => { breakUp(session, req); RemoveBrokenUp(); });
            Action<ClientSession, ProtoBody> divorceNow = server.HandlerOf<PlayerBreakUpMarryNowReq>();
            server.Register<PlayerBreakUpMarryNowReq>((session, req) => { divorceNow(session, req); RemoveBrokenUp(); });
        }

        /// A room whose couple broke up goes; those in it are told.
        private void RemoveBrokenUp()
        {
            foreach (WeddingRoom room in Rooms.FindAll(r => !r.Couple.Together))
            {
                Rooms.Remove(room);
                room.SendAll(new WeddingSceneBreakUpCoupleDestoryNtf());
            }
        }

        /// The couple or a guest invites an online role in no room; the invitee who agrees comes in as a guest.
        private bool OnInvite(ClientSession session, PlayerInvitePlayerJoinSceneReq req)
        {
            WeddingRoom room = RoomOf(session);
            if (room == null)
            {
                return false;
            }
            ClientSession invitee = m_Server.SessionOf(req.inviteePlayerId);
            if (room.State != EWeddingSceneState.Idle || invitee == null || !invitee.Role.Online || RoomOf(invitee) != null || RoomModule.Of(m_Server).RoomOf(invitee) != null)
            {
                session.Send(new PlayerInvitePlayerJoinSceneFailRsp());
                return true;
            }
            invitee.Send(new PlayerInvitePlayerJoinSceneReqNtf { inviterInfo = ChatModule.BaseInfo(session.Role), targetSceneId = room.Index, targetSceneName = room.Name, targetSceneIndex = room.Index, targetSceneType = (int)ESceneTypeDef.WeddingScene });
            return true;
        }

        private bool OnInviteAnswer(ClientSession session, PlayerIsInvitedJoinSceneReqNtfRsp req)
        {
            WeddingRoom room = Rooms.Find(r => r.Index == req.sceneId && r.Find(req.inviterPlayerId) != null);
            if (room == null)
            {
                return false;
            }
            if (!req.agreed)
            {
                room.Find(req.inviterPlayerId).Send(new PlayerRefuseInvitedJoinSceneReqRsp());
                return true;
            }
            Join(session, room, new PlayerJoinSceneReq { sceneId = room.Index });
            return true;
        }

        private void Before<T>(Func<ClientSession, T, bool> handler) where T : ProtoBody
        {
            Action<ClientSession, ProtoBody> next = m_Server.HandlerOf<T>();
            m_Server.Register<T>((session, req) =>
            {
                if (!handler(session, req))
                {
                    next(session, req);
                }
            });
        }

        public WeddingRoom RoomOf(ClientSession session)
        {
            return Rooms.Find(r => r.Members.ContainsKey(session));
        }

        private static bool IsCouple(EWeddingScenePlayerStatus status)
        {
            return status == EWeddingScenePlayerStatus.Groom || status == EWeddingScenePlayerStatus.Bride;
        }

        private bool OnJoin(ClientSession session, PlayerJoinSceneReq req)
        {
            if (req.sceneType == (int)ESceneTypeDef.WeddingLobby)
            {
                Leave(session);
                m_Hall.Add(session);
                session.Send(new PlayerJoinSceneRsp { sceneType = req.sceneType });
                return true;
            }
            if (req.sceneType != 0 || !m_Hall.Contains(session))
            {
                m_Hall.Remove(session);
                return false;
            }
            WeddingRoom room = Rooms.Find(r => r.Index == req.sceneId);
            ErrorID error = room == null ? ErrorID.SceneDontExist : room.Password != (req.password ?? string.Empty) ? ErrorID.PasswordIsNotRight : ErrorID.Success;
            if (error != ErrorID.Success)
            {
                session.Send(new PlayerJoinSceneReqFailRsp { errorCode = error, req = req });
                return true;
            }
            Join(session, room, req);
            return true;
        }

        /// The couple come in as groom and bride, the others as guests while there are places, else (or when they
        /// ask, join type 5) as audience.
        private void Join(ClientSession session, WeddingRoom room, PlayerJoinSceneReq req)
        {
            ulong roleId = session.Role.RoleId;
            EWeddingScenePlayerStatus status = roleId == room.Couple.MaleId ? EWeddingScenePlayerStatus.Groom : roleId == room.Couple.FemaleId ? EWeddingScenePlayerStatus.Bride
                : req.status == (int)EPlayerSubJoinType.Audiance ? EWeddingScenePlayerStatus.Audiance : EWeddingScenePlayerStatus.Guest;
            ErrorID error = room.State != EWeddingSceneState.Idle ? ErrorID.Couple_CeremonyStarted
                : status == EWeddingScenePlayerStatus.Guest && room.Count(WeddingRoom.IsGuest) >= WeddingRoom.MaxGuests ? ErrorID.OverMaxStatusCount
                : status == EWeddingScenePlayerStatus.Audiance && room.Count(s => s == status) >= WeddingRoom.MaxAudiance ? ErrorID.SceneIsFull : ErrorID.Success;
            if (error != ErrorID.Success)
            {
                session.Send(new PlayerJoinSceneReqFailRsp { errorCode = error, req = req });
                return;
            }
            m_Hall.Remove(session);
            room.Members[session] = status;
            room.SendAll(new PlayerJoinSceneNtf { sceneId = room.Index, playerInfo = room.Detail(session, m_Server.Data) }, session);
            SceneDetailInfo detail = new SceneDetailInfo { briefInfo = room.Brief(m_Server.Data) };
            foreach (ClientSession member in room.Members.Keys)
            {
                detail.listPlayerInfo.Add(room.Detail(member, m_Server.Data));
            }
            session.Send(new PlayerJoinSceneRsp { sceneType = (int)ESceneTypeDef.WeddingScene, status = (int)status, sceneInfo = detail });
        }

        /// Takes the role out of the hall and of its wedding room (told to those left there); a room whose
        /// ceremony is over goes when the last one leaves.
        public void Leave(ClientSession session)
        {
            m_Hall.Remove(session);
            WeddingRoom room = RoomOf(session);
            if (room == null)
            {
                return;
            }
            room.Members.Remove(session);
            room.SendAll(new PlayerLeaveSceneNtf { sceneId = room.Index, leavePlayerId = session.Role.RoleId });
            if (room.Members.Count == 0 && room.State != EWeddingSceneState.Idle)
            {
                Rooms.Remove(room);
            }
        }

        private bool OnList(ClientSession session, SceneBriefInfoListReq req)
        {
            if (!m_Hall.Contains(session))
            {
                return false;
            }
            int pages = Math.Max(1, (Rooms.Count + PageSize - 1) / PageSize);
            int page = Math.Min(Math.Max(req.page, 1), pages);
            SceneBriefInfoListRsp rsp = new SceneBriefInfoListRsp { lobbySceneType = (int)ESceneTypeDef.WeddingLobby, curPageIndex = page, totalPageCount = pages };
            rsp.listSceneInfo.AddRange(Rooms.Skip((page - 1) * PageSize).Take(PageSize).Select(r => (SceneBriefInfoNtf)r.Brief(m_Server.Data)));
            session.Send(rsp);
            return true;
        }

        private bool OnTryJoin(ClientSession session, PlayerTryJoinSceneReq req)
        {
            if (!m_Hall.Contains(session))
            {
                return false;
            }
            WeddingRoom room = Rooms.Find(r => r.Index == req.sceneIndex);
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
                Join(session, room, new PlayerJoinSceneReq { sceneId = room.Index, os = req.os });
            }
            return true;
        }

        private void OnJoinMine(ClientSession session, PlayerJoinMyWeddingSceneReq req)
        {
            CoupleRecord couple = m_Server.Data.CoupleOf(session.Role.RoleId);
            WeddingRoom room = couple == null ? null : Rooms.Find(r => r.Couple == couple);
            if (room == null)
            {
                session.Send(new PlayerJoinSceneReqFailRsp { errorCode = ErrorID.Couple_NotExistsWeddingRoom, req = new PlayerJoinSceneReq() });
                return;
            }
            Join(session, room, new PlayerJoinSceneReq { sceneId = room.Index });
        }

        private bool OnCreate(ClientSession session, PlayerCreateSceneReq req)
        {
            if (req.sceneType != (int)ESceneTypeDef.WeddingScene)
            {
                return false;
            }
            CoupleRecord couple = m_Server.Data.CoupleOf(session.Role.RoleId);
            string pwd = req.password ?? string.Empty;
            ErrorID error = couple == null ? ErrorID.Couple_NoCoupleInfo : couple.State != (int)CoupleState.InLove ? ErrorID.Couple_AlreadyMarried
                : Rooms.Exists(r => r.Couple == couple) ? ErrorID.Couple_HasWeddingRoom
                : pwd.Length > 6 ? ErrorID.ScenePwdIsTooLong : !pwd.All(char.IsDigit) ? ErrorID.ScenePwdInvalid : ErrorID.Success;
            if (error == ErrorID.Success)
            {
                Rooms.Add(new WeddingRoom { Index = ++m_NextIndex, Name = req.sceneName, Password = pwd, Couple = couple });
            }
            session.Send(new PlayerCreateSceneRsp { errorCode = error });
            return true;
        }

        private bool OnChangeBrief(ClientSession session, PlayerChangeSceneBriefInfoReq req)
        {
            WeddingRoom room = RoomOf(session);
            if (room == null)
            {
                return false;
            }
            string pwd = req.newPwd ?? string.Empty;
            ErrorID error = !IsCouple(room.Members[session]) ? ErrorID.SceneIsNotValid : pwd.Length > 6 ? ErrorID.ScenePwdIsTooLong : !pwd.All(char.IsDigit) ? ErrorID.ScenePwdInvalid : ErrorID.Success;
            if (error != ErrorID.Success)
            {
                session.Send(new PlayerChangeSceneBriefInfoFailRsp { error = error });
                return true;
            }
            room.Password = pwd;
            room.SendAll(new PlayerChangeSceneBriefInfoNtf { req = req });
            return true;
        }

        /// The groom or the bride sets a guest's status: a groomsman (a man) and a bridesmaid (a woman), one each,
        /// guests up to the church's places, or audience.
        private bool OnChangeStatus(ClientSession session, PlayerChangeStatusReq req)
        {
            WeddingRoom room = RoomOf(session);
            if (room == null)
            {
                return false;
            }
            ClientSession who = room.Find(req.targetPlayerId);
            EWeddingScenePlayerStatus status = (EWeddingScenePlayerStatus)req.status;
            EWeddingScenePlayerStatus now = who == null ? EWeddingScenePlayerStatus.None : room.Members[who];
            bool fits = (WeddingRoom.IsGuest(status) || status == EWeddingScenePlayerStatus.Audiance) && (WeddingRoom.IsGuest(now) || now == EWeddingScenePlayerStatus.Audiance)
                && (status != EWeddingScenePlayerStatus.Bridesmaid || who.Role.Sex == ESex.Female) && (status != EWeddingScenePlayerStatus.Groomsman || who.Role.Sex == ESex.Male);
            ErrorID error = !IsCouple(room.Members[session]) ? ErrorID.TransStatusFail : who == null ? ErrorID.PlayerIsNotInScene
                : room.State != EWeddingSceneState.Idle ? ErrorID.Couple_CeremonyStarted : !fits ? ErrorID.StatusIsNotValid : now == status ? ErrorID.AlreadyHasStatus
                : WeddingRoom.IsGuest(status) && !WeddingRoom.IsGuest(now) && room.Count(WeddingRoom.IsGuest) >= WeddingRoom.MaxGuests
                    || status != EWeddingScenePlayerStatus.Guest && room.Count(s => s == status) >= (status == EWeddingScenePlayerStatus.Audiance ? WeddingRoom.MaxAudiance : 1) ? ErrorID.OverMaxStatusCount : ErrorID.Success;
            if (error != ErrorID.Success)
            {
                session.Send(new PlayerChangeStatusFailRsp { error = error, req = req });
                return true;
            }
            room.Members[who] = status;
            room.SendAll(new PlayerChangeStatusNtf { playerId = req.targetPlayerId, status = req.status });
            return true;
        }

        private bool OnKick(ClientSession session, PlayerKickPlayerInSceneReq req)
        {
            WeddingRoom room = RoomOf(session);
            if (room == null)
            {
                return false;
            }
            ClientSession who = room.Find(req.kickedPlayerId);
            ErrorID error = !IsCouple(room.Members[session]) ? ErrorID.CantKickInCurState : who == null ? ErrorID.KickedIsNotInScene
                : IsCouple(room.Members[who]) || room.State != EWeddingSceneState.Idle ? ErrorID.CantKickInCurState : ErrorID.Success;
            if (error != ErrorID.Success)
            {
                session.Send(new PlayerKickPlayerInSceneFailRsp { errorCode = error });
                return true;
            }
            who.Send(new PlayerIsKickedInSceneNtf { kickedPlayerId = req.kickedPlayerId });
            room.SendAll(new PlayerLeaveSceneNtf { sceneId = room.Index, leavePlayerId = req.kickedPlayerId, leaveSceneType = (int)ESceneLeaveType.KickRole });
            room.Members.Remove(who);
            return true;
        }

        /// In a wedding room only the groom proposes, with the bride there, before the ceremony; CoupleModule
        /// does the rest.
        private bool OnApplyMarry(ClientSession session, PlayerApplyForMarryReq req)
        {
            WeddingRoom room = RoomOf(session);
            if (room == null)
            {
                return false;
            }
            ErrorID error = room.Members[session] != EWeddingScenePlayerStatus.Groom ? ErrorID.Couple_OnlyGroom : room.State != EWeddingSceneState.Idle ? ErrorID.Couple_CeremonyStarted
                : room.Find(room.Couple.FemaleId) == null ? ErrorID.Couple_TargetNotInWeddingScene : ErrorID.Success;
            if (error == ErrorID.Success)
            {
                return false;
            }
            session.Send(new PlayerApplyForMarryRsp { rsp = new PlayerApplyForCoupleRsp { errorCode = error } });
            return true;
        }

        private void StartCeremony(ClientSession session)
        {
            WeddingRoom room = RoomOf(session);
            if (room != null && room.State == EWeddingSceneState.Idle && room.Couple.State == (int)CoupleState.Married)
            {
                room.State = EWeddingSceneState.InCeremony;
                room.SendAll(new WeddingSceneStartCeremonyNtf());
            }
        }

        /// A firework costs its item (the free one nothing) and is shown to all in the room.
        private void OnFireworks(ClientSession session, FireworksReq req)
        {
            WeddingRoom room = RoomOf(session);
            CoupleSetting setting = m_Server.Data.SystemSetting.coupleSetting;
            int itemId = req.level == EFireWorkLevel.Advance ? setting.advanceFireworkCostItemId : req.level == EFireWorkLevel.Normal ? setting.normalFireworkCostItemId : setting.freeFireworkCostItemId;
            int count = req.level == EFireWorkLevel.Advance ? setting.advanceFireworkCostItemCount : req.level == EFireWorkLevel.Normal ? setting.normalFireworkCostItemCount : setting.freeFireworkCostItemCount;
            GridItem item = ItemModule.Find(session.Role, itemId);
            ErrorID error = room == null ? ErrorID.PlayerIsNotInScene : count > 0 && (item == null || item.Count < count) ? ErrorID.ItemNotEnough : ErrorID.Success;
            if (error != ErrorID.Success)
            {
                session.Send(new FireworksFailRsp { error = error, req = req });
                return;
            }
            if (count > 0)
            {
                ItemModule.Take(session, itemId, count);
            }
            room.SendAll(new FireworksNtf { playerId = session.Role.RoleId, req = req });
        }
    }
}
