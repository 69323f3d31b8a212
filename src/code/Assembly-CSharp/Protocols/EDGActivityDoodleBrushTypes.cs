/*
 * Byte-sized doodle brush colours: None is zero, followed by Pink, Green and Purple.
 */
namespace Protocols
{
    public enum EDGActivityDoodleBrushTypes : byte
    {
        None,
        Pink,
        Green,
        Purple
    }
}
