/*
 * Wedding scene details on top of the scene brief notice: scene id and type, groom and bride ids,
 * names, VIP flags and levels and avatar strings, guest and audience counts with their maximums,
 * and a countdown in seconds.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class WeddingSceneInfoNtf : SceneBriefInfoNtf
    {
        [ProtoMember(1)]
        public int sceneId;

        [ProtoMember(2)]
        public int weddingSceneType;

        [ProtoMember(3)]
        public ulong groomId;

        [ProtoMember(4)]
        public string groomName;

        /// <summary>
        /// VIP flags here are ints, while WeddingScenePlayerDetailInfo uses a bool for the same
        /// idea.
        /// </summary>
        [ProtoMember(5)]
        public int maleIsVip;

        [ProtoMember(6)]
        public int maleVipLevel;

        [ProtoMember(7)]
        public string maleAvatar;

        [ProtoMember(8)]
        public ulong brideId;

        [ProtoMember(9)]
        public string brideName;

        [ProtoMember(10)]
        public int femaleIsVip;

        [ProtoMember(11)]
        public int femaleVipLevel;

        [ProtoMember(12)]
        public string femaleAvatar;

        [ProtoMember(13)]
        public int guestCount;

        [ProtoMember(14)]
        public int maxGuestCount;

        [ProtoMember(15)]
        public int audianceCount;

        [ProtoMember(16)]
        public int maxAudianceCount;

        /// <summary>
        /// The only double in the message; the remaining time as seconds.
        /// </summary>
        [ProtoMember(17)]
        public double countDownSeconds;
    }
}
