using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerRenameDGJobNameRsp : ProtoBody
    {
    }
}
