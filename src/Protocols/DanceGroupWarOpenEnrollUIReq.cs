using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class DanceGroupWarOpenEnrollUIReq : ProtoBody
    {
    }
}
