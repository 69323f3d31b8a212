/// <summary>
/// Result codes from Succeed at zero through Loaded at six, with Max last at seven.
/// </summary>
public enum ErrorCode
{
    Succeed,
    ParamError,
    PicNotFound,
    InvalidMultiPart,
    OssAssumeRoleFailed,
    SessionIdAuthFailed,
    Loaded,
    Max
}
