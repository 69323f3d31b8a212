/*
 * Wedding scene player states, numbered from None at zero to End at four.
 */
namespace Protocols
{
    public enum EWeddingScenePlayerState
    {
        None,
        ToStart,
        Start,
        ToEnd,
        End
    }
}
