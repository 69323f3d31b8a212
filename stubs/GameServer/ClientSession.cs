using System;
using System.Net.Sockets;
using System.Threading;
using Network;
using Protocols;

namespace GameServer
{
    /// One connected client: reads the game's framing ([uint32 length][uint16 id][body], see TcpSessionManager)
    /// on its own thread and sends replies in the same framing. Account and Role are what it has logged in as.
    public class ClientSession
    {
        private readonly Server m_Server;
        private readonly TcpClient m_Client;
        private readonly NetworkStream m_Stream;

        public AccountData Account;
        public RoleData Role;

        public ClientSession(Server server, TcpClient client)
        {
            m_Server = server;
            m_Client = client;
            m_Client.NoDelay = true;
            m_Stream = client.GetStream();
        }

        public void Start()
        {
            Thread thread = new Thread(ReadLoop);
            thread.IsBackground = true;
            thread.Name = "GameServerSession";
            thread.Start();
        }

        public void Send(ProtoBody body)
        {
            byte[] frame = TcpSessionManager.ToFrame(new Protocol(body));
            try
            {
                lock (m_Stream)
                {
                    m_Stream.Write(frame, 0, frame.Length);
                }
            }
            catch (Exception)
            {
                Close();
            }
        }

        public void Close()
        {
            try
            {
                m_Client.Close();
            }
            catch (Exception)
            {
            }
        }

        private void ReadLoop()
        {
            try
            {
                while (true)
                {
                    m_Server.Dispatch(this, TcpSessionManager.ReadFrame(m_Stream));
                }
            }
            catch (Exception)
            {
            }
            Close();
            m_Server.OnClosed(this);
        }
    }
}
