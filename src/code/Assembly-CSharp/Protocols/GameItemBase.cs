/*
 * Base of the item types, holding the catalogue that each subclass sets in its constructor.
 */
namespace Protocols
{
    public abstract class GameItemBase
    {
        public EItemCatalogues catalog;

        protected GameItemBase(EItemCatalogues itemCatalog)
        {
            catalog = itemCatalog;
        }
    }
}
