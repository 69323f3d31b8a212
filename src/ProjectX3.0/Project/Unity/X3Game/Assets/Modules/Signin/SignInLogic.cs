/// <summary>
/// Relays sign-in server replies. Each registered handler passes the reply body to SignInData to
/// update shared state, then broadcasts an L2U event so the UI can refresh. Sign-in and mood
/// replies also show a bubble tip on failure and pass the error code to listeners, with the buff
/// description added for mood. ClearLogicData resets the reward-list flag, clears SignInData and
/// drops the singleton.
/// </summary>
public class SignInLogic : LogicModule
{
    private static SignInLogic s_SignInLogic;
    /// <summary>
    /// Lazily created; ClearLogicData nulls the backing field, so the next access gives a new
    /// instance with the flag false.
    /// </summary>
    public static SignInLogic signInLogic
    {
        get
        {
            if (s_SignInLogic == null)
            {
                s_SignInLogic = new SignInLogic();
            }
            return s_SignInLogic;
        }
    }

    private bool m_HasInitSignInRewardList;
    public bool HasInitSignInRewardList
    {
        get { return m_HasInitSignInRewardList; }
    }
    public override void RegistLogicMsg()
    {
        AttachLogicMsgProcesser((ushort)Protocols.ProtoID.CMD_SIGNIN_GET_SIGN_IN_REWARD_LIST_RSP, HandleGetSignInRewardListRsp);
        AttachLogicMsgProcesser((ushort)Protocols.ProtoID.CMD_SIGNIN_SIGN_IN_RSP, HandleSignInRsp);
        AttachLogicMsgProcesser((ushort)Protocols.ProtoID.CMD_SIGNIN_SET_SIGN_IN_MOOD_RSP, HandleSetSignInMoodRsp);
        AttachLogicMsgProcesser((ushort)Protocols.ProtoID.CMD_SIGNIN_GET_SIGN_IN_STATE_RSP, HandleGetSignInStateRsp);
    }
     
    void HandleGetSignInRewardListRsp(Protocols.Protocol protocol)
    {
        // Set before the reply is read, so the flag means a reward-list reply has arrived, not
        // that it succeeded.
        m_HasInitSignInRewardList = true;
        Protocols.GetSignInRewardListRsp rsp = protocol.GetBody() as Protocols.GetSignInRewardListRsp;
        SignInData.Instance.HandleGetSignInRewardListRsp(rsp);

        Messenger.Broadcast("L2U_SignIn_GetSignInRewardListRsp", MessengerMode.DONT_REQUIRE_LISTENER);
    }

    void HandleGetSignInStateRsp(Protocols.Protocol protocol)
    {
        Protocols.GetSignInStateRsp rsp = protocol.GetBody() as Protocols.GetSignInStateRsp;
        SignInData.Instance.HandleGetSignInStateRsp(rsp);

        Messenger.Broadcast("L2U_SignIn_GetSignInStateRsp", MessengerMode.DONT_REQUIRE_LISTENER);
    }

    void HandleSignInRsp(Protocols.Protocol protocol)
    {
        Protocols.SignInRsp rsp = protocol.GetBody() as Protocols.SignInRsp;
        // SignInData receives the reply before the error check, even on failure, and the UI event
        // fires in both cases with the error code.
        SignInData.Instance.HandleSignInRsp(rsp);

        if (rsp.error != Protocols.Error.ErrorID.Success)
        {
            CommonUI.Instance.BubbleTips.Push(SystemTips.GetTipsContent(rsp.error.ToString()));
        }

        Messenger<Protocols.Error.ErrorID>.Broadcast("L2U_SignIn_SignInRsp", rsp.error, MessengerMode.DONT_REQUIRE_LISTENER);
    }

    void HandleSetSignInMoodRsp(Protocols.Protocol protocol)
    {
        Protocols.SetSignInMoodRsp rsp = protocol.GetBody() as Protocols.SetSignInMoodRsp;
        SignInData.Instance.HandleSetSignInMoodRsp(rsp);

        if (rsp.error != Protocols.Error.ErrorID.Success)
        {
            CommonUI.Instance.BubbleTips.Push(SystemTips.GetTipsContent(rsp.error.ToString()));
        }

        // Listeners get the error code and rsp.buffDesc together, whether or not the call
        // succeeded.
        Messenger<Protocols.Error.ErrorID, string>.Broadcast("L2U_SignIn_SetSignInMoodRsp", rsp.error, rsp.buffDesc, MessengerMode.DONT_REQUIRE_LISTENER);
    }

    public override void ClearLogicData()
    {
        m_HasInitSignInRewardList = false;
        SignInData.Instance.ClearData();
        s_SignInLogic = null;
    }
}
