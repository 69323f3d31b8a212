public enum EChatTag
{
    Multiple,
    Current,
    DanceGroup,
    City,
    loudSpeaker,
    System,
    Visible,
    MiniMultiple,
    MiniLoudSpeaker
}
