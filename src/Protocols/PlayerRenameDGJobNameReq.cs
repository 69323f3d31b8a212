using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerRenameDGJobNameReq : ProtoBody
    {
    }
}
