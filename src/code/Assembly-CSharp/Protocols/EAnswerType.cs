/*
 * Answer choices: Agree is zero, Refuse is one and Ignore is two.
 */
namespace Protocols
{
    public enum EAnswerType
    {
        Agree,
        Refuse,
        Ignore
    }
}
