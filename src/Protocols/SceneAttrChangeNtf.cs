/*
 * Protobuf message body naming a player id, an attribute key string strAttr and its new string
 * value.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class SceneAttrChangeNtf : ProtoBody
    {
        [ProtoMember(1)]
        public ulong playerId;

        [ProtoMember(2)]
        public string strAttr;

        [ProtoMember(3)]
        public string value;
    }
}
