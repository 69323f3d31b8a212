/*
 * Nine independent bool flags with tags 1 to 9, one for each numbered loading entry.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class LoadADSetting
    {
        /// <summary>
        /// Each tag equals the name's suffix minus 9, so loading_10 is tag 1 and loading_18 is tag
        /// 9.
        /// </summary>
        [ProtoMember(1)]
        public bool loading_10;
        [ProtoMember(2)]
        public bool loading_11;
        [ProtoMember(3)]
        public bool loading_12;
        [ProtoMember(4)]
        public bool loading_13;
        [ProtoMember(5)]
        public bool loading_14;
        [ProtoMember(6)]
        public bool loading_15;
        [ProtoMember(7)]
        public bool loading_16;
        [ProtoMember(8)]
        public bool loading_17;
        [ProtoMember(9)]
        public bool loading_18;
    }
}
