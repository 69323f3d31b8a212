/*
 * Contract that declares no fields, so each list entry of this type carries no data.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class DGActivityDoodleBrushItemConfigBody
    {
    }
}
