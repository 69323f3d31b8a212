using System;
using System.Collections.Generic;
using Protocols;
using Protocols.Error;
using StaticData;

namespace GameServer
{
    /// VIP: a card (the system setting's week, month or quarter item) extends the role's VIP time; a VIP takes its
    /// level's daily reward once a day and has the special fairies until the VIP ends. Momo member gifts need the
    /// Momo platform's word that the player is a member, which the platform stand-in never gives.
    public class VipModule
    {
        private static readonly Dictionary<Server, VipModule> s_Modules = new Dictionary<Server, VipModule>();
        private readonly Server m_Server;
        private readonly Dictionary<ulong, DateTime> m_DailyRewardDays = new Dictionary<ulong, DateTime>();

        public VipModule(Server server)
        {
            s_Modules[server] = this;
            m_Server = server;
            VipItemSetting cards = server.Data.SystemSetting.vipItemSetting;
            cards.weekItemId = 5030;
            cards.monthItemId = 5031;
            cards.quarterItemId = 5032;
            server.Register<PlayerGetVipEveryDayRewardReq>(OnDailyReward);
            server.Register<PlayerGetSpecialFairyReq>((session, req) => session.Send(new PlayerGetSpecialFairyRsp { dict = Fairies(session.Role) }));
            server.Register<GetMomoMemberStateReq>((session, req) => session.Send(new GetMomoMemberStateRsp { m_rewardInfoList = new List<MomoMemberStaticData>(StaticDataVisitor.Instance.GetDataEnumerator<MomoMemberStaticData>()) }));
            server.Register<MomoMemberRewardReq>((session, req) => session.Send(new MomoMemberRewardRsp { req = req, errorCode = ErrorID.MomoMember_VipWrong }));
        }

        public static VipModule Of(Server server)
        {
            return s_Modules[server];
        }

        public static bool IsVip(RoleData role)
        {
            return role.VipDueDate > DateTime.Now;
        }

        /// The days of VIP that a card item gives; 0 for any other item.
        public int CardDays(int itemId)
        {
            VipItemSetting cards = m_Server.Data.SystemSetting.vipItemSetting;
            return itemId == cards.weekItemId ? 7 : itemId == cards.monthItemId ? 30 : itemId == cards.quarterItemId ? 90 : 0;
        }

        public void AddVip(ClientSession session, int days)
        {
            RoleData role = session.Role;
            role.VipDueDate = (IsVip(role) ? role.VipDueDate : DateTime.Now).AddDays(days);
            role.VipLevel = Math.Max(1, role.VipLevel);
            Dictionary<string, object> attrs = new Dictionary<string, object>();
            role.VipAttrs(attrs);
            ItemModule.SendAttrs(session, attrs);
            session.Send(new ServerVipDueTimeNtf { dueState = EVipDueTimeState.None });
        }

        private Dictionary<EVipSpecialFairy, DateTime> Fairies(RoleData role)
        {
            Dictionary<EVipSpecialFairy, DateTime> fairies = new Dictionary<EVipSpecialFairy, DateTime>();
            for (EVipSpecialFairy fairy = EVipSpecialFairy.Secretary; IsVip(role) && fairy < EVipSpecialFairy.Max; fairy++)
            {
                fairies[fairy] = role.VipDueDate;
            }
            return fairies;
        }

        private void OnDailyReward(ClientSession session, PlayerGetVipEveryDayRewardReq req)
        {
            RoleData role = session.Role;
            PlayerGetVipEveryDayRewardRsp rsp = new PlayerGetVipEveryDayRewardRsp { errorCode = ErrorID.Success };
            if (!IsVip(role))
            {
                rsp.errorCode = ErrorID.Vip_NotActivated;
            }
            else if (m_DailyRewardDays.TryGetValue(role.RoleId, out DateTime day) && day == DateTime.Today)
            {
                rsp.errorCode = ErrorID.Vip_HaveBeenGetReward;
            }
            else
            {
                m_DailyRewardDays[role.RoleId] = DateTime.Today;
                VIPStaticData row = StaticDataVisitor.Instance.GetDataById<VIPStaticData>(role.VipLevel);
                List<ItemAddInfo> items = ActivityModule.Items(role.Sex == ESex.Female ? row.VipDailyRewardFemale : row.VipDailyRewardMale);
                foreach (ItemAddInfo item in items)
                {
                    ItemModule.Give(session, item.itemId, item.itemCount);
                }
                session.Send(new ItemAddNtf { actionSrc = EItemActionSrc.VIP, listItems = items });
            }
            session.Send(rsp);
        }
    }
}
