/// <summary>
/// Envelope progress states, numbered from NotFinish at zero to Finished at three in declared
/// order.
/// </summary>
public enum EnvelopeState
{
    NotFinish,
    Received,
    Complete,
    Finished
}
