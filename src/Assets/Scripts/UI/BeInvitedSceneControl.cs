/*
 * Queues incoming invitations to join a scene and shows them one at a time in a single popup,
 * replying to the server for each one through SendPlayerIsInvitedJoinSceneReqNtfRsp. Push screens
 * each invite first. It rejects at once invites from blacklisted invitors, from non-friends while
 * stranger invites are off, and any that arrive when CanShowView fails. It accepts at once a
 * wedding invite from the player's own lover. Invites that pass are appended to m_ModelList, and
 * ShowView moves the front one into m_CurrentModel, with m_Showing marking the popup as occupied.
 * Update counts down both the queued invites and the shown one, declining any that reach zero.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Protocols;

public class BeInvitedSceneControl : MonoBehaviour
{
    [SerializeField] private BusinessCardItem m_CardItem;
    [SerializeField] private Text m_TimeText;
    [SerializeField] private Text m_TipText;
    [SerializeField] private GameObject m_ViewObj;

    /// <summary>
    /// Invitations waiting to be shown, oldest first; the one on screen is not in this list but in
    /// m_CurrentModel.
    /// </summary>
    private readonly List<BeInvitedViewModel> m_ModelList = new List<BeInvitedViewModel>();
    private BeInvitedViewModel m_CurrentModel;
    /// <summary>
    /// True while m_CurrentModel is on screen and unanswered; m_CurrentModel keeps its last value
    /// after this turns false.
    /// </summary>
    private bool m_Showing;

    /// <summary>
    /// Every path that does not queue the invite replies to the server at once, so no screened
    /// invite goes unanswered.
    /// </summary>
    public void Push(BeInvitedViewModel model)
    {
        ERelationType relationType = FriendLogic.Instance.GetRelationById(model.InvitorInfo.id);
        if (relationType == ERelationType.Black)
        {
            SendPlayerIsInvitedJoinSceneReqNtfRsp(false, model.InvitorInfo.id, model.SceneId);
            return;
        }

        PlayerSettingsData settingsData = PlayerSettingsLogic.Instance.GetPlayerSettingsData();
        bool inviteSetting = settingsData.GetPlayerSettingsByType(EPlayerSettingType.StrangerInvite);

        // With stranger invites turned off only friends get past this check; with them on, any
        // invitor who is not blacklisted does.
        if (!inviteSetting)
        {
            // Not allow stranger invite
            if (relationType != ERelationType.Friend)
            {
                // Not friend, reject automaticly
                SendPlayerIsInvitedJoinSceneReqNtfRsp(false, model.InvitorInfo.id, model.SceneId);
                return;
            }
        }

        // Invites that cannot be displayed right now are declined rather than queued.
        if (!CanShowView())
        {
            SendPlayerIsInvitedJoinSceneReqNtfRsp(false, model.InvitorInfo.id, model.SceneId);
            return;
        }

        if (model.SceneType == ESceneTypeDef.WeddingScene)
        {
            CoupleData myCoupleData = CoupleLogic.Instance.MyCoupleData.GetCoupleData();
            // A wedding invite from the main player's lover is accepted without showing the popup;
            // a null couple record skips this shortcut.
            if (myCoupleData != null && model.InvitorInfo.id == myCoupleData.GetLoverId(GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId))
            {
                SendPlayerIsInvitedJoinSceneReqNtfRsp(true, model.InvitorInfo.id, model.SceneId);
                return;
            }
        }

        // Inserting at Count appends, keeping the queue first-in first-out.
        m_ModelList.Insert(m_ModelList.Count, model);

        // ShowView does nothing while another invite is on screen, so this one waits its turn.
        ShowView();
    }

    /// <summary>
    /// Declines every queued invite and the one on screen, then empties the queue and hides the
    /// popup.
    /// </summary>
    public void HideAll()
    {
        for (int i = 0; i < m_ModelList.Count; i++)
        {
            SendPlayerIsInvitedJoinSceneReqNtfRsp(false, m_ModelList[i].InvitorInfo.id, m_ModelList[i].SceneId);
        }
        if (m_Showing)
        {
            SendPlayerIsInvitedJoinSceneReqNtfRsp(false, m_CurrentModel.InvitorInfo.id, m_CurrentModel.SceneId);
        }
        m_ModelList.Clear();
        m_Showing = false;
        SetViewVisible(false);
    }

    public bool IsShowing()
    {
        return m_Showing;
    }

    /// <summary>
    /// Unlike ignore, accepting does not advance to the next queued invite; the queue moves on at
    /// the next Push or when OnHandleAgreeInvitedJoinSceneFailRsp reports that joining failed.
    /// </summary>
    public void OnAcceptBtnClick()
    {
        SendPlayerIsInvitedJoinSceneReqNtfRsp(true, m_CurrentModel.InvitorInfo.id, m_CurrentModel.SceneId);
        SetViewVisible(false);
        m_Showing = false;
    }

    public void OnIgnoreBtnClick()
    {
        SendPlayerIsInvitedJoinSceneReqNtfRsp(false, m_CurrentModel.InvitorInfo.id, m_CurrentModel.SceneId);
        SetViewVisible(false);
        m_Showing = false;
        ShowView();
    }

    void Awake()
    {
        // Keeps this component alive across scene loads, so the queue and popup persist between
        // scenes.
        DontDestroyOnLoad(this);
        m_Showing = false;
        SetViewVisible(false);
    }

    void OnEnable()
    {
        EventManager.AddL2UEventListener<ulong>("L2U_Scene_PlayerAgreeInvitedJoinSceneFailRsp", OnHandleAgreeInvitedJoinSceneFailRsp);
    }

    void OnDisable()
    {
        EventManager.RemoveL2UEventListener<ulong>("L2U_Scene_PlayerAgreeInvitedJoinSceneFailRsp", OnHandleAgreeInvitedJoinSceneFailRsp);
    }

    private void Update()
    {
        if (m_ModelList.Count > 0)
        {
            // Walks backwards so that RemoveAt does not shift entries still to be visited.
            for (int i = m_ModelList.Count - 1; i >= 0; i--)
            {
                BeInvitedViewModel model = m_ModelList[i];
                model.SecondsLeft -= Time.deltaTime;
                // The decremented copy is stored back; if the model is a value type, this write is
                // what makes the countdown stick.
                m_ModelList[i] = model;
                if (model.SecondsLeft <= 0)
                {
                    SendPlayerIsInvitedJoinSceneReqNtfRsp(false, model.InvitorInfo.id, model.SceneId);
                    m_ModelList.RemoveAt(i);
                }
            }
        }

        // An invite keeps whatever time it lost while queued, so one that waited 10 of its 30
        // seconds is shown with 20 left.
        if (m_Showing)
        {
            if (m_CurrentModel.SecondsLeft > 0)
            {
                m_CurrentModel.SecondsLeft -= Time.deltaTime;
                ResetTimeText(m_CurrentModel.SecondsLeft);
            }
            else
            {
                // On expiry the shown invite is declined and the next queued one, if any, takes
                // its place.
                SendPlayerIsInvitedJoinSceneReqNtfRsp(false, m_CurrentModel.InvitorInfo.id, m_CurrentModel.SceneId);
                SetViewVisible(false);
                m_Showing = false;
                ShowView();
            }
        }
    }

    /// <summary>
    /// Runs only when no invite is on screen and one is queued; it takes the front entry, fills the
    /// invitor's business card and builds the tip text.
    /// </summary>
    private void ShowView()
    {
        if (!m_Showing && m_ModelList.Count > 0)
        {
            m_Showing = true;
            m_CurrentModel = m_ModelList[0];
            m_ModelList.RemoveAt(0);

            m_CardItem.RefreshUI(
                new BusinessCardInfo
                {
                    IsVIP = m_CurrentModel.InvitorInfo.isVIP,
                    Level = m_CurrentModel.InvitorInfo.level,
                    RoleId = m_CurrentModel.InvitorInfo.id,
                    RoleName = m_CurrentModel.InvitorInfo.name,
                    Sex = m_CurrentModel.InvitorInfo.sex,
                    VIPLevel = m_CurrentModel.InvitorInfo.vipLevel
                }
            );

            string sceneName;
            switch (m_CurrentModel.SceneType)
            {
                case ESceneTypeDef.DanceScene:
                    sceneName = "Dancing Room";
                    break;
                case ESceneTypeDef.WeddingScene:
                    sceneName = "Wedding Room";
                    break;
                default:
                    sceneName = "Room";
                    break;
            }

            string danceMode = string.Empty;
            switch (m_CurrentModel.DanceMode)
            {
                case EDanceMode.Audition:
                    danceMode = "Dancer Mode";
                    break;
                case EDanceMode.Bubble:
                    danceMode = "Bubble Mode";
                    break;
                case EDanceMode.Karaoke:
                    danceMode = "Super idol Mode";
                    break;
                case EDanceMode.Beatup:
                    danceMode = "Hot Dancer Mode";
                    break;
            }

            // SceneNo is zero-padded to three digits, e.g. 7 becomes "007"; danceMode stays empty
            // for modes not listed above.
            m_TipText.text = SystemTips.GetTipsContent("InvitationTip", new string[] { sceneName, m_CurrentModel.SceneNo.ToString("D3"), danceMode });
            ResetTimeText(m_CurrentModel.SecondsLeft);
            SetViewVisible(true);
        }
    }

    /// <summary>
    /// Formats seconds as mm:ss, clamping negatives to zero; e.g. 125.7 truncates to 125, giving
    /// min 2 and sec 5, so "02:05".
    /// </summary>
    private void ResetTimeText(float secondsLeft)
    {
        if (secondsLeft < 0) secondsLeft = 0;
        int min = (int)(secondsLeft) / 60;
        int sec = (int)secondsLeft - min * 60;
        m_TimeText.text = new StringBuilder(string.Empty).Append(min.ToString("D2")).Append(":").Append(sec.ToString("D2")).ToString();
    }

    /// <summary>
    /// True only when the player's location is NONE, WEDDINGHALL or DANCELOBBY and none of the
    /// listed common dialogs is open.
    /// </summary>
    private bool CanShowView()
    {
        if (GlobalDefine.s_CurPlayerLocation == EPlayerLocation.NONE ||
            GlobalDefine.s_CurPlayerLocation == EPlayerLocation.WEDDINGHALL ||
            GlobalDefine.s_CurPlayerLocation == EPlayerLocation.DANCELOBBY)
        {
            bool notCanShow =
                CommonUI.Instance.QuitTipsBox.IsShowing() ||
                CommonUI.Instance.TipsBox.IsShowing() ||
                CommonUI.Instance.ExpressLoveControl.IsShowing() ||
                CommonUI.Instance.ApplyFriendTipsBox.gameObject.activeSelf ||
                CommonUI.Instance.BeApplyFriendTipsBox.gameObject.activeSelf;

            if (!notCanShow)
                return true;
        }

        return false;
    }

    private void SetViewVisible(bool flag)
    {
        m_ViewObj.SetActive(flag);
    }

    /// <summary>
    /// When joining fails for the invitor last shown and the popup is free, the next queued invite
    /// is shown; ShowView takes it from the queue, so the failed invite itself is not displayed
    /// again.
    /// </summary>
    private void OnHandleAgreeInvitedJoinSceneFailRsp(ulong invitorId)
    {
        if (invitorId == m_CurrentModel.InvitorInfo.id && !m_Showing && CanShowView())
        {
            ShowView();
        }
    }

    /// <summary>
    /// Builds the reply to one invitation; agree true accepts and false declines.
    /// </summary>
    private void SendPlayerIsInvitedJoinSceneReqNtfRsp(bool agree, ulong inviterPlayerId, int sceneId)
    {
        PlayerIsInvitedJoinSceneReqNtfRsp sendData = new PlayerIsInvitedJoinSceneReqNtfRsp
        {
            agreed = agree,
            inviterPlayerId = inviterPlayerId,
            sceneId = sceneId
        };
        ClientNet.SendMessage(sendData);
    }
}
