using System;
using System.Collections.Generic;
using Protocols;
using StaticData;

namespace GameServer
{
    /// The operator's console: each line typed at the server is a command, run one at a time with the handlers.
    ///   mail ROLE | TITLE | TEXT | ITEM,COUNT ITEM,COUNT ...   mails a role (by name or id), the items attached
    ///   announce TEXT                                          a system chat line to all online (chat and marquee)
    ///   announce emergency|tieshi|bubble TEXT                  a server notice to all online, shown as that tip
    ///   end ACTIVITY                                           ends an activity now (what it pays after its end is due); the online are told
    ///   end GROUP                                              ends a dance group's dismissal now (the group by name or id); its members are told
    public class OperatorConsole
    {
        public const string Usage = "commands: mail ROLE | TITLE | TEXT | ITEM,COUNT ... | announce [emergency|tieshi|bubble] TEXT | end ACTIVITY | end GROUP";
        private readonly Server m_Server;

        public OperatorConsole(Server server)
        {
            m_Server = server;
        }

        /// Runs one line; returns what the console prints.
        public string Run(string line)
        {
            string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
            string result = Usage;
            if (words.Length == 2 && words[0] == "mail")
            {
                m_Server.Run(() => result = Mail(words[1]));
            }
            else if (words.Length == 2 && words[0] == "announce")
            {
                m_Server.Run(() => result = Announce(words[1]));
            }
            else if (words.Length == 2 && words[0] == "end")
            {
                m_Server.Run(() => result = End(words[1]));
            }
            return result;
        }

        private string Mail(string args)
        {
            string[] parts = args.Split('|');
            if (parts.Length < 3 || parts.Length > 4)
            {
                return Usage;
            }
            ulong id;
            string who = parts[0].Trim();
            RoleData role = ulong.TryParse(who, out id) && m_Server.Data.Roles.ContainsKey(id) ? m_Server.Data.Roles[id] : m_Server.Data.FindRoleByName(who);
            if (role == null)
            {
                return "no role " + who;
            }
            List<ItemAddInfo> items = new List<ItemAddInfo>();
            foreach (string entry in (parts.Length > 3 ? parts[3] : string.Empty).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] f = entry.Split(',');
                int itemId, count;
                if (f.Length != 2 || !int.TryParse(f[0], out itemId) || !int.TryParse(f[1], out count) || count <= 0 || StaticDataVisitor.Instance.GetDataById<ItemStaticData>(itemId) == null)
                {
                    return "not an item and count: " + entry;
                }
                items.Add(new ItemAddInfo { itemId = itemId, itemCount = count });
            }
            MailModule.Of(m_Server).Deliver(role.RoleId, MailType.MAILTYPE_SYSTEM, "System", parts[1].Trim(), parts[2].Trim(), items);
            return "mailed " + role.Name;
        }

        private string End(string id)
        {
            int activityId;
            Dictionary<string, string> activity = int.TryParse(id, out activityId) ? ActivityModule.Activity(activityId) : null;
            if (activity == null)
            {
                return DanceGroupModule.Instance.EndDismissal(id) ?? "no activity or dismissing dance group " + id;
            }
            activity["EndTime"] = DateTime.Now.AddSeconds(-1).ToString("yyyy-MM-dd HH:mm:ss");
            foreach (ClientSession session in m_Server.Sessions())
            {
                if (session.Role != null)
                {
                    m_Server.HandlerOf<PlayerActivityGetListReq>()(session, new PlayerActivityGetListReq());
                }
            }
            return "ended " + activity["ActivityName"];
        }

        private string Announce(string text)
        {
            string[] words = text.Split(new[] { ' ' }, 2);
            string message = words.Length > 1 ? words[1] : string.Empty;
            ProtoBody body;
            switch (words[0])
            {
                case "emergency":
                    body = new ServerTextNtf { tipType = ETipType.Announce, announceType = (int)EAnnounceType.Emergency, message = message };
                    break;
                case "tieshi":
                    body = new ServerTextNtf { tipType = ETipType.Tieshi, message = message };
                    break;
                case "bubble":
                    body = new ServerTextNtf { tipType = ETipType.Bubble, message = message };
                    break;
                default:
                    body = new SystemChatNtf { channel = (int)EChatChannel.System_News, message = text };
                    break;
            }
            int count = 0;
            foreach (ClientSession session in m_Server.Sessions())
            {
                if (session.Role != null)
                {
                    session.Send(body);
                    count++;
                }
            }
            return "announced to " + count + " online";
        }
    }
}
