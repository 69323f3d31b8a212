/*
 * Dance scene maps: None is zero, then Circus through Subway at four.
 */
namespace Protocols
{
    public enum EDanceScene
    {
        None,
        Circus,
        SweetingWorld,
        Basketball,
        Subway
    }
}
