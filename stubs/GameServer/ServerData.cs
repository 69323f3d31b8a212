using System.Collections.Generic;
using Protocols;

namespace GameServer
{
    /// What the server keeps, in memory: accounts by name, roles by id, the lines of the world.
    public class ServerData
    {
        public readonly Dictionary<string, AccountData> Accounts = new Dictionary<string, AccountData>();
        public readonly Dictionary<ulong, RoleData> Roles = new Dictionary<ulong, RoleData>();
        public readonly List<LineData> Lines = new List<LineData>();
        public readonly List<CoupleRecord> Couples = new List<CoupleRecord>();
        public int ZoneId = 1;
        public int LineCapacity = 200;
        public int RoleNameMaxLength = 16;
        public readonly SystemSettingNtf SystemSetting = new SystemSettingNtf
        {
            itemSetting = new ItemSetting { renameItemId = 5008, changeAttrItemId = 5009, popularityItemId = 5001 },
            chatSetting = new ChatSetting { smallLoudSpeakerItemId = 5006, smallLoudSpeakerItemCount = 1, bigLoudSpeakerItemId = 5007, bigLoudSpeakerItemCount = 1 },
            coupleSetting = new CoupleSetting { applyCoupleItemId = 5800006, addBlessItemId = 5001, breakUpMarryItemId = 5014, changeOathItemId = 5015, changeOathItemCount = 1 },
            sceneSetting = new SceneSetting { inviteCountDownSeconds = 30 },
            wishSetting = new WishSetting { wishItemId = 5004 },
            vipItemSetting = new VipItemSetting(),
            switchSetting = new SwitchSetting { VIPSetting = true, WorldMapSetting = true, giftCodeSetting = true, playerSetting = true, shareSetting = true, wishSetting = true },
            loadingAD = new LoadADSetting(),
        };
        // The picture-server (photo storage) URL handed to the client at login: GameServer <port> [<picture-server URL>].
        public string PictureServerHostUrl = string.Empty;
        private ulong m_NextRoleId = 10000;

        public ServerData()
        {
            for (int i = 1; i <= 3; i++)
            {
                Lines.Add(new LineData { Id = i, Name = "Line " + i });
            }
        }

        public ulong NewRoleId()
        {
            return ++m_NextRoleId;
        }

        public RoleData FindRoleByName(string name)
        {
            foreach (RoleData role in Roles.Values)
            {
                if (role.Name == name)
                {
                    return role;
                }
            }
            return null;
        }

        /// The couple the role roleId is in together, null if none.
        public CoupleRecord CoupleOf(ulong roleId)
        {
            return Couples.Find(c => c.Together && (c.MaleId == roleId || c.FemaleId == roleId));
        }

        public LineData LeastBusyLine()
        {
            LineData best = null;
            foreach (LineData line in Lines)
            {
                if (best == null || OnlineCount(line.Id) < OnlineCount(best.Id))
                {
                    best = line;
                }
            }
            return best;
        }

        public LineData FindLine(int id)
        {
            return Lines.Find(l => l.Id == id);
        }

        public int OnlineCount(int lineId)
        {
            int count = 0;
            foreach (RoleData role in Roles.Values)
            {
                if (role.Online && role.LineId == lineId)
                {
                    count++;
                }
            }
            return count;
        }
    }
}
