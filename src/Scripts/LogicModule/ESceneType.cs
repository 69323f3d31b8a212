/// <summary>
/// Three scene types with explicit values one to three; zero matches no member.
/// </summary>
public enum ESceneType
{
    DanceLobby = 1,
    DanceWaitRoom = 2,
    Wedding = 3
}
