using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class SetSignInMoodRsp : ProtoBody
    {
    }
}
