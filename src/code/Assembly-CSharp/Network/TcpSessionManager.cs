/*
 * Each session's background thread connects, then reads frames until its stream fails, queuing
 * them under one lock with the session id. The main thread calls Connect, takes the new id from
 * LastSessionId, sends with SendMessage and drains both queues each frame. A session leaves the
 * table only in EndSession. Only the first removal queues the "not connected" event, so a
 * Disconnect racing a lost connection still yields one.
 */
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Protocols;

namespace Network
{
    /// The game's sessions over TCP. A message on the wire is [uint32 length][uint16 id][body], little-endian,
    /// where length counts the id and body bytes and the body is the protobuf bytes of the Protocol's body.
    /// Each session connects and reads on its own thread; received protocols and session state changes are
    /// queued for the main thread (GetMessage, GetSessionEvent); a session that ends, lost or disconnected, gives one
    /// event "not connected".
    public class TcpSessionManager : ISessionManager
    {
        /// <summary>
        /// 4 bytes of length plus 2 of id.
        /// </summary>
        public const int HeaderSize = 6;
        /// <summary>
        /// 16 MiB (16,777,216 bytes). It is checked before the body buffer is allocated, so a
        /// corrupt length field cannot request up to 4 GiB.
        /// </summary>
        private const int MaxMessageSize = 16 * 1024 * 1024;

        private class Session
        {
            public uint m_Id;
            public TcpClient m_Client;
            public NetworkStream m_Stream;
            /// <summary>
            /// Close sets this from any thread, while the reader loop and SendMessage read it,
            /// hence volatile.
            /// </summary>
            public volatile bool m_Closed;
        }

        /// <summary>
        /// Guards the session table, both queues and the id counter. Socket I/O is never done while
        /// holding it.
        /// </summary>
        private readonly object m_Lock = new object();
        private readonly Dictionary<uint, Session> m_Sessions = new Dictionary<uint, Session>();
        private readonly Queue<KeyValuePair<uint, Protocol>> m_Received = new Queue<KeyValuePair<uint, Protocol>>();
        private readonly Queue<KeyValuePair<uint, bool>> m_SessionEvents = new Queue<KeyValuePair<uint, bool>>();
        private uint m_LastSessionId = 0;

        /// <summary>
        /// Ids start at 1, so 0 never names a session. The value is the id given by the latest
        /// Connect on any thread.
        /// </summary>
        public uint LastSessionId
        {
            get { return m_LastSessionId; }
        }

        public void Connect(IPEndPoint endpoint)
        {
            Connect((EndPoint)endpoint);
        }

        /// A session to an address (IPEndPoint) or a host name (DnsEndPoint); a name that is not found fails the connect.
        public void Connect(EndPoint endpoint)
        {
            Session session = new Session();
            lock (m_Lock)
            {
                session.m_Id = ++m_LastSessionId;
                m_Sessions.Add(session.m_Id, session);
            }
            // Background, so an open session does not keep the process alive.
            Thread thread = new Thread(() => Run(session, endpoint));
            thread.IsBackground = true;
            thread.Name = "TcpSession" + session.m_Id;
            thread.Start();
        }

        public void Disconnect(uint sessionId)
        {
            Session session;
            lock (m_Lock)
            {
                if (!m_Sessions.TryGetValue(sessionId, out session))
                {
                    return;
                }
            }
            // Called outside the lock because EndSession takes the lock itself. An id already
            // ended or never given returns quietly.
            EndSession(session);
        }

        public int SendMessage(uint sessionId, ProtoBody body)
        {
            return SendMessage(sessionId, new Protocol(body));
        }

        public int SendMessage(uint sessionId, Protocol proto)
        {
            Session session;
            lock (m_Lock)
            {
                m_Sessions.TryGetValue(sessionId, out session);
            }
            // Also -1 while the session is still connecting (no stream yet) or after it closed.
            if (session == null || session.m_Stream == null || session.m_Closed)
            {
                return -1;
            }
            byte[] data = ToFrame(proto);
            try
            {
                // Locking the session keeps frames sent from two threads from interleaving on the
                // stream.
                lock (session)
                {
                    session.m_Stream.Write(data, 0, data.Length);
                }
            }
            catch (Exception)
            {
                // Close only marks the session and closes the socket. The reader thread's pending
                // read then fails, and its EndSession queues the "not connected" event.
                Close(session);
                return -1;
            }
            return data.Length;
        }

        public Protocol GetMessage(out uint sessionId)
        {
            lock (m_Lock)
            {
                if (m_Received.Count > 0)
                {
                    KeyValuePair<uint, Protocol> msg = m_Received.Dequeue();
                    sessionId = msg.Key;
                    return msg.Value;
                }
            }
            sessionId = 0;
            return null;
        }

