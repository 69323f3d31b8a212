/// <summary>
/// Scene camera states: normal, custom, random or show time.
/// </summary>
public enum ESceneCameraState
{
    Normal,
    Custom,
    Random,
    ShowTime
}
