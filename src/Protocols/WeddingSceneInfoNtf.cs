using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class WeddingSceneInfoNtf
    {
        [ProtoMember(1)]
        public int sceneId;
        [ProtoMember(2)]
        public int sceneIndex;
        [ProtoMember(3)]
        public string sceneName;
        [ProtoMember(4)]
        public bool hasPassword;
        [ProtoMember(5)]
        public int state;
        [ProtoMember(6)]
        public int weddingSceneType;
        [ProtoMember(7)]
        public int guestCount;
        [ProtoMember(8)]
        public int maxGuestCount;
        [ProtoMember(9)]
        public int audianceCount;
        [ProtoMember(10)]
        public int maxAudianceCount;
        [ProtoMember(11)]
        public double countDownSeconds;
        [ProtoMember(12)]
        public ulong groomId;
        [ProtoMember(13)]
        public string groomName;
        [ProtoMember(14)]
        public string maleAvatar;
        [ProtoMember(15)]
        public int maleIsVip;
        [ProtoMember(16)]
        public int maleVipLevel;
        [ProtoMember(17)]
        public ulong brideId;
        [ProtoMember(18)]
        public string brideName;
        [ProtoMember(19)]
        public string femaleAvatar;
        [ProtoMember(20)]
        public int femaleIsVip;
        [ProtoMember(21)]
        public int femaleVipLevel;
    }
}
