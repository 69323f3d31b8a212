/*
 * Also fieldless; the type itself is all that is sent.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class StartStageToStageSvrNtf : ProtoBody
    {
    }
}
