/*
 * Protobuf reply with an overall ErrorID, the mail item ids drawn, and errorMap giving a separate
 * ErrorID for each mail item id.
 */
using System.Collections.Generic;
using ProtoBuf;
using Protocols.Error;

namespace Protocols
{
    [ProtoContract]
    public class DrawMailAttacherRsp : ProtoBody
    {
        [ProtoMember(1)]
        public ErrorID error;
        [ProtoMember(2)]
        public List<long> mailItemIdList = new List<long>();
        /// <summary>
        /// Both collections start empty, so a reply with no per-mail errors arrives with an empty
        /// map.
        /// </summary>
        [ProtoMember(3)]
        public Dictionary<long, ErrorID> errorMap = new Dictionary<long, ErrorID>();
    }
}
