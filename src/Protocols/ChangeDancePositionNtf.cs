/*
 * Notification giving a 64-bit role id (field 1) and an int newPos (field 2).
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class ChangeDancePositionNtf : ProtoBody
    {
        [ProtoMember(1)]
        public ulong roleId;

        [ProtoMember(2)]
        public int newPos;
    }
}
