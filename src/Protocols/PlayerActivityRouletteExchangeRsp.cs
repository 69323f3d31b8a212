/*
 * Exchange reply contract with no members, so it carries no error code.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerActivityRouletteExchangeRsp : ProtoBody
    {
    }
}
