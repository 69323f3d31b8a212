/*
 * Dance group log record kinds, numbered from None at zero to SignInStageReward at eight.
 */
namespace Protocols
{
    public enum EDGRecordType
    {
        None,
        Create,
        Join,
        Leave,
        KickOutOf,
        SetPosition,
        Donate,
        Consumption,
        SignInStageReward
    }
}
