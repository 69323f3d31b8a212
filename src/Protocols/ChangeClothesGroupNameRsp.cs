/*
 * Reply carrying an error code plus a nested ChangeClothesGroupNameReq, so the reply holds the id
 * and name it concerns.
 */
using ProtoBuf;
using Protocols.Error;

namespace Protocols
{
    [ProtoContract]
    public class ChangeClothesGroupNameRsp : ProtoBody
    {
        [ProtoMember(1)]
        public ErrorID errorCode;
        [ProtoMember(2)]
        public ChangeClothesGroupNameReq req;
    }
}
