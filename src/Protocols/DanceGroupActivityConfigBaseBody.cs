/*
 * Polymorphic base for activity configs: ProtoInclude tags 10 to 14 select SignIn, Boom, Mission,
 * Doodle and Intro, an order that differs from the brief hierarchy.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    [ProtoInclude(10, typeof(DanceGroupActivityConfigSignInBody))]
    [ProtoInclude(11, typeof(DanceGroupActivityConfigBoomBody))]
    [ProtoInclude(12, typeof(DanceGroupActivityConfigMissionBody))]
    [ProtoInclude(13, typeof(DanceGroupActivityConfigDoodleBody))]
    [ProtoInclude(14, typeof(DanceGroupActivityConfigIntroBody))]
    public class DanceGroupActivityConfigBaseBody
    {
        [ProtoMember(1)]
        public EDGActivityTypes Type;
    }
}
