/*
 * Protobuf request pairing a uint GroupId with a brush type from EDGActivityDoodleBrushTypes.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class DoodleDGActivityDoodleReq : ProtoBody
    {
        [ProtoMember(1)]
        public uint GroupId;
        [ProtoMember(2)]
        public EDGActivityDoodleBrushTypes BrushType;
    }
}
