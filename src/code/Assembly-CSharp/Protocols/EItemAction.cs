/*
 * Item change actions: None is zero, Add is one and Remove is two.
 */
namespace Protocols
{
    public enum EItemAction
    {
        None,
        Add,
        Remove
    }
}
