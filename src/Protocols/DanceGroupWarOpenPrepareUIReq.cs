using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class DanceGroupWarOpenPrepareUIReq : ProtoBody
    {
    }
}
