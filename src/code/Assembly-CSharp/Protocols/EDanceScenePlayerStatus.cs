/*
 * Player roles in a dance scene, numbered from None at zero to Audiance at five.
 */
namespace Protocols
{
    public enum EDanceScenePlayerStatus
    {
        None,
        Host,
        Guest,
        Judge,
        Dancer,
        Audiance
    }
}
