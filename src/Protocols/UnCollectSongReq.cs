/*
 * Request naming the song id to remove from the collection.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class UnCollectSongReq : ProtoBody
    {
        [ProtoMember(1)]
        public int songId;
    }
}
