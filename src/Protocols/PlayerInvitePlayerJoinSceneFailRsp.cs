/*
 * Empty failure response with no fields of its own.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerInvitePlayerJoinSceneFailRsp : ProtoBody
    {
    }
}
