/*
 * Holds the scene's target camera and a player count; ChangeState stores only the count it is
 * given.
 */
using UnityEngine;

public class MSceneCamera : MonoBehaviour
{
    [SerializeField] private Camera m_TargetCamera;

    private int m_PlayerCount = 0;

    public Camera TargetCamera
    {
        get { return m_TargetCamera; }
    }

    public int PlayerCount
    {
        get { return m_PlayerCount; }
    }

    public void ChangeState(ESceneCameraState state, int playerCount)
    {
        m_PlayerCount = playerCount;
    }
}
