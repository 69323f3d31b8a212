using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class RejectJoinDanceGroupApplyNtf : ProtoBody
    {
        [ProtoMember(21)]
        public uint GroupId;
    }
}
