/*
 * Request whose only field is an oath string.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerChangeOathReq : ProtoBody
    {
        [ProtoMember(1)]
        public string oath;
    }
}
