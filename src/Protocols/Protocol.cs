/*
 * Pairs a ProtoID with a ProtoBody and moves the body to and from bytes through protobuf-net's
 * default RuntimeTypeModel. ToBytes writes only the body, so the id has to travel beside it;
 * FromBytes takes that id back as a ushort and uses its BodyType to choose what to deserialize.
 */
using System;
using System.IO;
using ProtoBuf.Meta;

namespace Protocols
{
    public class Protocol
    {
        private ProtoID m_ID;
        private ProtoBody m_Body;

        public Protocol(ProtoBody body)
            : this(ProtoID.GetProtoIDByBody(body), body)
        {
        }

        public Protocol(ProtoID id, ProtoBody body)
        {
            m_ID = id;
            m_Body = body;
        }

        public ProtoID GetID()
        {
            return m_ID;
        }

        public ProtoBody GetBody()
        {
            return m_Body;
        }

        public byte[] ToBytes()
        {
            using (MemoryStream stream = new MemoryStream())
            {
                // A null body yields an empty array instead of throwing.
                if (m_Body != null)
                {
                    RuntimeTypeModel.Default.Serialize(stream, m_Body);
                }
                return stream.ToArray();
            }
        }

        public static Protocol FromBytes(ushort id, byte[] data, int offset, int count)
        {
            ProtoID protoID = id;
            Type bodyType = protoID.BodyType;
            // Ids with no usable body type, such as ProtoIDReserve's entry typed void, yield a
            // Protocol with a null body and leave data unread.
            if (protoID == ProtoID.CMD_STATIC_NULL || bodyType == null || !typeof(ProtoBody).IsAssignableFrom(bodyType))
            {
                return new Protocol(protoID, null);
            }
            using (MemoryStream stream = new MemoryStream(data, offset, count, false))
            {
                ProtoBody body = (ProtoBody)RuntimeTypeModel.Default.Deserialize(stream, null, bodyType);
                return new Protocol(protoID, body);
            }
        }
    }
}
