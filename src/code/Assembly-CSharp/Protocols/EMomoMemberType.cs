/*
 * Member tiers: Non is zero, then Normal, Annual and Flagship, with AnnualSVIP at four.
 */
namespace Protocols
{
    public enum EMomoMemberType
    {
        Non,
        Normal,
        Annual,
        Flagship,
        AnnualSVIP
    }
}
