using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Protocols;

namespace GameServer
{
    /// Accepts the clients, keeps the data and hands each received request to the handler registered for its
    /// type. Handlers run one at a time (under one lock), so the modules need no locking of their own.
    public class Server
    {
        private readonly Dictionary<Type, Action<ClientSession, ProtoBody>> m_Handlers = new Dictionary<Type, Action<ClientSession, ProtoBody>>();
        private readonly List<ClientSession> m_Sessions = new List<ClientSession>();
        private readonly object m_Lock = new object();
        private TcpListener m_Listener;
        private int m_Port;

        public Action<string> Log = s => { };
        public event Action<ClientSession> SessionClosed;

        public ServerData Data { get; } = new ServerData();

        public int Port
        {
            get { return m_Port; }
        }

        public Server(int port)
        {
            m_Port = port;
            new LoginModule(this);
            new RoleModule(this);
            new WorldModule(this);
            new DanceGroupModule(this);
            new CoupleModule(this);
            new CoupleDateModule(this);
            new ChatModule(this);
            new FriendModule(this);
            new PersonalBoardModule(this);
            new ItemModule(this);
            new WishModule(this, new MallModule(this));
            new MailModule(this);
            new RechargeModule(this);
            new GiftModule(this);
            new SignInModule(this);
            new RankModule(this);
            new RoomModule(this);
            new SongModule(this);
            new ActivityModule(this);
            new ActivityDrawModule(this);
            new StarDanceModule(this);
            new RoomStatusModule(this);
            new RoomInviteModule(this);
            new WeddingModule(this);
            new NoviceTeachModule(this);
            new GuildBattleModule(this);
            new QuestModule(this);
            new ShareModule(this);
            new VipModule(this);
        }

        public void Register<T>(Action<ClientSession, T> handler) where T : ProtoBody
        {
            m_Handlers[typeof(T)] = (session, body) => handler(session, (T)body);
        }

        /// The handler registered for T so far (one that does nothing if none), for a module that answers some of
        /// T's requests itself and hands the rest on.
        public Action<ClientSession, ProtoBody> HandlerOf<T>() where T : ProtoBody
        {
            Action<ClientSession, ProtoBody> handler;
            return m_Handlers.TryGetValue(typeof(T), out handler) ? handler : (session, body) => { };
        }

        public void Start()
        {
            m_Listener = new TcpListener(IPAddress.Loopback, m_Port);
            m_Listener.Start();
            m_Port = ((IPEndPoint)m_Listener.LocalEndpoint).Port;
            Thread thread = new Thread(AcceptLoop);
            thread.IsBackground = true;
            thread.Name = "GameServerAccept";
            thread.Start();
        }

        public void Stop()
        {
            m_Listener.Stop();
            foreach (ClientSession session in Sessions())
            {
                session.Close();
            }
        }

        public List<ClientSession> Sessions()
        {
            lock (m_Lock)
            {
                return new List<ClientSession>(m_Sessions);
            }
        }

        /// Runs an action one at a time with the handlers (the operator's console).
        public void Run(Action action)
        {
            lock (m_Lock)
            {
                action();
            }
        }

        /// Sends body to every session playing the role roleId.
        public void SendTo(ulong roleId, ProtoBody body)
        {
            foreach (ClientSession session in Sessions())
            {
                if (session.Role != null && session.Role.RoleId == roleId)
                {
                    session.Send(body);
                }
            }
        }

        /// The first session playing the role roleId, null if none.
        public ClientSession SessionOf(ulong roleId)
        {
            return Sessions().Find(s => s.Role != null && s.Role.RoleId == roleId);
        }

        private void AcceptLoop()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = m_Listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return;
                }
                ClientSession session = new ClientSession(this, client);
                lock (m_Lock)
                {
                    m_Sessions.Add(session);
                }
                session.Start();
            }
        }

        internal void Dispatch(ClientSession session, Protocol proto)
        {
            ProtoBody body = proto.GetBody();
            lock (m_Lock)
            {
                Action<ClientSession, ProtoBody> handler;
                if (body == null || !m_Handlers.TryGetValue(body.GetType(), out handler))
                {
                    Log("no handler for " + proto.GetID());
                    return;
                }
                try
                {
                    handler(session, body);
                }
                catch (Exception e)
                {
                    Log("handler of " + body.GetType().Name + " failed: " + e);
                }
            }
        }

        internal void OnClosed(ClientSession session)
        {
            lock (m_Lock)
            {
                if (!m_Sessions.Remove(session))
                {
                    return;
                }
                SessionClosed?.Invoke(session);
            }
        }
    }
}
