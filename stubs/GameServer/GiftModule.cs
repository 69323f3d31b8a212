using System.Collections.Generic;
using Protocols;
using Protocols.Error;

namespace GameServer
{
    /// Gift codes (ServerData/GiftCodes.tsv: the code, ten digits as the client's exchange window takes them, and
    /// its items "id,count|..."): each code a gift package; a role redeems a code once, the items go into its bag
    /// and the client is told they came from a gift package (which opens the chest window).
    public class GiftModule
    {
        private static readonly Dictionary<Server, GiftModule> s_Modules = new Dictionary<Server, GiftModule>();
        public readonly Dictionary<string, List<ItemAddInfo>> Codes = new Dictionary<string, List<ItemAddInfo>>();
        private readonly HashSet<string> m_Redeemed = new HashSet<string>();

        public GiftModule(Server server)
        {
            s_Modules[server] = this;
            foreach (Dictionary<string, string> row in ActivityModule.Table("GiftCodes"))
            {
                Codes[row["Code"]] = ActivityModule.Items(row["Rewards"]);
            }
            server.Register<PlayerGiftRewardReq>(OnGiftReward);
        }

        public static GiftModule Of(Server server)
        {
            return s_Modules[server];
        }

        private void OnGiftReward(ClientSession session, PlayerGiftRewardReq req)
        {
            List<ItemAddInfo> items;
            string key = session.Role.RoleId + "/" + req.giftCode;
            if (req.giftCode == null || !Codes.TryGetValue(req.giftCode, out items))
            {
                session.Send(new PlayerGiftRewardRsp { errorCode = ErrorID.Gift_CodeInvalid });
                return;
            }
            if (!m_Redeemed.Add(key))
            {
                session.Send(new PlayerGiftRewardRsp { errorCode = ErrorID.Gift_RoleRewarded });
                return;
            }
            foreach (ItemAddInfo item in items)
            {
                ItemModule.Give(session, item.itemId, item.itemCount);
            }
            session.Send(new ItemAddNtf { actionSrc = EItemActionSrc.GiftPackage, listItems = new List<ItemAddInfo>(items) });
            session.Send(new PlayerGiftRewardRsp { errorCode = ErrorID.Success });
        }
    }
}
