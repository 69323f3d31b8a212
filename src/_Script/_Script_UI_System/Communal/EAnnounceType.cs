/// <summary>
/// Kinds of announcement: normal, emergency or wait room hasten.
/// </summary>
public enum EAnnounceType
{
    Normal,
    Emergency,
    WaitRoomHasten
}
