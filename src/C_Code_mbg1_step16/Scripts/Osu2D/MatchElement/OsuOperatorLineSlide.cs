/// <summary>
/// Match operator that adds a slide-up time and a horizontal slide offset, both set only through
/// InitLineSlide.
/// </summary>
public class OsuOperatorLineSlide : OsuMatchOperator
{
    public float SlideUpTime { get; private set; }
    public float SlideOffestX { get; private set; }

    public void InitLineSlide(float fSlideUpTime, float fSlideOffestX)
    {
        SlideUpTime = fSlideUpTime;
        SlideOffestX = fSlideOffestX;
    }
}
