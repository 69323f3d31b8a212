/*
 * Reports the outcome of the reset as a single ErrorID errCode field.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerActivitySecretZoneResetRsp : ProtoBody
    {
        [ProtoMember(1)]
        public Error.ErrorID errCode;
    }
}
