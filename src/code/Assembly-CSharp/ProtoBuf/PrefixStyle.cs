/*
 * Length prefixes for streamed protobuf messages: none, base-128 varint, fixed 32-bit, or fixed
 * 32-bit big-endian.
 */
namespace ProtoBuf
{
    public enum PrefixStyle
    {
        None,
        Base128,
        Fixed32,
        Fixed32BigEndian
    }
}
