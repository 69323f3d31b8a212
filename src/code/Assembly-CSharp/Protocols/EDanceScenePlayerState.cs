/*
 * Dancer states within a scene, numbered in sequence from None at zero to End at eight.
 */
namespace Protocols
{
    public enum EDanceScenePlayerState
    {
        None,
        Wait,
        Equip,
        Ready,
        ToStart,
        Start,
        ToEnd,
        Busy,
        End
    }
}
