using Protocols;
using Protocols.Error;

namespace GameServer
{
    /// The world's lines: the list with each line's state from how many roles are on it, and switching line.
    public class WorldModule
    {
        private readonly Server m_Server;

        public WorldModule(Server server)
        {
            m_Server = server;
            server.Register<PlayerGetLineListReq>(OnGetLineList);
            server.Register<PlayerSwitchLineReq>(OnSwitchLine);
        }

        private void OnGetLineList(ClientSession session, PlayerGetLineListReq req)
        {
            ServerData data = m_Server.Data;
            PlayerGetLineListRsp rsp = new PlayerGetLineListRsp();
            foreach (LineData line in data.Lines)
            {
                int count = data.OnlineCount(line.Id);
                EGameLineState state = count >= data.LineCapacity ? EGameLineState.Full : count * 2 >= data.LineCapacity ? EGameLineState.Normal : EGameLineState.Idle;
                rsp.listLine.Add(new GameLineInfo { Id = line.Id, Name = line.Name, State = state });
            }
            session.Send(rsp);
        }

        private void OnSwitchLine(ClientSession session, PlayerSwitchLineReq req)
        {
            ServerData data = m_Server.Data;
            PlayerSwitchLineRsp rsp = new PlayerSwitchLineRsp { req = req };
            if (session.Role == null)
            {
                rsp.error = ErrorID.PlayerIsNotOnline;
            }
            else if (data.FindLine(req.lineId) == null)
            {
                rsp.error = ErrorID.LineIdIsNotValid;
            }
            else if (session.Role.LineId == req.lineId)
            {
                rsp.error = ErrorID.AlreadyInTheLine;
            }
            else if (data.OnlineCount(req.lineId) >= data.LineCapacity)
            {
                rsp.error = ErrorID.LineIsFull;
            }
            else
            {
                session.Role.LineId = req.lineId;
                rsp.error = ErrorID.Success;
                ItemModule.SendAttrs(session, new System.Collections.Generic.Dictionary<string, object> { { "LineId", req.lineId }, { "LineName", data.FindLine(req.lineId).Name } });
            }
            session.Send(rsp);
        }
    }
}
