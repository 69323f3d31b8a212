/*
 * A bundle of the inviter and scene details, copied by value, shown for an invitation.
 */
using Protocols;

public struct BeInvitedViewModel
{
    public PlayerBaseInfo InvitorInfo;
    public int SceneId;
    public string SceneName;
    public int SceneNo;
    public float SecondsLeft;
    public ESceneTypeDef SceneType;
    public EDanceMode DanceMode;
}
