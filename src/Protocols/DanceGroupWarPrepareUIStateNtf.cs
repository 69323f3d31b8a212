using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class DanceGroupWarPrepareUIStateNtf : ProtoBody
    {
    }
}
