using System;
using System.Collections.Generic;
using Protocols;
using Protocols.Error;

namespace GameServer
{
    /// Couples: express love and the answer, the couple board (info, messages in pages, bless, oath), breaking up,
    /// divorce and taking it back. Keeps the couples, the pending applications and each couple's messages.
    public class CoupleModule
    {
        public const int PageSize = 5;
        public const int MaxMessages = 20;
        public const uint DivorceCountDown = 3 * 24 * 3600;
        private readonly Server m_Server;
        private readonly HashSet<KeyValuePair<ulong, ulong>> m_Applies = new HashSet<KeyValuePair<ulong, ulong>>();
        private ulong m_NextId;
        private ulong m_NextMsgId;

        public CoupleModule(Server server)
        {
            m_Server = server;
            server.Register<PlayerApplyForCoupleReq>(OnApply);
            server.Register<PlayerAnswerApplyForCoupleReq>(OnAnswer);
            server.Register<PlayerGetCoupleInfoReq>(OnGetInfo);
            server.Register<PlayerGetCoupleMessageInfoReq>(OnGetMessages);
            server.Register<PlayerSendCoupleMessageInfoReq>(OnSendMessage);
            server.Register<PlayerBlessForCoupleReq>(OnBless);
            server.Register<PlayerChangeOathReq>(OnChangeOath);
            server.Register<PlayerBreakUpCoupleReq>(OnBreakUp);
            server.Register<PlayerBreakUpMarryReq>(OnDivorce);
            server.Register<PlayerGoBackBreakUpMarryReq>(OnCancelDivorce);
            server.Register<PlayerApplyForMarryReq>(OnApplyMarry);
            server.Register<PlayerAnswerApplyForMarryReq>(OnAnswerMarry);
            server.Register<PlayerBreakUpMarryNowReq>(OnDivorceNow);
        }

        private CoupleSetting Setting
        {
            get { return m_Server.Data.SystemSetting.coupleSetting; }
        }

        public CoupleRecord FindCouple(ulong id)
        {
            return m_Server.Data.Couples.Find(c => c.Id == id);
        }

        private RoleData Role(ulong id)
        {
            RoleData role;
            m_Server.Data.Roles.TryGetValue(id, out role);
            return role;
        }

        private Protocols.CoupleMsgItem AddMessage(CoupleRecord couple, RoleData sender, CoupleMsgType type, string msg)
        {
            RoleData receiver = Role(couple.LoverOf(sender.RoleId));
            Protocols.CoupleMsgItem item = new Protocols.CoupleMsgItem { MsgId = ++m_NextMsgId, SenderId = sender.RoleId, SenderName = sender.Name, Msg = msg, SendDate = DateTime.Now, MsgType = (int)type, ReceivePlayerId = receiver.RoleId, ReceivePlayerName = receiver.Name };
            couple.Messages.Insert(0, item);
            return item;
        }

        private void OnApply(ClientSession session, PlayerApplyForCoupleReq req)
        {
            RoleData target = Role(req.targetPlayerId);
            ErrorID error = ErrorID.Success;
            if (target == null || !target.Online)
                error = ErrorID.Couple_PlayerOffline;
            else if (m_Server.Data.CoupleOf(session.Role.RoleId) != null)
                error = ErrorID.Couple_NotSingle;
            else if (m_Server.Data.CoupleOf(target.RoleId) != null)
                error = ErrorID.Couple_TargetNotSingle;
            else if (target.Sex == session.Role.Sex)
                error = ErrorID.Couple_SameSex;
            else if (target.Settings.ContainsKey((byte)EPlayerSettingType.ApplyForCouple) && target.Settings[(byte)EPlayerSettingType.ApplyForCouple] == 0)
                error = ErrorID.Couple_PlayerSettingRefuse;
            else if (m_Applies.Contains(new KeyValuePair<ulong, ulong>(session.Role.RoleId, target.RoleId)))
                error = ErrorID.Couple_AlreadyApply;
            else if (!ActivityModule.Spend(session, m_Server.Data.SystemSetting.coupleSetting.applyCoupleItemId, 1))
                error = ErrorID.ItemNotEnough;
            else
                m_Applies.Add(new KeyValuePair<ulong, ulong>(session.Role.RoleId, target.RoleId));
            session.Send(new PlayerApplyForCoupleRsp { errorCode = error });
            if (error == ErrorID.Success)
            {
                m_Server.SendTo(target.RoleId, new PlayerApplyForCoupleNtf { applyPlayerId = session.Role.RoleId, applyPlayerName = session.Role.Name, applyMsg = req.applyMsg });
            }
        }

