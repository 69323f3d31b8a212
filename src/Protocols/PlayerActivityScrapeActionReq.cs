/*
 * Scrape action giving the activity, a page index, an EScrapeOp kind and the int position it
 * applies to.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerActivityScrapeActionReq : ProtoBody
    {
        [ProtoMember(1)]
        public int activityId;

        [ProtoMember(2)]
        public int pageIndex;

        [ProtoMember(3)]
        public EScrapeOp opKind;

        [ProtoMember(4)]
        public int opPos;
    }
}
