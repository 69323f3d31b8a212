/*
 * Protobuf reply listing store items, a float VIPDiscount and an ErrorID; here the error is tag 3,
 * not tag 1.
 */
using System.Collections.Generic;
using ProtoBuf;
using Protocols.Error;

namespace Protocols
{
    [ProtoContract]
    public class GetDanceGroupStoreInfoRsp : ProtoBody
    {
        [ProtoMember(1)]
        public List<DanceGroupStoreItemBody> ItemSet = new List<DanceGroupStoreItemBody>();
        [ProtoMember(2)]
        public float VIPDiscount;
        [ProtoMember(3)]
        public ErrorID Error;
    }
}
