/*
 * Share origin kinds run in sequence from None at zero to World at eleven, with Max last at
 * twelve.
 */
namespace Protocols
{
    public enum EPlayerShareType
    {
        None,
        Mall,
        WaitRoom,
        WeddingScene,
        UpGrade,
        Photo,
        Wish,
        Bag,
        DanceEnd,
        WedidngStartScene,
        Rank,
        World,
        Max
    }
}
