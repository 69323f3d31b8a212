/*
 * Each frame, moves and turns its GameObject along movementDirection, which other components set.
 */
using UnityEngine;

/// <summary>
/// 玩家移动：沿movementDirection行走并朝向行走方向
/// </summary>
public class PlayerMovementMotor : MonoBehaviour
{
    private const float WalkSpeed = 2f;

    public Vector3 movementDirection;

    void Update()
    {
        if (movementDirection.sqrMagnitude > 0.01f)
        {
            // Normalized, so speed is 2 units per second whatever the input length; a direction of
            // length 0.1 or less leaves the player standing and facing as before.
            transform.position += movementDirection.normalized * WalkSpeed * Time.deltaTime;
            transform.rotation = Quaternion.LookRotation(movementDirection);
        }
    }
}
