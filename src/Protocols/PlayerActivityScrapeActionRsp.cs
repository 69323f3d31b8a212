/*
 * Returns an ErrorID, the page index and that page's ScrapePageData.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerActivityScrapeActionRsp : ProtoBody
    {
        [ProtoMember(1)]
        public Error.ErrorID opCodeRsp;

        [ProtoMember(2)]
        public int pageIndex;

        [ProtoMember(3)]
        public ScrapePageData pageData;
    }
}
