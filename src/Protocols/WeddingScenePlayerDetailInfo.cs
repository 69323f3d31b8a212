/*
 * Adds to the scene player detail a level, a VIP flag and level, a position as three floats, a
 * direction given only by its x and z parts, and an orientation.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class WeddingScenePlayerDetailInfo : ScenePlayerDetailInfo
    {
        [ProtoMember(1)]
        public int level;

        [ProtoMember(2)]
        public bool isVip;

        [ProtoMember(3)]
        public int vipLevel;

        [ProtoMember(4)]
        public float fPosX;

        [ProtoMember(5)]
        public float fPosY;

        [ProtoMember(6)]
        public float fPosZ;

        [ProtoMember(7)]
        public float fDirectionX;

        [ProtoMember(8)]
        public float fDirectionZ;

        [ProtoMember(9)]
        public float fOrient;
    }
}
