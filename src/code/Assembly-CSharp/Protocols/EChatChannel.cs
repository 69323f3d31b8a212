/*
 * Chat channels: player channels from None at zero to DanceGroup at six, system channels from
 * seven to eleven, and Max last at twelve.
 */
namespace Protocols
{
    public enum EChatChannel
    {
        None,
        Private,
        Current,
        City,
        SmallLoudSpeaker,
        BigLoudSpeaker,
        DanceGroup,
        System_News,
        System_Maintenance,
        System_Emergent,
        System_Prompt,
        System_DanceGroup,
        Max
    }
}
