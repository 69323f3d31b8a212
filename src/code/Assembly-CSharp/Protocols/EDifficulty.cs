/*
 * Difficulty levels: None is zero, Easy to Hard follow, and Max is four.
 */
namespace Protocols
{
    public enum EDifficulty
    {
        None,
        Easy,
        Normal,
        Hard,
        Max
    }
}
