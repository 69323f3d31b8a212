/*
 * Reply with an error id and an UnCollectSongReq holding the song id.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class UnCollectSongRsp : ProtoBody
    {
        [ProtoMember(1)]
        public Error.ErrorID error;

        [ProtoMember(2)]
        public UnCollectSongReq req;
    }
}
