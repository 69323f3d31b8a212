/*
 * Shows one Momo contact row. RefreshUI fills name, sex, distance and last-online text, starts a
 * head photo download as a coroutine, and chooses between an apply-for-friend button and an invite
 * button. The buttons call OnApply, which requests the player's base info by puid, or OnInvite,
 * which asks the platform to send a game invite. The current OSSPhotoLoader is held in
 * m_PhotoLoader and released on refresh and on disable.
 */
using Protocols;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 附近玩家Item
/// </summary>
public class MomoFriendElem : MonoBehaviour
{
    /// <summary>
    /// 头像
    /// </summary>
    [SerializeField]
    RawImage m_HeadIcon;
    /// <summary>
    /// 昵称
    /// </summary>
    [SerializeField]
    Text m_UserName;
    /// <summary>
    /// 距离
    /// </summary>
    [SerializeField]
    Text m_Distance;
    /// <summary>
    /// 上次在线时间
    /// </summary>
    [SerializeField]
    Text m_Time;
    //选中
    [SerializeField]
    Image m_CheckedImg;
    //申请加好友按钮
    [SerializeField]
    RectTransform m_ApplyBtn;
    //邀请加入赛事匹配按钮
    [SerializeField]
    RectTransform m_InviteBtn;
    //性别
    [SerializeField]
    Image m_SexImage;
    //头像下载器
    private OSSPhotoLoader m_PhotoLoader;

    #region 外部属性
    //MomoId
    public string MomoId { get; private set; }
    //选中
    public bool Checked
    {
        set
        {
            m_CheckedImg.gameObject.SetActive(value);
        }
    }
    //点击回调
    public Action<MomoFriendElem> OnClickAction { get; set; }
    #endregion

    #region 外部方法
    public void RefreshUI(MomoFriendInfo info)
    {
        MomoId = info.momoId;
        m_SexImage.sprite = CommonUI.Instance.GetSexSmallSprite(info.sex);
        // Hidden until the new photo loads, so the previous texture is not shown for this contact.
        m_HeadIcon.gameObject.SetActive(false);
        //加载玩家头像
        if (m_PhotoLoader != null)
        {
            m_PhotoLoader.RelaseLoader();
            m_PhotoLoader = null;
        }
        StartCoroutine(LoadHead(info.headUrl));
        //是否已经是游戏好友
        bool alreadyGameFriend = false;
        // A contact counts as already a game friend when some wrapped friend has a non-empty puid
        // equal to this MomoId; then both buttons are hidden.
        foreach (var item in FriendLogic.Instance.WrapFriends)
        {
            if (!string.IsNullOrEmpty(item.Value.friendInfo.puid) && item.Value.friendInfo.puid == MomoId)
            {
                alreadyGameFriend = true;
                break;
            }
        }
        if (alreadyGameFriend)
            HideBtn();
        else
        {
            // Otherwise exactly one button shows: apply when isAuthorized is true, invite when it
            // is false.
            m_ApplyBtn.gameObject.SetActive(info.isAuthorized);
            m_InviteBtn.gameObject.SetActive(!info.isAuthorized);
        }
        //昵称
        m_UserName.text = info.name;
        //距离
        if (info.distance < 0)
        {
            m_Distance.text = "--";
        }
        else
        {
            // Divided by 1000 and truncated to two decimals, e.g. 1234 gives 123.4, then 123, then
            // "1.23km"; a negative distance takes the "--" branch instead.
            float km = (int)((info.distance / 1000f) * 100) / 100f;
            m_Distance.text = km + "km";
        }
        //上次在线时间
        m_Time.text = info.distanceTimeString;
    }

    public void HideBtn()
    {
        m_ApplyBtn.gameObject.SetActive(false);
        m_InviteBtn.gameObject.SetActive(false);
    }

    private IEnumerator LoadHead(string SmallPhotoUrl)
    {
        m_PhotoLoader = OSSPhotoLoader.DownLoadPhoto(SmallPhotoUrl);
        IEnumerator itor = m_PhotoLoader.DownloadPhoto();
        // Advances the download enumerator one step per frame until it finishes.
        while (itor.MoveNext())
        {
            yield return null;
        }

        // On failure the head icon stays hidden.
        if (m_PhotoLoader.m_Sucessed)
        {
            m_HeadIcon.texture = m_PhotoLoader.GetTexture;
            m_HeadIcon.gameObject.SetActive(true);
        }
    }

    //发送加好友申请
    public void OnApply()
    {
        GetPlayerBaseInfoReq req = new GetPlayerBaseInfoReq();
        // Looked up by puid with playerId 0; the reply is awaited through NetWaitControl on the
        // base-info response id.
        req.playerId = 0;
        req.puid = MomoId;
        ClientNet.SendMessage(req);
        NetWaitControl.StartWaiting(ProtoID.CMD_PLAYER_GET_BASEINFO_RSP);
    }
    //发送比赛邀请
    public void OnInvite()
    {
        PCommonLogic.CallPlatformMethod("inviteGame", new string[] { MomoId, "Let's dance，i'm waiting for you in（" + LoginLogic.loginLogic.ZoneName + "）!" });
        CommonUI.Instance.BubbleTips.Push(SystemTips.GetTipsContent("InviteSceneSendSuccess"), false);
    }

    //点击Item
    public void OnClick()
    {
        if (OnClickAction != null)
            OnClickAction(this);
    }
    #endregion

    #region 内部方法
    /// <summary>
    /// The loader is released while the row is inactive; RefreshUI creates a new one on the next
    /// refresh.
    /// </summary>
    private void OnDisable()
    {
        if (m_PhotoLoader != null)
        {
            m_PhotoLoader.RelaseLoader();
            m_PhotoLoader = null;
        }
    }
    #endregion
}
