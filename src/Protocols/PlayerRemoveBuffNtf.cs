using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerRemoveBuffNtf : ProtoBody
    {
    }
}
