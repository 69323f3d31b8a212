/*
 * One dance seat in the waiting room, identified by m_PositionId set in the inspector. RefreshHole
 * reads this seat's state and occupant from WaitRoomLogic, shows the host icon, then shows a
 * closed icon, nothing, or a default male or female head. It also stores the controller used by
 * clicks. OnClickSeatHole acts on the state cached by the last RefreshHole: an empty seat is
 * closed, a closed seat reopened, and an occupied seat handed to the controller.
 */
using Protocols;
using UnityEngine;
using UnityEngine.UI;

/*
 * 房间内位置格子
 */
public class WaitRoomSeatItem : MonoBehaviour
{
    [SerializeField]
    private Image m_HeadImg;

    [SerializeField]
    private Image m_HeadTex;

    [SerializeField]
    private Image m_CloseIcon;

    [SerializeField]
    private Image m_HostIcon;

    [SerializeField]
    private int m_PositionId;

    [SerializeField]
    private GameObject m_HeadParent;

    private EPositionState m_PosState;
    private bool m_IsHost;

    private WaitRoomControl m_WaitRoomControl;

    public void RefreshHole(WaitRoomControl waitRoomControl)
    {
        // RefreshHole must run before any click, because m_WaitRoomControl and m_PosState are only
        // set here.
        m_WaitRoomControl = waitRoomControl;

        m_PosState = WaitRoomLogic.waitRoomlogic.GetPosStateByPosIndex(m_PositionId);

        WaitRoomPlayerInfo info = WaitRoomLogic.waitRoomlogic.GetPlayerByPosition(EDanceScenePlayerStatus.Dancer, m_PositionId);

        if (info != null)
        {
            m_IsHost = info.PlayerInfo.bHost;
            m_HostIcon.gameObject.SetActive(m_IsHost);
        }
        else
        {
            m_IsHost = false;
            m_HostIcon.gameObject.SetActive(false);
        }

        // Any state other than Closed or None counts as occupied.
        if (m_PosState == EPositionState.Closed)
        {
            m_CloseIcon.gameObject.SetActive(true);
            m_HeadParent.SetActive(false);
        }
        else if (m_PosState == EPositionState.None)
        {
            m_CloseIcon.gameObject.SetActive(false);
            m_HeadParent.SetActive(false);
        }
        else
        {
            m_CloseIcon.gameObject.SetActive(false);
            m_HeadParent.SetActive(true);
            m_HeadImg.gameObject.SetActive(true);

            m_HeadTex.gameObject.SetActive(false);

            // Male gives the male head; every other occupied state gives the female head.
            m_HeadImg.sprite = CommonUI.Instance.GetHeadSprite(m_PosState == EPositionState.Male ? ESex.Male : ESex.Female);
        }
    }

    public void OnClickSeatHole()
    {
        // 房主不能Close或NotEmpty
        if (m_IsHost)
            return;

        if (m_PosState == EPositionState.None)
        {
            CloseDancePositionReq req = new CloseDancePositionReq();
            req.pos = m_PositionId;
            ClientNet.SendMessage(req);
        }
        else if (m_PosState == EPositionState.Closed)
        {
            OpenDancePositionReq req = new OpenDancePositionReq();
            req.pos = m_PositionId;
            ClientNet.SendMessage(req);
        }
        else
        {
            // Occupied seat: the controller decides about kicking the player and closing the seat.
            m_WaitRoomControl.OnHandleKickPlayerAndCloseHole(m_PositionId);
        }
    }
}
