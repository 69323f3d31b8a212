using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class CollectSongRsp : ProtoBody
    {
    }
}
