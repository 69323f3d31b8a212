using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class SetSignInMoodReq : ProtoBody
    {
    }
}
