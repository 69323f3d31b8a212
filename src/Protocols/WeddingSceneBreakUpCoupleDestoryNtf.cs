/*
 * Notice with no fields; receiving the type is the message.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class WeddingSceneBreakUpCoupleDestoryNtf : ProtoBody
    {
    }
}
