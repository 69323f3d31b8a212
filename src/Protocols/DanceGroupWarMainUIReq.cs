using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class DanceGroupWarMainUIReq : ProtoBody
    {
    }
}
