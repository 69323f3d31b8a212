/*
 * Protobuf reply with an errorCode, a PlayerBaseInfo and a guildName string for that player.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class GetPlayerOpPanelAttrRsp : ProtoBody
    {
        [ProtoMember(1)]
        public Error.ErrorID errorCode;

        [ProtoMember(2)]
        public PlayerBaseInfo info;

        [ProtoMember(3)]
        public string guildName;
    }
}
