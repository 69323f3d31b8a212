using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class GetSignInRewardListRsp : ProtoBody
    {
    }
}
