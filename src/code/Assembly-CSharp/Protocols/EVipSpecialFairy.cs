/*
 * Byte-sized special fairies from Secretary at one to FuluStar at four, with Max at five; no
 * member is zero.
 */
namespace Protocols
{
    public enum EVipSpecialFairy : byte
    {
        Secretary = 1,
        Cupid,
        DanceGroupStar,
        FuluStar,
        Max
    }
}
