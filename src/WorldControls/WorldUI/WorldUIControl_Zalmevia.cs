/*
 * Controls two platform buttons and forwards their clicks to the platform layer. InitData shows
 * the bind button only on the North America platform while the bind state is "nobind", and the
 * invite button follows the server's share setting. WorldUIControl calls InitData when shown and
 * again after a bind succeeds.
 */
using UnityEngine;
using Protocols;

public class WorldUIControl_Zalmevia : MonoBehaviour
{
    //北美用户绑定账号
    [SerializeField]
    GameObject m_UserBindBtn;

    //极速邀请好友
    [SerializeField]
    GameObject m_InviteFriends;

    public void InitData()
    {
        bool isNorthAmerica = PCommonLogic.PlatformID == EPID.NORTHAMERICA;
        m_UserBindBtn.SetActive(isNorthAmerica && ThirdPlatformFlag.s_sZalmeviaUserBindState.Equals("nobind"));
        m_InviteFriends.SetActive(ServerSetting.SwitchSetting.shareSetting);
    }

    public void OnClientUserBind()
    {
        PCommonLogic.SendPlatformMessage(PEventMessage.BindAccount);
    }

    /// <summary>
    /// 极速邀请好友
    /// </summary>
    public void OnClientInviteFriends()
    {
        PCommonLogic.SendPlatformMessage(PEventMessage.InviteFriend);
    }

    /// <summary>
    /// 用户中心
    /// </summary>
    void OnClientUserCenter()
    {
        PCommonLogic.SendPlatformMessage(PEventMessage.UserCenter);
    }
}
