/*
 * Notification pairing a DanceSceneMutableInfo with a SongScoreRankInfo; either one is null when
 * it is not sent.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerChangeMusicNtf : ProtoBody
    {
        [ProtoMember(1)]
        public DanceSceneMutableInfo info;

        [ProtoMember(2)]
        public SongScoreRankInfo championInfo;
    }
}
