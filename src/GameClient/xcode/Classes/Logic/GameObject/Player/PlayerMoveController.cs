/*
 * Turns the Horizontal and Vertical input axes into the player's walk direction and reports each
 * change to the server as a move request.
 */
using UnityEngine;
using Protocols;

/// <summary>
/// 主角移动输入：方向键控制行走，方向改变时把位置和方向发给服务器
/// </summary>
public class PlayerMoveController : MonoBehaviour
{
    private GamePlayer m_Player;
    private Vector3 m_LastDirection = Vector3.zero;

    void Awake()
    {
        m_Player = GetComponent<GamePlayer>();
    }

    void Update()
    {
        if (m_Player.MovementMotor == null)
        {
            return;
        }
        Vector3 direction = new Vector3(Input.GetAxis("Horizontal"), 0f, Input.GetAxis("Vertical"));
        // Only a change is applied and sent, so a steady input sends nothing more; releasing all
        // keys is also a change and sends the zero direction that stops the walk.
        if (direction != m_LastDirection)
        {
            m_LastDirection = direction;
            m_Player.MovementMotor.movementDirection = direction;

            ScenePlayerMoveReq req = new ScenePlayerMoveReq();
            // The wedding room id goes out as the scene id, so WeddingRoomLogic.Instance must
            // exist here.
            req.sceneID = WeddingRoomLogic.Instance.m_WeddingRoomID;
            req.fPosX = transform.position.x;
            req.fPosY = transform.position.y;
            req.fPosZ = transform.position.z;
            req.fDirectionX = direction.x;
            req.fDirectionZ = direction.z;
            req.fOrient = transform.eulerAngles.y;
            ClientNet.SendMessage(req);
        }
    }
}
