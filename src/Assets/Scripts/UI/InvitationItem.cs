/*
 * Fills one row of the invitation list with a player's name, level, face, sex icon, VIP badge and
 * scene status, and sends an invitation to that player. InitItem stores the player and the owning
 * InvitationView. The invite path then asks that view whether the player may be invited again and
 * records the send time before the request goes out.
 */
using UnityEngine;
using UnityEngine.UI;
using Protocols;

public class InvitationItem : MonoBehaviour
{
    /// <summary>
    /// Index 0 is shown when the player's inSceneState is 2 and index 1 when it is 4.
    /// </summary>
    public Sprite[] m_StatusSprites = new Sprite[2];
    [SerializeField]
    private FaceItem m_FaceItem;
    [SerializeField]
    private Text m_NameText;
    [SerializeField]
    private Text m_LevelText;
    [SerializeField]
    private Image m_VipLevelImg;
    [SerializeField]
    private Image m_SexImg;
    [SerializeField]
    private Image m_StatusImage;

    private InvitationView m_InvitationView;
    private PlayerBaseInfo m_PlayerInfo;
    private int m_Index;

    public void InitItem(int index, PlayerBaseInfo playerInfo, InvitationView invitationView)
    {
        m_Index = index;
        m_PlayerInfo = playerInfo;
        m_InvitationView = invitationView;
        m_NameText.text = playerInfo.name;
        m_LevelText.text = "Lv." + playerInfo.level;
        m_FaceItem.InitImageItem(playerInfo.id, playerInfo.sex);
        m_SexImg.sprite = CommonUI.Instance.GetSexSmallSprite(playerInfo.sex);
        m_SexImg.SetNativeSize();
        if (playerInfo.isVIP)
        {
            m_VipLevelImg.gameObject.SetActive(true);
            m_VipLevelImg.sprite = CommonUI.Instance.GetVipBigSprite(playerInfo.isVIP, playerInfo.vipLevel);
        }
        else
        {
            m_VipLevelImg.gameObject.SetActive(false);
        }

        // The status icon appears only when sceneIndex is non-zero and inSceneState is 2 or 4; any
        // other combination hides it.
        if (playerInfo.position.sceneIndex != 0)
        {
            m_StatusImage.gameObject.SetActive(true);
            if (playerInfo.position.inSceneState == 2)
            {
                m_StatusImage.sprite = m_StatusSprites[0];
            }
            else if (playerInfo.position.inSceneState == 4)
            {
                m_StatusImage.sprite = m_StatusSprites[1];
            }
            else
            {
                m_StatusImage.gameObject.SetActive(false);
            }
        }
        else
        {
            m_StatusImage.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Opens the shared operate panel for this player and points its invite-to-scene action at
    /// OnInviteBtnClick, so an invite sent from the panel goes through the same cooldown.
    /// </summary>
    public void OnExpandBtnClick()
    {
        FriendInfo friendInfo = new FriendInfo
        {
            id = m_PlayerInfo.id,
            name = m_PlayerInfo.name,
            headIcon = m_PlayerInfo.headIcon,
            sex = m_PlayerInfo.sex,
            isVIP = m_PlayerInfo.isVIP,
            vipLevel = m_PlayerInfo.vipLevel,
            level = m_PlayerInfo.level
        };
        CommonUI.Instance.OperatePanel.InitView(EOperateFromType.Invitation, null, friendInfo.id);

        CommonUI.Instance.OperatePanel.OnInviteJoinSceneAction = OnInviteBtnClick;
    }

    public void OnInviteBtnClick()
    {
        // Marking before sending starts the view's cooldown for this player; a click inside the
        // interval only shows the time-limit tip and sends nothing.
        if (m_InvitationView.CanInvite(m_PlayerInfo.id))
        {
            m_InvitationView.MarkPlayerInvited(m_PlayerInfo.id);
            PlayerInvitePlayerJoinSceneReq req = new PlayerInvitePlayerJoinSceneReq
            {
                inviteePlayerId = m_PlayerInfo.id,
            };
            ClientNet.SendMessage(req);
            CommonUI.Instance.BubbleTips.Push(SystemTips.GetTipsContent("InviteSceneSendSuccess"), false);
        }
        else
        {
            CommonUI.Instance.BubbleTips.Push(SystemTips.GetTipsContent("InviteSceneTimeLimit"), false);
        }
    }

    /// <summary>
    /// InvitationView hides every slot before refilling it, so each hidden row gives up its face
    /// image until InitItem loads a new one.
    /// </summary>
    public void SetViewVisible(bool flag)
    {
        gameObject.SetActive(flag);
        if (!flag)
        {
            m_FaceItem.RelaseImage();
        }
    }
}