        /// A change of a session's state: connected true when it has connected, false when it failed to connect or was lost.
        public bool GetSessionEvent(out uint sessionId, out bool connected)
        {
            lock (m_Lock)
            {
                if (m_SessionEvents.Count > 0)
                {
                    KeyValuePair<uint, bool> evt = m_SessionEvents.Dequeue();
                    sessionId = evt.Key;
                    connected = evt.Value;
                    return true;
                }
            }
            sessionId = 0;
            connected = false;
            return false;
        }

        private void Run(Session session, EndPoint endpoint)
        {
            try
            {
                TcpClient client = new TcpClient();
                client.NoDelay = true;
                session.m_Client = client;
                // Blocks this session's thread. Socket.Connect resolves a DnsEndPoint's host name
                // itself.
                client.Client.Connect(endpoint);
                session.m_Stream = client.GetStream();
            }
            catch (Exception)
            {
                EndSession(session);
                return;
            }
            // Disconnect may have run during the connect. EndSession has then already removed the
            // session and queued its event, so this only closes, with no "connected" event.
            if (session.m_Closed)
            {
                Close(session);
                return;
            }
            AddSessionEvent(session.m_Id, true);
            try
            {
                // Frames are queued in arrival order. The loop ends when ReadFrame throws on a
                // closed or broken stream, or once m_Closed is seen between frames.
                while (!session.m_Closed)
                {
                    Protocol proto = ReadFrame(session.m_Stream);
                    lock (m_Lock)
                    {
                        m_Received.Enqueue(new KeyValuePair<uint, Protocol>(session.m_Id, proto));
                    }
                }
            }
            catch (Exception)
            {
            }
            EndSession(session);
        }

        private void EndSession(Session session)
        {
            bool wasOpen;
            lock (m_Lock)
            {
                // Remove returns true for one caller only, so Disconnect and the reader's end
                // together queue a single event.
                wasOpen = m_Sessions.Remove(session.m_Id);
            }
            Close(session);
            if (wasOpen)
            {
                AddSessionEvent(session.m_Id, false);
            }
        }

        private void AddSessionEvent(uint sessionId, bool connected)
        {
            lock (m_Lock)
            {
                m_SessionEvents.Enqueue(new KeyValuePair<uint, bool>(sessionId, connected));
            }
        }

        /// A message as it goes on the wire: its length (id and body), its id, its body.
        public static byte[] ToFrame(Protocol proto)
        {
            byte[] body = proto.ToBytes();
            byte[] data = new byte[HeaderSize + body.Length];
            // A 10-byte body gives a 16-byte frame whose length field holds 12.
            BinaryPrimitives.WriteUInt32LittleEndian(new Span<byte>(data, 0, 4), (uint)(body.Length + 2));
            BinaryPrimitives.WriteUInt16LittleEndian(new Span<byte>(data, 4, 2), (ushort)proto.GetID());
            Buffer.BlockCopy(body, 0, data, HeaderSize, body.Length);
            return data;
        }

        /// Reads the next whole message from the stream; throws when it ends or the length is out of bounds.
        public static Protocol ReadFrame(Stream stream)
        {
            byte[] header = new byte[HeaderSize];
            ReadFully(stream, header, HeaderSize);
            uint length = BinaryPrimitives.ReadUInt32LittleEndian(new ReadOnlySpan<byte>(header, 0, 4));
            ushort id = BinaryPrimitives.ReadUInt16LittleEndian(new ReadOnlySpan<byte>(header, 4, 2));
            // 2 is the smallest valid length: an id with an empty body.
            if (length < 2 || length > MaxMessageSize)
            {
                throw new InvalidDataException("bad message length " + length);
            }
            byte[] body = new byte[length - 2];
            ReadFully(stream, body, body.Length);
            return Protocol.FromBytes(id, body, 0, body.Length);
        }

        private static void ReadFully(Stream stream, byte[] buffer, int count)
        {
            int read = 0;
            while (read < count)
            {
                // Read may return fewer bytes than asked, hence the loop. A result of 0 means the
                // peer closed.
                int n = stream.Read(buffer, read, count - read);
                if (n <= 0)
                {
                    throw new EndOfStreamException("connection closed");
                }
                read += n;
            }
        }

        private static void Close(Session session)
        {
            session.m_Closed = true;
            // Errors while closing are swallowed, so Close may run more than once and from any
            // path.
            try
            {
                if (session.m_Client != null)
                {
                    session.m_Client.Close();
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
