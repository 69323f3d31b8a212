using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class MemberAuthorityChangedNtf : ProtoBody
    {
    }
}
