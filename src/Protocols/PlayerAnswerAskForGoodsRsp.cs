/*
 * Empty response body with no serialized fields of its own.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerAnswerAskForGoodsRsp : ProtoBody
    {
    }
}
