using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class RemoveFriendNtf : ProtoBody
    {
        [ProtoMember(21)]
        public ulong playerId;
    }
}
