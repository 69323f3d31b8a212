/// <summary>
/// Ids for operation buttons, one for each action below.
/// </summary>
public enum EOperateBtnId
{
    InviteDanceGroup,
    ChangeRemarkName,
    KickWaitRoom,
    KickDG,
    AppointHost,
    AppointDancer,
    AppintJudge,
    AppintAudiance,
    AppintJob
}
