/*
 * Request naming one song by its int id as protobuf field 1.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class CollectSongReq : ProtoBody
    {
        [ProtoMember(1)]
        public int songId;
    }
}
