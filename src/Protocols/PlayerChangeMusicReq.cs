/*
 * Request carrying a single DanceSceneMutableInfo.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerChangeMusicReq : ProtoBody
    {
        [ProtoMember(1)]
        public DanceSceneMutableInfo info;
    }
}
