/*
 * Request carrying a single EPlayerShareType value.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerGetShareTypeStateReq : ProtoBody
    {
        [ProtoMember(1)]
        public EPlayerShareType shareType;
    }
}
