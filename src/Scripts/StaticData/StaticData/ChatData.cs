/*
 * Declares three protobuf-net contracts for static text tables: preset chat lines, chat emotions
 * with an icon, and error code texts. Each has its integer id as member 1.
 */
using ProtoBuf;

namespace StaticData
{
    [ProtoContract]
    public class NormalChatStaticData
    {
        [ProtoMember(1)]
        public readonly int Id;
        [ProtoMember(2)]
        public readonly string Text;
    }

    [ProtoContract]
    public class ChatEmotionStaticData
    {
        [ProtoMember(1)]
        public readonly int Id;
        [ProtoMember(2)]
        public readonly string Text;
        [ProtoMember(3)]
        public readonly string Icon;
    }

    [ProtoContract]
    public class ErrorCodeStaticData
    {
        [global::ProtoBuf.ProtoMember(1)]
        public readonly int id; //错误码ID

        [global::ProtoBuf.ProtoMember(2)]
        public readonly string code; //弹出提示语句 后台格式化 UseI18N(ErrID)

        [global::ProtoBuf.ProtoMember(3)]
        public readonly string content; //客户端自行格式化 UseI18N(Content)
    }
}
