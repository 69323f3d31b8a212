/// <summary>
/// Daily activity targets, numbered from DA_Sign = 1 to DA_ShoppingStreet = 10.
/// </summary>
public enum EDailyActivityTarget
{
    DA_Sign = 1,
    DA_DailyTask,
    DA_CompleteSong,
    DA_Approval,
    DA_Mall,
    DA_Doodle,
    DA_DGTask,
    DA_Blessing,
    DA_Vip,
    DA_ShoppingStreet
}
