using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class UnCollectSongRsp : ProtoBody
    {
    }
}
