/*
 * Request mapping string keys to string values; the dictionary starts out empty.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerChangeAttrReq : ProtoBody
    {
        [ProtoMember(1)]
        public Dictionary<string, string> dictAttrs = new Dictionary<string, string>();
    }
}
