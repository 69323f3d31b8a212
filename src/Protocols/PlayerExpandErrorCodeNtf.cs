/*
 * Notification carrying a string-to-string map that starts out empty rather than null.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerExpandErrorCodeNtf : ProtoBody
    {
        [ProtoMember(1)]
        public Dictionary<string, string> dic_ErrorCode = new Dictionary<string, string>();
    }
}
