/*
 * Sex values: None is zero, Male is one, Female is two and Max is three.
 */
namespace Protocols
{
    public enum ESex
    {
        None,
        Male,
        Female,
        Max
    }
}
