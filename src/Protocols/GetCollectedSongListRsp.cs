using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class GetCollectedSongListRsp : ProtoBody
    {
    }
}
