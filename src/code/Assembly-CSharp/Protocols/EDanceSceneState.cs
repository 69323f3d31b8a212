/*
 * Dance scene states run in sequence from None to End at six, then jump to CountDownToDestroy at
 * 99 and Destroy at 100.
 */
namespace Protocols
{
    public enum EDanceSceneState
    {
        None,
        Idle,
        Waiting,
        Preparing,
        Playing,
        Ending,
        End,
        CountDownToDestroy = 99,
        Destroy = 100
    }
}
