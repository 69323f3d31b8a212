using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class DoodleDGActivityDoodleReq : ProtoBody
    {
    }
}