        private void OnAnswer(ClientSession session, PlayerAnswerApplyForCoupleReq req)
        {
            RoleData me = session.Role;
            RoleData applicant = Role(req.applyPlayerId);
            PlayerAnswerApplyForCoupleRsp rsp = new PlayerAnswerApplyForCoupleRsp { answerType = req.answerType, errorCode = ErrorID.Success };
            if (applicant == null || !m_Applies.Remove(new KeyValuePair<ulong, ulong>(applicant.RoleId, me.RoleId)))
                rsp.errorCode = ErrorID.Couple_NoCoupleInfo;
            else if (req.answerType == EAnswerType.Agree && (m_Server.Data.CoupleOf(me.RoleId) != null || m_Server.Data.CoupleOf(applicant.RoleId) != null))
                rsp.errorCode = m_Server.Data.CoupleOf(me.RoleId) != null ? ErrorID.Couple_NotSingle : ErrorID.Couple_TargetNotSingle;
            else if (req.answerType == EAnswerType.Agree)
            {
                bool male = me.Sex == ESex.Male;
                CoupleRecord couple = new CoupleRecord { Id = ++m_NextId, MaleId = male ? me.RoleId : applicant.RoleId, FemaleId = male ? applicant.RoleId : me.RoleId, BecomeTime = DateTime.Now };
                m_Server.Data.Couples.Add(couple);
                me.CoupleId = applicant.CoupleId = couple.Id;
                AddMessage(couple, applicant, CoupleMsgType.StartLove, req.applyMsg);
                m_Server.SendTo(applicant.RoleId, new PlayerUpdateCoupleInfoNtf());
            }
            else
            {
                m_Server.SendTo(applicant.RoleId, new PlayerApplyForCoupleRsp { errorCode = req.answerType == EAnswerType.Refuse ? ErrorID.Couple_TargetRefuse : ErrorID.Couple_TargetIgnoreApply });
            }
            session.Send(rsp);
        }

        private void OnGetInfo(ClientSession session, PlayerGetCoupleInfoReq req)
        {
            CoupleRecord couple = m_Server.Data.CoupleOf(req.targetPlayerId);
            if (couple == null)
            {
                session.Send(new PlayerGetCoupleInfoRsp { errorCode = ErrorID.Couple_NoCoupleInfo });
                return;
            }
            RoleData male = Role(couple.MaleId), female = Role(couple.FemaleId);
            PlayerGetCoupleInfoRsp rsp = new PlayerGetCoupleInfoRsp
            {
                errorCode = ErrorID.Success, coupleId = couple.Id, targetPlayerID = req.targetPlayerId, coupleLevel = 1,
                becomeCoupleTime = couple.BecomeTime, oath = couple.Oath, blessingValue = couple.Blessing,
                msgNumRemaining = MaxMessages - couple.Messages.Count, breakUpMarryCountDown = couple.DivorceCountDown,
                BreakUpMarryOriginator = couple.DivorceOriginator, coupleState = couple.State, weddingDate = couple.WeddingDate,
                maleId = male.RoleId, maleName = male.Name, femaleId = female.RoleId, femaleName = female.Name,
                maleAttr = male.AttrNtf(m_Server.Data), feMaleAttr = female.AttrNtf(m_Server.Data),
            };
            rsp.coupleMessage.AddRange(couple.Messages.GetRange(0, Math.Min(PageSize, couple.Messages.Count)));
            session.Send(rsp);
        }

        private void OnGetMessages(ClientSession session, PlayerGetCoupleMessageInfoReq req)
        {
            CoupleRecord couple = m_Server.Data.CoupleOf(req.targetPlayerId);
            PlayerGetCoupleMessageInfoRsp rsp = new PlayerGetCoupleMessageInfoRsp { pageIndex = req.pageIndex, coupleMessage = new List<Protocols.CoupleMsgItem>() };
            if (couple == null || req.pageIndex < 1)
            {
                rsp.errorCode = ErrorID.Couple_NoCoupleInfo;
            }
            else
            {
                rsp.totalPage = Math.Max(1, (couple.Messages.Count + PageSize - 1) / PageSize);
                int start = (req.pageIndex - 1) * PageSize;
                if (start < couple.Messages.Count)
                {
                    rsp.coupleMessage.AddRange(couple.Messages.GetRange(start, Math.Min(PageSize, couple.Messages.Count - start)));
                }
            }
            session.Send(rsp);
        }

