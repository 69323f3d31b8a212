/// <summary>
/// Pairs an oath text with the id and name of the player who made the application.
/// </summary>
public class MarryOath {
    public ulong applyPlayerId;
    public string applyPlayerName;
    public string oath;
}
