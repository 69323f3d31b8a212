public enum ESceneLeaveType
{
    ChangeScene,
    KickRole,
    GBReady
}
