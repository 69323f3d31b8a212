/// <summary>
/// Match operator that adds an array of click times, stored by InitMultiClick as given.
/// </summary>
public class OsuOperatorMultiClick : OsuMatchOperator
{
    public float[] ClickTime { get; private set; }

    public void InitMultiClick(float[] clickTime)
    {
        ClickTime = clickTime;
    }
}
