/*
 * Plain settings contract, not a ProtoBody, holding three item ids for rename, attribute change
 * and popularity.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class ItemSetting
    {
        [ProtoMember(1)]
        public int renameItemId;
        [ProtoMember(2)]
        public int changeAttrItemId;
        [ProtoMember(3)]
        public int popularityItemId;
    }
}
