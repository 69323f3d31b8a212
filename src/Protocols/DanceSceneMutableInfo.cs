/*
 * Protobuf-serializable dance scene settings: music id, dance mode, difficulty, play way,
 * background id and a check code string. Enums travel as integers.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class DanceSceneMutableInfo
    {
        [ProtoMember(1)]
        public int musicId;

        [ProtoMember(2)]
        public EDanceMode mode;

        [ProtoMember(3)]
        public EDifficulty difficulty;

        [ProtoMember(4)]
        public EPlayWay playWay;

        [ProtoMember(5)]
        public int backgroundId;

        [ProtoMember(6)]
        public string playCheckCode;
    }
}
