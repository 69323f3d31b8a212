/*
 * Scrape operations under a protobuf contract: SCRAPE_OP_ONE is one and SCRAPE_OP_ALL is two; no
 * member is zero.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public enum EScrapeOp
    {
        SCRAPE_OP_ONE = 1,
        SCRAPE_OP_ALL
    }
}
