using Protocols.Error;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class DoodleDGActivityDoodleRsp : ProtoBody
    {
        [ProtoMember(21)]
        public ErrorID Error;
        [ProtoMember(22)]
        public EDGActivityDoodleBrushTypes BrushType;
        [ProtoMember(23)]
        public DGActivityDoodleInfoBody DoodleInfo;
    }
}
