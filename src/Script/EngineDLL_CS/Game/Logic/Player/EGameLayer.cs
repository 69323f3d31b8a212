/// <summary>
/// Render layers for players; 12 and 13 are Unity layer numbers, used as bit positions in camera
/// culling masks.
/// </summary>
public enum EGameLayer
{
    Default = 0,
    Player = 12,
    Player_UI = 13
}
