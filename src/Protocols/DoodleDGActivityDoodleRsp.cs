/*
 * Protobuf reply carrying an ErrorID, a brush type and a DGActivityDoodleInfoBody, which stays
 * null when the sender omits it.
 */
using Protocols.Error;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class DoodleDGActivityDoodleRsp : ProtoBody
    {
        [ProtoMember(1)]
        public ErrorID Error;
        [ProtoMember(2)]
        public EDGActivityDoodleBrushTypes BrushType;
        [ProtoMember(3)]
        public DGActivityDoodleInfoBody DoodleInfo;
    }
}
