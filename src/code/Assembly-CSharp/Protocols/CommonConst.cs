/*
 * Holds one shared constant: the invalid gate group category, with value minus one.
 */
namespace Protocols
{
    public enum CommonConst
    {
        GateGroupCatagoryInvalidValue = -1
    }
}
