/*
 * Item config contract: male and female item list strings, a common RewardItem, and a
 * SetCommonItem method.
 */
namespace Protocols
{
    public interface ICommonGameItemConfig
    {
        string MaleItemList { get; set; }
        string FemaleItemList { get; set; }
        RewardItem CommonItem { get; set; }
        void SetCommonItem();
    }
}
