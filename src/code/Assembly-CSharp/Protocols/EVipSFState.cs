/*
 * State changes for VIP special fairies: Add, Open, Close and Remove, numbered zero to three.
 */
namespace Protocols
{
    public enum EVipSFState
    {
        Add,
        Open,
        Close,
        Remove
    }
}
