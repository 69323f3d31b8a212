/*
 * A dialog for sending a friend request to the player in FriendInfo, letting the sender pick a
 * form of address from a combo box. RefreshUI fills the combo with call names from
 * SocialCallStaticData chosen by the target's sex, and OnClickOk maps the selected name back to
 * its id for the request. The platform-friend branch in OnClickOk depends on a toggle that
 * RefreshUI hides. Every confirm or cancel folds the combo and hides the dialog.
 */
using System.Collections.Generic;
using Protocols;
using StaticData;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
public enum EApplyFriendStatus
{
    Default,
    Added
}
public class ApplyFriendTipsBox : MonoBehaviour
{
    [SerializeField]
    CustomComboBox m_ComboBox;
    [SerializeField]
    AddFriendItem m_Item;
    [SerializeField]
    private Toggle m_ApplyMomoFriendToggle;
    [SerializeField]
    private RectTransform m_ContentRect;

    private FriendInfo m_FriendInfo;
    private List<string> m_ComboBoxData = new List<string>();

    void Awake()
    {
        // Survives scene loads and starts hidden until a caller shows it.
        DontDestroyOnLoad(this);
        gameObject.SetActive(false);
    }

    public FriendInfo FriendInfo
    {
        get { return m_FriendInfo; }
    }

    /// <summary>
    /// The combo always lists id 1 first, then ids 3 and 4 for a female target or ids 2 and 5 for a
    /// male target. Any other sex gets only id 1.
    /// </summary>
    public void RefreshUI(FriendInfo info)
    {
        m_FriendInfo = info;
        m_Item.FriendInfo = m_FriendInfo;

        SocialCallStaticData data;
        m_ComboBoxData.Clear();
        //玩家
        data = StaticDataVisitor.Instance.GetDataById<SocialCallStaticData>(1);
        m_ComboBoxData.Add(data.Name);
        if (m_FriendInfo.sex == ESex.Female)
        {
            //小姐姐
            data = StaticDataVisitor.Instance.GetDataById<SocialCallStaticData>(3);
            m_ComboBoxData.Add(data.Name);
            //帅姐
            data = StaticDataVisitor.Instance.GetDataById<SocialCallStaticData>(4);
            m_ComboBoxData.Add(data.Name);
        }
        else if (m_FriendInfo.sex == ESex.Male)
        {
            //帅哥哥
            data = StaticDataVisitor.Instance.GetDataById<SocialCallStaticData>(2);
            m_ComboBoxData.Add(data.Name);
            //靓仔
            data = StaticDataVisitor.Instance.GetDataById<SocialCallStaticData>(5);
            m_ComboBoxData.Add(data.Name);
        }
        m_ComboBox.Data = m_ComboBoxData;

        #region 调整尺寸
        Vector2 temp = m_ContentRect.sizeDelta;
        m_ApplyMomoFriendToggle.gameObject.SetActive(false);
        // Hides the platform-friend toggle and fixes the content height at 250.
        m_ContentRect.sizeDelta = new Vector2(temp.x, 250f);
        #endregion

        // The toggle is checked but stays hidden, so the activeSelf test in OnClickOk skips the
        // platform request.
        m_ApplyMomoFriendToggle.isOn = true;

    }

    public void OnClickClose()
    {
        m_ComboBox.IsUnfloded = false;
        gameObject.SetActive(false);
    }

    public void OnClickOk()
    {
        ApplyAddFriendReq req = new ApplyAddFriendReq();
        req.targetPlayerId = FriendInfo.id;
        // Falls back to call id 1 when no static entry matches the selected name.
        req.call = 1;
        // The lookup goes by display name, so if two entries share a name the first one enumerated
        // wins.
        string firendCall = m_ComboBoxData[m_ComboBox.CurIdx];
        foreach (SocialCallStaticData data in StaticDataVisitor.Instance.GetDataEnumerator<SocialCallStaticData>())
        {
            if (data.Name == firendCall)
            {
                req.call = data.Id;
                break;
            }
        }
        ClientNet.SendMessage(req);

        //是否是momo联系人并且勾选了要发送momo好友申请
        if (m_ApplyMomoFriendToggle.gameObject.activeSelf && m_ApplyMomoFriendToggle.isOn
            && string.IsNullOrEmpty(m_FriendInfo.puid) == false)
        {
            //player是momo联系人并且选中发送momo好友申请
            if (LoginLogic.loginLogic.MMUseData.UserType == EMMUserType.NormalUser)
            {
                // Calls the platform's applyFriend method with the target's platform user id.
                PCommonLogic.CallPlatformMethod("applyFriend", new string[] { m_FriendInfo.puid, string.Empty });
                //提示已发送momo申请
                CommonUI.Instance.BubbleTips.Push(SystemTips.GetTipsContent("MoMoFriendReqHasSend"));
            }
            else
            {
                //绑定游客模式下不能添加好友
                CommonUI.Instance.BubbleTips.Push(SystemTips.GetTipsContent("BindGuestCanNotAddFriend"));
            }
        }

        OnClickClose();
    }

    public void OnClickCancel()
    {
        OnClickClose();
    }
    /// <summary>
    /// A click anywhere on the panel folds the open combo list.
    /// </summary>
    public void OnClickPanel(BaseEventData data)
    {
        m_ComboBox.IsUnfloded = false;
    }
}
