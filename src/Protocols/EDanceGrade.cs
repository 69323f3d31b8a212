/*
 * Dance grades numbered by declaration order: None is 0, D is 1, and so on up to SSS at 7.
 */
namespace Protocols
{
    public enum EDanceGrade
    {
        None,
        D,
        C,
        B,
        A,
        S,
        SS,
        SSS
    }
}
