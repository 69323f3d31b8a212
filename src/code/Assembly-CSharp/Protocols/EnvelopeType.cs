/*
 * Envelope kinds from Advanced at zero to Small at two; Count, at three, equals the number of
 * kinds before it.
 */
namespace Protocols
{
    public enum EnvelopeType
    {
        Advanced,
        Normal,
        Small,
        Count
    }
}
