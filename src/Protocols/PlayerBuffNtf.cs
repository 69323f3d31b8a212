/*
 * Notification mapping integer keys to BuffData; the dictionary starts out empty rather than null.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerBuffNtf : ProtoBody
    {
        [ProtoMember(1)]
        public Dictionary<int, BuffData> m_dictBuffs = new Dictionary<int, BuffData>();
    }
}
