/*
 * Skin colours from White at zero to Black at two; MaxColour, at three, equals their number.
 */
namespace Protocols
{
    public enum SkinColour
    {
        White,
        Yellow,
        Black,
        MaxColour
    }
}
