using Protocols;
using Protocols.Error;

namespace GameServer
{
    /// Chat: a player's message goes to every online role (current, city, loudspeakers), to the roles of the
    /// sender's dance group, or to the private target and back to the sender; the sender gets the result.
    public class ChatModule
    {
        public const int MaxLength = 100;
        public const int MaxLoudSpeakerLength = 30;
        private readonly Server m_Server;

        public ChatModule(Server server)
        {
            m_Server = server;
            server.Register<PlayerChatReq>(OnPlayerChat);
        }

        private void OnPlayerChat(ClientSession session, PlayerChatReq req)
        {
            RoleData role = session.Role;
            ErrorID error = Check(role, req);
            session.Send(new PlayerChatRsp { errCode = error });
            if (error != ErrorID.Success)
            {
                return;
            }
            if (LoudSpeakerItem(req.channel) != 0)
            {
                ItemModule.Take(session, LoudSpeakerItem(req.channel), LoudSpeakerCount(req.channel));
                RankModule.Add(RANK_TYPE.HORN, role.RoleId, LoudSpeakerCount(req.channel));
            }
            PlayerChatNtf ntf = new PlayerChatNtf { req = req, info = BaseInfo(role) };
            foreach (ClientSession other in m_Server.Sessions())
            {
                RoleData to = other.Role;
                if (to == null || !to.Online)
                {
                    continue;
                }
                bool send = req.channel == EChatChannel.Private ? to == role || (to.RoleId == req.targetID && !to.BlackList.Contains(role.RoleId))
                    : req.channel == EChatChannel.DanceGroup ? to.DanceGroupId == role.DanceGroupId
                    : true;
                if (send)
                {
                    other.Send(ntf);
                }
            }
        }

        private ErrorID Check(RoleData role, PlayerChatReq req)
        {
            bool loud = req.channel == EChatChannel.SmallLoudSpeaker || req.channel == EChatChannel.BigLoudSpeaker;
            ChatSetting setting = m_Server.Data.SystemSetting.chatSetting;
            if (role == null)
            {
                return ErrorID.PlayerIsNotOnline;
            }
            if (req.channel <= EChatChannel.None || req.channel >= EChatChannel.System_News
                || (req.channel == EChatChannel.Private && !m_Server.Data.Roles.ContainsKey(req.targetID)))
            {
                return ErrorID.Chat_ChannelInvalid;
            }
            if (string.IsNullOrEmpty(req.message) && !req.isVoice || req.message != null && req.message.Length > (loud ? MaxLoudSpeakerLength : MaxLength))
            {
                return ErrorID.Chat_TooManyWords;
            }
            if (role.Level < setting.chatLevelLimit && !(req.channel == EChatChannel.Private && role.Friends.Contains(req.targetID)))
            {
                return ErrorID.Chat_NotEnoughLevel;
            }
            if (req.channel == EChatChannel.DanceGroup && role.DanceGroupId == 0)
            {
                return ErrorID.Chat_NotInDanceGroup;
            }
            GridItem item = loud ? ItemModule.Find(role, LoudSpeakerItem(req.channel)) : null;
            if (loud && (item == null || item.Count < LoudSpeakerCount(req.channel)))
            {
                return ErrorID.ItemNotEnough;
            }
            return ErrorID.Success;
        }

        private int LoudSpeakerItem(EChatChannel channel)
        {
            ChatSetting setting = m_Server.Data.SystemSetting.chatSetting;
            return channel == EChatChannel.SmallLoudSpeaker ? setting.smallLoudSpeakerItemId : channel == EChatChannel.BigLoudSpeaker ? setting.bigLoudSpeakerItemId : 0;
        }

        private int LoudSpeakerCount(EChatChannel channel)
        {
            ChatSetting setting = m_Server.Data.SystemSetting.chatSetting;
            return channel == EChatChannel.SmallLoudSpeaker ? setting.smallLoudSpeakerItemCount : setting.bigLoudSpeakerItemCount;
        }

        public static PlayerBaseInfo BaseInfo(RoleData role)
        {
            return new PlayerBaseInfo { id = role.RoleId, name = role.Name, sex = role.Sex, level = role.Level, headIcon = role.HeadIcon, isVIP = role.VipLevel > 0 && role.VipDueDate > System.DateTime.Now, vipLevel = role.VipLevel };
        }
    }
}
