/*
 * Notice with no fields; receiving this type is the whole message.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class StartStageNtf : ProtoBody
    {
    }
}
