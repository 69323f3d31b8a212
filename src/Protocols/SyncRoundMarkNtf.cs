using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class SyncRoundMarkNtf : ProtoBody
    {
    }
}
