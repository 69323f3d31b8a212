using UnityEngine;

public class MSceneCamera : MonoBehaviour
{
    [SerializeField]
    private Camera m_TargetCamera;

    private ESceneCameraState m_State = ESceneCameraState.Normal;
    private int m_PlayerCount;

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
        m_State = state;
        m_PlayerCount = playerCount;
    }
}
