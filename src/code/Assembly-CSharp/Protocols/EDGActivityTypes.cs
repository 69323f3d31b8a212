/*
 * Byte-sized dance group activity kinds, numbered from None at zero to Intro at six.
 */
namespace Protocols
{
    public enum EDGActivityTypes : byte
    {
        None,
        SignIn,
        WeeklyBoom,
        Mission,
        Quest,
        Doodle,
        Intro
    }
}
