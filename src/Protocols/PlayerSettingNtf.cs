/*
 * Protobuf message body holding a byte-to-byte settings map, initialized empty rather than null.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerSettingNtf : ProtoBody
    {
        [ProtoMember(1)]
        public Dictionary<byte, byte> settingMap = new Dictionary<byte, byte>();
    }
}
