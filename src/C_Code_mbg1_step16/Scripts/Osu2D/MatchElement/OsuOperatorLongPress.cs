/// <summary>
/// Match operator that adds a press-up time and an array of tail times; InitLongPress stores the
/// given array reference.
/// </summary>
public class OsuOperatorLongPress : OsuMatchOperator
{
    public float PressUpTime { get; private set; }
    public float[] TailTime { get; private set; }

    public void InitLongPress(float fPressUpTime, float[] tailTime)
    {
        PressUpTime = fPressUpTime;
        TailTime = tailTime;
    }
}
