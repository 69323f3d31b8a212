/*
 * Couple experience sources: UseItem is zero, DanceGroup is one and DanceWithCouple is two.
 */
namespace Protocols
{
    public enum ECoupleExpSourceDef
    {
        UseItem,
        DanceGroup,
        DanceWithCouple
    }
}
