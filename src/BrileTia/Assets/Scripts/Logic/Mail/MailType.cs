public enum MailType
{
    /// <summary>
    /// Mail kinds; the only member, MAILTYPE_SYSTEM, has value zero.
    /// </summary>
    MAILTYPE_SYSTEM
}
