/*
 * Protobuf reply listing collected songs as integers, an empty list when none arrive.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class GetCollectedSongListRsp : ProtoBody
    {
        [ProtoMember(1)]
        public List<int> listSong = new List<int>();
    }
}
