/*
 * Notification with a player id, an integer status, an integer position and a bHost flag, in tags
 * 1 to 4.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerChangeStatusNtf : ProtoBody
    {
        [ProtoMember(1)]
        public ulong playerId;

        [ProtoMember(2)]
        public int status;

        [ProtoMember(3)]
        public int position;

        [ProtoMember(4)]
        public bool bHost;
    }
}
