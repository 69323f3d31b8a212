using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class CollectSongReq : ProtoBody
    {
    }
}
