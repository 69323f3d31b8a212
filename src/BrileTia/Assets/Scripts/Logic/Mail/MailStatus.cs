/// <summary>
/// Mail states, compared with mail.status as ints: STATUS_NEW is 0, STATUS_READ is 1.
/// </summary>
public enum MailStatus
{
    STATUS_NEW,
    STATUS_READ
}
