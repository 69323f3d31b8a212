/*
 * Wedding scene states: None is zero, Idle is one, InCeremony is two and CountDownToDestroy is 99.
 */
namespace Protocols
{
    public enum EWeddingSceneState
    {
        None,
        Idle,
        InCeremony,
        CountDownToDestroy = 99
    }
}
