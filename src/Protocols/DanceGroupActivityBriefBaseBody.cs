/*
 * Polymorphic base for activity summaries: ProtoInclude tags 10 to 14 pick the subtype on the
 * wire, so they must stay stable and must not reuse tag 1, which Type holds.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    [ProtoInclude(10, typeof(DanceGroupActivityBriefSignInBody))]
    [ProtoInclude(11, typeof(DanceGroupActivityBriefBoomBody))]
    [ProtoInclude(12, typeof(DanceGroupActivityBriefMissionBody))]
    [ProtoInclude(13, typeof(DanceGroupActivityBriefQuestBody))]
    [ProtoInclude(14, typeof(DanceGroupActivityBriefDoodleBody))]
    public class DanceGroupActivityBriefBaseBody
    {
        [ProtoMember(1)]
        public EDGActivityTypes Type;
    }
}
