using System;
using System.Collections.Generic;
using Protocols;

namespace GameServer
{
    /// A role as the server keeps it: what CreateRoleReq gave, what it has since changed, and its lists.
    public class RoleData
    {
        public ulong RoleId;
        public string Account;
        public string Name;
        public ESex Sex;
        public string Birthday;
        public int Location;
        public string HeadIcon;
        public string PuName;
        public SkinColour SkinColour;
        public int Level = 1;
        public long Exp;
        public DateTime CreateTime;
        public int LineId;
        public uint DanceGroupId;
        public bool Online;
        public ulong CoupleId;
        public readonly Dictionary<byte, byte> Settings = new Dictionary<byte, byte>();
        public readonly List<GridItem> Items = new List<GridItem>();
        public long CurrencyG;
        public long CurrencyM;
        public long Coupon;
        public int VipLevel;
        public DateTime VipDueDate;
        public readonly Dictionary<int, BuffData> Buffs = new Dictionary<int, BuffData>();
        public readonly List<ulong> Friends = new List<ulong>();
        public readonly List<ulong> BlackList = new List<ulong>();
        public readonly List<DateTime> SignIns = new List<DateTime>();

        /// The role's attributes as the client's attribute message carries them.
        public PlayerAttrClientNtf AttrNtf(ServerData data)
        {
            PlayerAttrClientNtf ntf = new PlayerAttrClientNtf();
            ntf.Merge(Attrs(data));
            return ntf;
        }

        public Dictionary<string, object> Attrs(ServerData data)
        {
            LineData line = data.FindLine(LineId);
            Dictionary<string, object> attrs = new Dictionary<string, object>();
            attrs["Name"] = Name;
            attrs["Level"] = Level;
            attrs["Exp"] = Exp;
            attrs["Sex"] = (int)Sex;
            attrs["Birthday"] = Birthday;
            attrs["Location"] = Location;
            attrs["HeadIcon"] = HeadIcon ?? string.Empty;
            attrs["PuName"] = PuName ?? string.Empty;
            attrs["Puid"] = Account;
            attrs["SkinColour"] = (int)SkinColour;
            attrs["CreateTimeStamp"] = CreateTime.Ticks;
            attrs["LineId"] = LineId;
            attrs["DanceGroupId"] = DanceGroupId;
            DanceGroupData group = DanceGroupModule.Instance != null ? DanceGroupModule.Instance.Find(DanceGroupId) : null;
            attrs["DanceGroupName"] = group != null ? group.Info.name : string.Empty;
            attrs["CoupleId"] = CoupleId;
            CoupleRecord couple = data.CoupleOf(RoleId);
            RoleData lover = null;
            if (couple != null)
            {
                data.Roles.TryGetValue(couple.LoverOf(RoleId), out lover);
            }
            attrs["LoverName"] = lover != null ? lover.Name : string.Empty;
            attrs["LineName"] = line != null ? line.Name : string.Empty;
            attrs["CurrencyG"] = CurrencyG;
            attrs["CurrencyM"] = CurrencyM;
            attrs["Coupon"] = Coupon;
            VipAttrs(attrs);
            foreach (GridItem item in Items)
            {
                StaticData.ItemStaticData info = StaticData.StaticDataVisitor.Instance.GetDataById<StaticData.ItemStaticData>(item.ItemId);
                if (item.isEquiped && info != null)
                {
                    attrs[((StaticData.EItemType)info.Type).ToString()] = item.ItemId;
                }
            }
            return attrs;
        }

        public void VipAttrs(Dictionary<string, object> attrs)
        {
            if (VipLevel > 0)
            {
                attrs["IsVIP"] = VipDueDate > DateTime.Now ? 1 : 0;
                attrs["VIPLevel"] = VipLevel;
                attrs["VipDueDate"] = VipDueDate.ToString("yyyy-MM-dd HH:mm:ss");
            }
        }
    }
}
