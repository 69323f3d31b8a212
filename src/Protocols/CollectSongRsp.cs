/*
 * Reply holding an error code and the CollectSongReq it answers, as fields 1 and 2.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class CollectSongRsp : ProtoBody
    {
        [ProtoMember(1)]
        public Error.ErrorID error;

        [ProtoMember(2)]
        public CollectSongReq req;
    }
}
