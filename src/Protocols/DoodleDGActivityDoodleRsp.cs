using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class DoodleDGActivityDoodleRsp : ProtoBody
    {
    }
}
