/*
 * Empty failure response; it declares no serialized fields of its own.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerAgreeJoinSceneReqFailRsp : ProtoBody
    {
    }
}
