using System.Collections.Generic;
using Protocols;
using Protocols.Error;
using StaticData;

namespace GameServer
{
    /// Recharge orders: an order id for a product of the recharge table, kept as unpaid. Money is credited only on
    /// the billing's paid answer, which the platform stand-in never gives.
    public class RechargeModule
    {
        public readonly Dictionary<string, KeyValuePair<ulong, string>> UnpaidOrders = new Dictionary<string, KeyValuePair<ulong, string>>();
        private static readonly Dictionary<Server, RechargeModule> s_Modules = new Dictionary<Server, RechargeModule>();
        private int m_NextOrder;

        public RechargeModule(Server server)
        {
            s_Modules[server] = this;
            server.Register<GetOrderIdReq>(OnGetOrderId);
        }

        public static RechargeModule Of(Server server)
        {
            return s_Modules[server];
        }

        private void OnGetOrderId(ClientSession session, GetOrderIdReq req)
        {
            GetOrderIdRsp rsp = new GetOrderIdRsp { req = req, error = ErrorID.InvalidPayType };
            foreach (RechargeStaticData row in StaticDataVisitor.Instance.GetDataEnumerator<RechargeStaticData>())
            {
                if (row.ProductId == req.productId)
                {
                    rsp.orderId = session.Role.RoleId + "-" + (++m_NextOrder);
                    UnpaidOrders[rsp.orderId] = new KeyValuePair<ulong, string>(session.Role.RoleId, req.productId);
                    rsp.error = ErrorID.Success;
                }
            }
            session.Send(rsp);
        }
    }
}
