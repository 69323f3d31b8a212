/*
 * Play ways: None is zero, then Normal and Love, with Max at three.
 */
namespace Protocols
{
    public enum EPlayWay
    {
        None,
        Normal,
        Love,
        Max
    }
}
