/*
 * Scrolls an orthographic camera vertically between two limits, with its size and limits fitted on
 * Awake to the screen's aspect ratio against a 960 by 540 reference.
 */
using UnityEngine;

/// <summary>
/// GVG相机控制
/// </summary>
public class GVGCamera : MonoBehaviour
{
    /// <summary>
    /// 目标相机
    /// </summary>
    [SerializeField]
    private Camera m_TargetCamera;

    /// <summary>
    /// 最大值
    /// </summary>
    private float m_CamMaxValue;

    /// <summary>
    /// 最小值
    /// </summary>
    private float m_CamMinValue = -9.8f;

    /// <summary>
    /// 移动阴子
    /// </summary>
    private float m_MoveInfactor = 50;

    /// <summary>
    /// 动态设置相机参数的基本参数setting
    /// </summary>
    private float m_OriSize = 5f;
    private float m_OriMinY = -9.8f;
    private float m_OriMaxY = 0.2f;
    private float m_AspectWidth = 960f;
    private float m_AspectHeight = 540f;

    /// <summary>
    /// 相机移动
    /// </summary>
    public int Move(float moveValue)
    {
        Vector3 camPos = m_TargetCamera.transform.position;
        // Input is divided by 50, e.g. moveValue 100 moves the camera down 2 units, then clamped
        // to the limits.
        camPos.y -= moveValue / m_MoveInfactor;
        camPos.y = Mathf.Clamp(camPos.y, m_CamMinValue, m_CamMaxValue);
        m_TargetCamera.transform.position = camPos;

        // Returns -1 at the upper limit, 1 at the lower limit and 0 between them.
        if (camPos.y >= m_CamMaxValue)
        {
            return -1;
        }
        if (camPos.y <= m_CamMinValue)
        {
            return 1;
        }

        return 0;
    }

    /// <summary>
    /// 根据屏幕长宽比动态设置摄像机参数,保证在不同的分辨率下,事件主城场景内一定范围内的物体在界面上有一定的显示
    /// </summary>
    void AdjustCamera()
    {
        float ratioWidth = Screen.width / m_AspectWidth;
        float ratioHeight = Screen.height / m_AspectHeight;

        // At 1920 by 1080 both ratios are 2, so size stays 5, max 0.2 and min -9.8; at 1920 by
        // 1440 size becomes about 6.67, max about -1.47 and min about -8.13, so the scroll range
        // narrows by twice the size increase.
        m_TargetCamera.orthographicSize = m_OriSize * ratioHeight / ratioWidth;
        m_CamMaxValue = m_OriMaxY - (m_TargetCamera.orthographicSize - m_OriSize);
        m_CamMinValue = m_CamMaxValue - (m_OriMaxY - m_OriMinY + m_OriSize * 2f - m_TargetCamera.orthographicSize * 2f);

        // The camera starts at the upper limit.
        m_TargetCamera.transform.localPosition = new Vector3(0, m_CamMaxValue, m_TargetCamera.transform.localPosition.z);
    }

    private void Awake()
    {
        AdjustCamera();
    }
}
