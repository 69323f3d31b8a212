/*
 * Byte-sized item catalogues: Normal is zero and Resource is one.
 */
namespace Protocols
{
    public enum EItemCatalogues : byte
    {
        Normal,
        Resource
    }
}
