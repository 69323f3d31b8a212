/*
 * Byte-sized quest catalogues, numbered from None at zero to Activity at six.
 */
namespace Protocols
{
    public enum QuestCatalogues : byte
    {
        None,
        MainLine,
        BranchLine,
        Daily,
        Weekly,
        Guild,
        Activity
    }
}
