/*
 * Function kinds: None is zero and SevenDayCrazy is one.
 */
namespace Protocols
{
    public enum EFunctionType
    {
        None,
        SevenDayCrazy
    }
}
