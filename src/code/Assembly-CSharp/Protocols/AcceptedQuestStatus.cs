/*
 * Byte-sized quest progress states, numbered from None at zero to Rejecting at five.
 */
namespace Protocols
{
    public enum AcceptedQuestStatus : byte
    {
        None,
        Acceptable,
        InProgress,
        Completed,
        Submitted,
        Rejecting
    }
}
