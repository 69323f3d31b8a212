/*
 * Time units from Days at zero to Ticks at five, plus MinMax fixed at fifteen.
 */
namespace ProtoBuf
{
    internal enum TimeSpanScale
    {
        Days,
        Hours,
        Minutes,
        Seconds,
        Milliseconds,
        Ticks,
        MinMax = 15
    }
}
