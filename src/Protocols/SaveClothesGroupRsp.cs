/*
 * Protobuf message body returning the nested SaveClothesGroupReq and a map from int keys to
 * ErrorID values.
 */
using System.Collections.Generic;
using ProtoBuf;
using Protocols.Error;

namespace Protocols
{
    [ProtoContract]
    public class SaveClothesGroupRsp : ProtoBody
    {
        [ProtoMember(1)]
        public SaveClothesGroupReq req;
        [ProtoMember(2)]
        public Dictionary<int, ErrorID> dictErrors;
    }
}
