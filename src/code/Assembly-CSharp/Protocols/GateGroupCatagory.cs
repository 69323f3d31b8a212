/*
 * Gate group categories, numbered from None at zero to Reserverd6 at nine; the invalid value is
 * minus one, kept in CommonConst.
 */
namespace Protocols
{
    public enum GateGroupCatagory
    {
        None,
        World,
        Line,
        Zone,
        City,
        DanceGroup,
        Room,
        Reserverd4,
        Reserverd5,
        Reserverd6
    }
}
