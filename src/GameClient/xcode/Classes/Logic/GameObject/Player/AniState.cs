/// <summary>
/// Plain data holder for an animation state's name, motion and timing values.
/// </summary>
public class AniState
{
    public string Name;
    public string Motion;
    public float Speed;
    public float Duration;
    public float ExitTime;
    public float Offest;
    public float Length;
    public float Postion;
}
