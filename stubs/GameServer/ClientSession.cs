using System;
using System.IO;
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
            Protocol proto = new Protocol(body);
            byte[] data = proto.ToBytes();
            byte[] frame = new byte[TcpSessionManager.HeaderSize + data.Length];
            BitConverter.TryWriteBytes(new Span<byte>(frame, 0, 4), (uint)(data.Length + 2));
            BitConverter.TryWriteBytes(new Span<byte>(frame, 4, 2), (ushort)proto.GetID());
            Buffer.BlockCopy(data, 0, frame, TcpSessionManager.HeaderSize, data.Length);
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
                byte[] header = new byte[TcpSessionManager.HeaderSize];
                while (true)
                {
                    ReadFully(header, header.Length);
                    uint length = BitConverter.ToUInt32(header, 0);
                    ushort id = BitConverter.ToUInt16(header, 4);
                    if (length < 2)
                    {
                        throw new InvalidDataException("bad message length " + length);
                    }
                    byte[] body = new byte[length - 2];
                    ReadFully(body, body.Length);
                    m_Server.Dispatch(this, Protocol.FromBytes(id, body, 0, body.Length));
                }
            }
            catch (Exception)
            {
            }
            Close();
            m_Server.OnClosed(this);
        }

        private void ReadFully(byte[] buffer, int count)
        {
            int read = 0;
            while (read < count)
            {
                int n = m_Stream.Read(buffer, read, count - read);
                if (n <= 0)
                {
                    throw new EndOfStreamException();
                }
                read += n;
            }
        }
    }
}
