using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class UnCollectSongReq : ProtoBody
    {
    }
}
