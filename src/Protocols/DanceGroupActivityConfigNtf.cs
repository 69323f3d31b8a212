/*
 * Notification carrying the config list; it has no initializer, so it is null when no entries are
 * sent.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class DanceGroupActivityConfigNtf : ProtoBody
    {
        [ProtoMember(1)]
        public List<DanceGroupActivityConfigBaseBody> ConfigList;
    }
}
