/*
 * Wedding scene roles, numbered from None at zero to Audiance at seven in declared order.
 */
namespace Protocols
{
    public enum EWeddingScenePlayerStatus
    {
        None,
        Host,
        Guest,
        Bride,
        Bridesmaid,
        Groom,
        Groomsman,
        Audiance
    }
}
