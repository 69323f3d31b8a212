/// <summary>
/// Nested player status codes with explicit values 4 and 5.
/// </summary>
public class Player
{
    public enum EStatus
    {
        FineArts_PlayerWithoutPrepare = 4,
        FineArts_Lookon = 5
    }
}
