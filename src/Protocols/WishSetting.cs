/*
 * Setting holding a single wish item id, carried inside SystemSettingNtf.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class WishSetting
    {
        [ProtoMember(1)]
        public int wishItemId;
    }
}
