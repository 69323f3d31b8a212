/*
 * Each frame, switches the GamePlayer on the same GameObject between walk and stand animations,
 * judged from its movement motor's direction.
 */
using UnityEngine;

/// <summary>
/// 行走时播放行走动作，停下时回到站立动作
/// </summary>
public class AnimationMoveController : MonoBehaviour
{
    private GamePlayer m_Player;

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
        // 0.01 on the squared length means a direction longer than 0.1, the same cut the motor
        // uses.
        bool moving = m_Player.MovementMotor.movementDirection.sqrMagnitude > 0.01f;
        if (moving && m_Player.RoleAni.CurMoveType != PlayerMoveType.Walk)
        {
            m_Player.RoleAni.ChangePlayerAnimation(PlayerMoveType.Walk);
        }
        else if (!moving && m_Player.RoleAni.CurMoveType == PlayerMoveType.Walk)
        {
            // Only Walk drops back to Stand; any other move type is left as it is.
            m_Player.RoleAni.ChangePlayerAnimation(PlayerMoveType.Stand);
        }
    }
}
