/*
 * Sets up and handles the wait room's state, judge, spectator and rejoin-dance buttons, based on
 * the local player's host flag, status (Dancer, Judge, Audiance) and ready state from
 * WaitRoomLogic. RefreshButton decides which buttons are shown and clickable and which sprite the
 * state button shows. The click handlers send the matching requests. For the host, the state
 * button means start or urge. For a non-host dancer, it toggles between Wait and Ready. Status
 * changes all go through SendChangeStatusReq with the main player's role id.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StateBtnManager : MonoBehaviour
{
    [SerializeField]
    private Button m_StateButton;
    [SerializeField]
    private Image m_StateImg;
    [SerializeField]
    private Sprite m_StartSprite;
    [SerializeField]
    private Sprite m_PrepareSprite;
    [SerializeField]
    private Sprite m_CancelSprite;
    [SerializeField]
    private Sprite m_UrgeSprite;
    /// <summary>
    /// Highlight shown only while a non-host dancer is not yet Ready.
    /// </summary>
    [SerializeField]
    private GameObject m_PrepareEff;

    [SerializeField]
    private Button m_JudgeButton;
    [SerializeField]
    private Button m_AudianceButton;
    [SerializeField]
    private Button m_AttenedDanceFromJudge;
    [SerializeField]
    private Button m_AttenedDanceFromAudiance;

    /// <summary>
    /// Every enabled or disabled button also has its ButtonScale turned on or off to match.
    /// </summary>
    public void RefreshButton()
    {
        // Cleared first, so only the non-ready dancer path turns the effect back on.
        m_PrepareEff.SetActive(false);

        WaitRoomPlayerInfo myInfo = WaitRoomLogic.waitRoomlogic.MyInfo;

        if (myInfo.PlayerInfo.bHost)
        {
            //允许开始条件是房间内剩余参与人员都为准备中
            List<WaitRoomPlayerInfo> Dancerlist = WaitRoomLogic.waitRoomlogic.GetPlayerByStatus(Protocols.EDanceScenePlayerStatus.Dancer);
            // True when every non-host dancer is Ready, which includes the case where there are no
            // other dancers. The same check is repeated in OnStateButton.
            bool CanStart = true;
            for (int i = 0; i < Dancerlist.Count; i++)
            {
                if (Dancerlist[i].PlayerInfo.bHost == false
                    && Dancerlist[i].PlayerInfo.state != ((int)Protocols.EDanceScenePlayerState.Ready))
                {
                    CanStart = false;
                    break;
                }
            }

            // The host's state button stays clickable either way; the sprite shows start when
            // everyone is ready and urge otherwise.
            m_StateImg.sprite = CanStart ? m_StartSprite : m_UrgeSprite;

            m_StateButton.interactable = true;
            m_StateButton.GetComponent<ButtonScale>().enabled = true;

            // The host sees the spectator button but cannot use it.
            m_AudianceButton.gameObject.SetActive(true);
            m_AudianceButton.interactable = false;
            m_AudianceButton.GetComponent<ButtonScale>().enabled = false;
            m_AttenedDanceFromAudiance.gameObject.SetActive(false);

            // A host who is a judge gets the rejoin-dance button; a host who is a dancer gets an
            // enabled judge button.
            if (myInfo.IsStatus(Protocols.EDanceScenePlayerStatus.Judge))
            {
                m_AttenedDanceFromJudge.gameObject.SetActive(true);
                m_JudgeButton.gameObject.SetActive(false);
            }
            else if (myInfo.IsStatus(Protocols.EDanceScenePlayerStatus.Dancer))
            {
                m_AttenedDanceFromJudge.gameObject.SetActive(false);
                m_JudgeButton.gameObject.SetActive(true);
                m_JudgeButton.interactable = true;
                m_JudgeButton.GetComponent<ButtonScale>().enabled = true;
            }
        }
        else
        {
            // Non-hosts always see the judge button but cannot use it.
            m_JudgeButton.gameObject.SetActive(true);
            m_JudgeButton.interactable = false;
            m_JudgeButton.GetComponent<ButtonScale>().enabled = false;
            // A spectator can only rejoin the dance; the spectator button is hidden and the state
            // button is disabled.
            if (myInfo.IsStatus(Protocols.EDanceScenePlayerStatus.Audiance))
            {
                m_AudianceButton.gameObject.SetActive(false);
                m_AttenedDanceFromAudiance.gameObject.SetActive(true);
                m_AttenedDanceFromJudge.gameObject.SetActive(false);

                m_StateButton.interactable = false;
                m_StateButton.GetComponent<ButtonScale>().enabled = false;
            }
            else
            {
                m_AttenedDanceFromAudiance.gameObject.SetActive(false);
                // A non-host judge sees the spectator button disabled, cannot use the state
                // button, and gets the rejoin-dance button in place of the judge button.
                if (myInfo.IsStatus(Protocols.EDanceScenePlayerStatus.Judge))
                {
                    m_AudianceButton.gameObject.SetActive(true);
                    m_AudianceButton.interactable = false;
                    m_AudianceButton.GetComponent<ButtonScale>().enabled = false;

                    m_StateButton.interactable = false;
                    m_StateButton.GetComponent<ButtonScale>().enabled = false;
                    m_AttenedDanceFromJudge.gameObject.SetActive(true);
                    m_JudgeButton.gameObject.SetActive(false);
                }
                else if (myInfo.IsStatus(Protocols.EDanceScenePlayerStatus.Dancer))
                {
                    m_AudianceButton.gameObject.SetActive(true);
                    m_AudianceButton.interactable = true;
                    m_AudianceButton.GetComponent<ButtonScale>().enabled = true;
                    // A ready dancer sees cancel; a dancer who is not ready sees prepare, with the
                    // highlight effect.
                    if (myInfo.PlayerInfo.state == ((int)Protocols.EDanceScenePlayerState.Ready))
                    {
                        m_StateImg.sprite = m_CancelSprite;
                    }
                    else
                    {
                        m_StateImg.sprite = m_PrepareSprite;
                        m_PrepareEff.SetActive(true);
                    }

                    m_StateButton.interactable = true;
                    m_StateButton.GetComponent<ButtonScale>().enabled = true;
                    m_AttenedDanceFromJudge.gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Works out the action from the same data that RefreshButton uses to set the sprite.
    /// </summary>
    public void OnStateButton()
    {
        WaitRoomPlayerInfo myInfo = WaitRoomLogic.waitRoomlogic.MyInfo;
        if (myInfo.PlayerInfo.bHost)
        {
            List<WaitRoomPlayerInfo> Dancerlist = WaitRoomLogic.waitRoomlogic.GetPlayerByStatus(Protocols.EDanceScenePlayerStatus.Dancer);
            bool CanStart = true;
            for (int i = 0; i < Dancerlist.Count; i++)
            {
                if (Dancerlist[i].PlayerInfo.bHost == false
                    && Dancerlist[i].PlayerInfo.state != ((int)Protocols.EDanceScenePlayerState.Ready))
                {
                    CanStart = false;
                    break;
                }
            }
            if (CanStart)
            {
                // The start request is sent when the room is in free mode or the teams are ready.
                // The client then waits for either the prepare-start notification or the
                // start-fail response.
                if ((WaitRoomLogic.waitRoomlogic.IsFreedom) || WaitRoomLogic.waitRoomlogic.IsTeamReady)
                {
                    Protocols.PlayerStartReq req = new Protocols.PlayerStartReq();
                    ClientNet.SendMessage(req);
                    NetWaitControl.StartWaiting(new Protocols.ProtoID[] { Protocols.ProtoID.CMD_DANCESCENE_PREPARE_START_NTF, Protocols.ProtoID.CMD_DANCESCENE_START_FAIL_RSP }, false);
                }
                else if (!WaitRoomLogic.waitRoomlogic.IsTeamReady)
                {
                    CommonUI.Instance.TipsBox.ShowOKTipsBox(new TipsBoxContent("Unable to start game because the team composition does not fulfill requirements", string.Empty, null), null, false);
                }
            }
            else
            {
                // When not every dancer is ready, the same button sends an urge request to the
                // others.
                Protocols.HastenToReadyReq req = new Protocols.HastenToReadyReq();
                ClientNet.SendMessage(req);
            }
        }
        else
        {
            // Only dancers toggle here: Wait becomes Ready and Ready becomes Wait. Any other state
            // or status does nothing.
            if (myInfo.PlayerInfo.state == ((int)Protocols.EDanceScenePlayerState.Wait) && myInfo.IsStatus(Protocols.EDanceScenePlayerStatus.Dancer))
            {
                SceneLogic.Instance.PlayerChangeStateInSceneReq(Protocols.EDanceScenePlayerState.Ready);
            }
            else if (myInfo.PlayerInfo.state == ((int)Protocols.EDanceScenePlayerState.Ready) && myInfo.IsStatus(Protocols.EDanceScenePlayerStatus.Dancer))
            {
                SceneLogic.Instance.PlayerChangeStateInSceneReq(Protocols.EDanceScenePlayerState.Wait);
            }
        }
    }
    /// <summary>
    /// Players in a team must confirm first, because switching status makes them leave the party;
    /// players in no team switch at once.
    /// </summary>
    public void OnJudgeButton()
    {
        Protocols.TeamId id = WaitRoomLogic.waitRoomlogic.GetTeamIdById(GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId);
        if (id != Protocols.TeamId.None)
        {
            CommonUI.Instance.TipsBox.ShowYesNoTipsBox(new TipsBoxContent("Do you really want to switch identity? Please note this will cause you to leave the party automatically!", string.Empty, null),
                    delegate()
                    {
                        SendChangeStatusReq(Protocols.EDanceScenePlayerStatus.Judge);
                    }, null, false);
        }
        else
        {
            SendChangeStatusReq(Protocols.EDanceScenePlayerStatus.Judge);
        }
    }
    public void OnAudianceButton()
    {
        // A Ready player is blocked from becoming a spectator, even outside a team.
        if (WaitRoomLogic.waitRoomlogic.MyInfo.PlayerInfo.state == ((int)Protocols.EDanceScenePlayerState.Ready))
        {
            CommonUI.Instance.TipsBox.ShowOKTipsBox(new TipsBoxContent("You cannot move to spectator spot when prepared, please consider canceling it", string.Empty, null), null, false);
        }
        else
        {
            Protocols.TeamId id = WaitRoomLogic.waitRoomlogic.GetTeamIdById(GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId);
            if (id != Protocols.TeamId.None)
            {
                CommonUI.Instance.TipsBox.ShowYesNoTipsBox(new TipsBoxContent("Do you really want to switch identity? Please note this will cause you to leave the party automatically!", string.Empty, null),
                        delegate()
                        {
                            SendChangeStatusReq(Protocols.EDanceScenePlayerStatus.Audiance);
                        }, null, false);
            }
            else
            {
                SendChangeStatusReq(Protocols.EDanceScenePlayerStatus.Audiance);
            }
        }
    }

    public void OnAttendDanceButton()
    {
        SendChangeStatusReq(Protocols.EDanceScenePlayerStatus.Dancer);
    }
    /// <summary>
    /// The final bool passed to the status request is always false here.
    /// </summary>
    void SendChangeStatusReq(Protocols.EDanceScenePlayerStatus status)
    {
        SceneLogic.Instance.PlayerChangeStatusReq(GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId, (int)status, false);
    }
}
