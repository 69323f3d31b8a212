/*
 * Round ratings run from Miss at zero up to Perfect at four, followed by Max at five.
 */
namespace Protocols
{
    public enum ERoundRank
    {
        Miss,
        Bad,
        Good,
        Great,
        Perfect,
        Max
    }
}
