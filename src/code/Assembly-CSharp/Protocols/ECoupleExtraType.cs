/*
 * Couple extra kinds; WishAddIntimacy, at zero, is the only member.
 */
namespace Protocols
{
    public enum ECoupleExtraType
    {
        WishAddIntimacy
    }
}
