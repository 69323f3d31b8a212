/*
 * Has no fields, so Protocol.ToBytes yields an empty byte array for it.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerSongScoreNtf : ProtoBody
    {
    }
}
