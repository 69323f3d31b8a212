/*
 * Item columns: Equipment is zero and Props is one.
 */
namespace Protocols
{
    public enum EItemColumn
    {
        Equipment,
        Props
    }
}
