/// <summary>
/// Three user kinds, Guest, BindGuest and NormalUser, valued 0 to 2.
/// </summary>
public enum EMMUserType
{
    Guest,
    BindGuest,
    NormalUser
}
