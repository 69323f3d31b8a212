using ProtoBuf;

namespace Protocols
{
    // the bodies that travel as ProtoBody inside other messages (RoleLoginNtf.infos)
    [ProtoContract]
    [ProtoInclude(100, typeof(SystemSettingNtf))]
    [ProtoInclude(101, typeof(PlayerAttrClientNtf))]
    [ProtoInclude(102, typeof(PlayerBuffNtf))]
    public abstract class ProtoBody
    {
    }
}
