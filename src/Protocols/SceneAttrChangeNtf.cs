using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class SceneAttrChangeNtf : ProtoBody
    {
    }
}
