/*
 * Protobuf base contract for a scene summary; ProtoInclude tags 100 and 101 let
 * DanceSceneBriefInfoNtf or WeddingSceneInfoNtf subtypes travel in its place, so those tags must
 * stay clear of member numbers 1 to 4.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    [ProtoInclude(100, typeof(DanceSceneBriefInfoNtf))]
    [ProtoInclude(101, typeof(WeddingSceneInfoNtf))]
    public class SceneBriefInfoNtf : ProtoBody
    {
        [ProtoMember(1)]
        public int sceneIndex;

        [ProtoMember(2)]
        public string sceneName;

        [ProtoMember(3)]
        public bool hasPassword;

        [ProtoMember(4)]
        public int state;
    }
}
