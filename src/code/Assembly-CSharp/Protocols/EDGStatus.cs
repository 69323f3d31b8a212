/*
 * Dance group status titles, numbered from None at zero to King at five in declared order.
 */
namespace Protocols
{
    public enum EDGStatus
    {
        None,
        Tsukkomi,
        Warrior,
        Chivalrous,
        KnightCommander,
        King
    }
}
