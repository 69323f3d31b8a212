/*
 * Dance modes from None at zero to Beatup at four; Max, at five, ends the list.
 */
namespace Protocols
{
    public enum EDanceMode
    {
        None,
        Karaoke,
        Audition,
        Bubble,
        Beatup,
        Max
    }
}