        private void OnSendMessage(ClientSession session, PlayerSendCoupleMessageInfoReq req)
        {
            CoupleRecord couple = m_Server.Data.CoupleOf(session.Role.RoleId);
            PlayerSendCoupleMessageInfoRsp rsp = new PlayerSendCoupleMessageInfoRsp();
            if (couple == null)
                rsp.errorCode = ErrorID.Couple_NoCoupleInfo;
            else if (string.IsNullOrEmpty(req.message))
                rsp.errorCode = ErrorID.Couple_MessageInvalid;
            else if (couple.Messages.Count >= MaxMessages)
                rsp.errorCode = ErrorID.Couple_MessageUpperLimit;
            else
            {
                rsp.msgItem = AddMessage(couple, session.Role, CoupleMsgType.NormalMessage, req.message);
                rsp.coupleId = couple.Id;
                rsp.msgNumRemaining = MaxMessages - couple.Messages.Count;
                m_Server.SendTo(couple.LoverOf(session.Role.RoleId), new PlayerUpdateCoupleInfoNtf());
            }
            session.Send(rsp);
        }

        private void OnBless(ClientSession session, PlayerBlessForCoupleReq req)
        {
            CoupleRecord couple = FindCouple(req.coupleId);
            PlayerBlessForCoupleRsp rsp = new PlayerBlessForCoupleRsp { coupleId = req.coupleId };
            if (couple == null || !couple.Together)
            {
                rsp.errorCode = ErrorID.Couple_NoCoupleInfo;
            }
            else if (!ActivityModule.Spend(session, Setting.addBlessItemId, Math.Max(1, req.itemCount)))
            {
                rsp.errorCode = ErrorID.ItemNotEnough;
            }
            else
            {
                couple.Blessing += (uint)Math.Max(1, req.itemCount);
                RankModule.Add(RANK_TYPE.COUPLE, couple.Id, Math.Max(1, req.itemCount));
                rsp.blessingValue = couple.Blessing;
            }
            session.Send(rsp);
        }

        private void OnChangeOath(ClientSession session, PlayerChangeOathReq req)
        {
            CoupleRecord couple = m_Server.Data.CoupleOf(session.Role.RoleId);
            PlayerChangeOathRsp rsp = new PlayerChangeOathRsp { oath = req.oath };
            if (couple == null)
                rsp.errorCode = ErrorID.Couple_NoCoupleInfo;
            else if (string.IsNullOrEmpty(req.oath))
                rsp.errorCode = ErrorID.Couple_OathInvalid;
            else if (!ActivityModule.Spend(session, Setting.changeOathItemId, Setting.changeOathItemCount))
                rsp.errorCode = ErrorID.ItemNotEnough;
            else
                couple.Oath = req.oath;
            session.Send(rsp);
        }

        private void OnBreakUp(ClientSession session, PlayerBreakUpCoupleReq req)
        {
            CoupleRecord couple = m_Server.Data.CoupleOf(session.Role.RoleId);
            if (couple == null || couple.State != (int)CoupleState.InLove)
            {
                session.Send(new PlayerBreakUpCoupleRsp { errorCode = couple == null ? ErrorID.Couple_NoCoupleInfo : ErrorID.Couple_AlreadyMarried });
                return;
            }
            Protocols.CoupleMsgItem item = AddMessage(couple, session.Role, CoupleMsgType.BreakUp, " broke up");
            couple.State = (int)CoupleState.BrokeUp;
            Role(couple.MaleId).CoupleId = Role(couple.FemaleId).CoupleId = 0;
            session.Send(new PlayerBreakUpCoupleRsp { errorCode = ErrorID.Success, msgItem = item });
            m_Server.SendTo(couple.LoverOf(session.Role.RoleId), new PlayerBreakUpCoupleNtf { msgItem = item });
        }

        private void OnDivorce(ClientSession session, PlayerBreakUpMarryReq req)
        {
            CoupleRecord couple = m_Server.Data.CoupleOf(session.Role.RoleId);
            if (couple == null || couple.State != (int)CoupleState.Married)
            {
                session.Send(new PlayerBreakUpMarryRsp { errorCode = ErrorID.Couple_NoCoupleInfo });
                return;
            }
            couple.State = (int)CoupleState.Divorcing;
            couple.DivorceOriginator = session.Role.RoleId;
            couple.DivorceAt = DateTime.Now.AddSeconds(DivorceCountDown);
            session.Send(new PlayerBreakUpMarryRsp { errorCode = ErrorID.Success, breakUpMarryCountDown = DivorceCountDown });
            m_Server.SendTo(couple.LoverOf(session.Role.RoleId), new PlayerBreakUpMarryNtf { breakUpMarryCountDown = DivorceCountDown });
        }

