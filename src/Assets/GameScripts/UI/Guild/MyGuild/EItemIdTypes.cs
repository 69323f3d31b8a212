/// <summary>
/// Named item ids used in code; this holds one value.
/// </summary>
public enum EItemIdTypes
{
    DG_Donate_Money_id = 5102
}
