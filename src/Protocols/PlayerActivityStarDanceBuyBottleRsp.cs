/*
 * Reports the outcome of the bottle purchase as one ErrorID field.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerActivityStarDanceBuyBottleRsp : ProtoBody
    {
        [ProtoMember(1)]
        public Error.ErrorID errCode;
    }
}