        /// A divorce under way ends at once for the item of it; both are told that the couple is over.
        private void OnDivorceNow(ClientSession session, PlayerBreakUpMarryNowReq req)
        {
            CoupleRecord couple = m_Server.Data.CoupleOf(session.Role.RoleId);
            ErrorID error = couple == null || couple.State != (int)CoupleState.Divorcing ? ErrorID.Couple_NoCoupleInfo : !ActivityModule.Spend(session, Setting.breakUpMarryItemId, 1) ? ErrorID.ItemNotEnough : ErrorID.Success;
            if (error != ErrorID.Success)
            {
                session.Send(new PlayerBreakUpMarryNowFailRsp { errorCode = error });
                return;
            }
            // CoupleMessageItem writes "[" and the sender's name before a divorce's text, and closes no bracket.
            Protocols.CoupleMsgItem item = AddMessage(couple, session.Role, CoupleMsgType.BreakUpMarry, "] divorced " + Role(couple.LoverOf(session.Role.RoleId)).Name);
            couple.State = (int)CoupleState.Divorced;
            Role(couple.MaleId).CoupleId = Role(couple.FemaleId).CoupleId = 0;
            m_Server.SendTo(couple.MaleId, new PlayerBreakUpCoupleNtf { msgItem = item });
            m_Server.SendTo(couple.FemaleId, new PlayerBreakUpCoupleNtf { msgItem = item });
        }

        private void OnCancelDivorce(ClientSession session, PlayerGoBackBreakUpMarryReq req)
        {
            CoupleRecord couple = m_Server.Data.CoupleOf(session.Role.RoleId);
            if (couple == null || couple.State != (int)CoupleState.Divorcing || couple.DivorceOriginator != session.Role.RoleId)
            {
                session.Send(new PlayerGoBackBreakUpMarryRsp { errorCode = ErrorID.Couple_NoCoupleInfo });
                return;
            }
            couple.State = (int)CoupleState.Married;
            couple.DivorceOriginator = 0;
            session.Send(new PlayerGoBackBreakUpMarryRsp { errorCode = ErrorID.Success });
            m_Server.SendTo(couple.LoverOf(session.Role.RoleId), new PlayerGoBackBreakUpMarryNtf());
        }
    
        private void OnApplyMarry(ClientSession session, PlayerApplyForMarryReq req)
        {
            CoupleRecord couple = m_Server.Data.CoupleOf(session.Role.RoleId);
            ErrorID error = ErrorID.Success;
            if (couple == null)
                error = ErrorID.Couple_NoCoupleInfo;
            else if (couple.State != (int)CoupleState.InLove)
                error = ErrorID.Couple_AlreadyMarried;
            else if (!Role(couple.LoverOf(session.Role.RoleId)).Online)
                error = ErrorID.Couple_PlayerOffline;
            else if (string.IsNullOrEmpty(req.oath) || req.oath.Length > 60)
                error = ErrorID.Couple_OathInvalid;
            session.Send(new PlayerApplyForMarryRsp { rsp = new PlayerApplyForCoupleRsp { errorCode = error } });
            if (error == ErrorID.Success)
            {
                m_Applies.Add(new KeyValuePair<ulong, ulong>(session.Role.RoleId, couple.LoverOf(session.Role.RoleId)));
                m_Server.SendTo(couple.LoverOf(session.Role.RoleId), new PlayerApplyForMarryNtf { ntf = new PlayerApplyForCoupleNtf { applyPlayerId = session.Role.RoleId, applyPlayerName = session.Role.Name, oath = req.oath } });
            }
        }

        private void OnAnswerMarry(ClientSession session, PlayerAnswerApplyForMarryReq req)
        {
            CoupleRecord couple = m_Server.Data.CoupleOf(session.Role.RoleId);
            ulong applicant = req.req != null ? req.req.applyPlayerId : 0;
            ErrorID error = ErrorID.Success;
            if (couple == null || couple.LoverOf(session.Role.RoleId) != applicant || !m_Applies.Remove(new KeyValuePair<ulong, ulong>(applicant, session.Role.RoleId)))
                error = ErrorID.Couple_NoCoupleInfo;
            else if (req.req.answerType != EAnswerType.Agree)
                m_Server.SendTo(applicant, new PlayerApplyForMarryRsp { rsp = new PlayerApplyForCoupleRsp { errorCode = ErrorID.Couple_RefuseMarry } });
            else
            {
                couple.State = (int)CoupleState.Married;
                couple.WeddingDate = DateTime.Now;
                m_Server.SendTo(couple.MaleId, new PlayerMarriedToCoupleNtf());
                m_Server.SendTo(couple.FemaleId, new PlayerMarriedToCoupleNtf());
            }
            session.Send(new PlayerAnswerApplyForMarryRsp { errorCode = error });
        }
    }
}
