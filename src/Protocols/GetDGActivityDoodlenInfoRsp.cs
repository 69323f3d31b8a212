using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class GetDGActivityDoodlenInfoRsp : ProtoBody
    {
    }
}
