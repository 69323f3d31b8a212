/*
 * Moves a UI element in a straight line between two points over a set time, can fade it, and
 * reports back once. StartMove stores the endpoints and arms the tween. Update advances it from
 * Time.deltaTime until the elapsed fraction reaches 1, and MoveComplete then snaps to the target,
 * clears the state and runs the completion action.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 贴士控件
/// </summary>
public class TipItem : MonoBehaviour
{
    private Vector3 m_FromPos;
    private Vector3 m_TargetPos;
    /// <summary>
    /// Chooses the RectTransform's anchoredPosition3D instead of transform.localPosition.
    /// </summary>
    private Boolean m_AnchoredPos3D;

    private float m_Duration;
    private Action m_MoveCompletedAction;

    private Boolean m_BeActive;

    private float m_Percent;
    private float m_RunningTime;

    private bool m_Fade;

    #region Begin

    public void StartMove(Vector3 fromPos, Vector3 targetPos, Boolean anchoredPos3D, float duration, Action moveCompleted, bool fade)
    {
        m_FromPos = fromPos;
        m_TargetPos = targetPos;
        m_AnchoredPos3D = anchoredPos3D;
        m_Duration = duration;
        m_MoveCompletedAction = moveCompleted;
        m_Fade = fade;
        m_BeActive = true;
    }

    /// <summary>
    /// Unity also calls a method with this name in the editor when the component is added or reset.
    /// </summary>
    private void Reset()
    {
        m_TargetPos = Vector3.zero;
        m_AnchoredPos3D = false;
        m_Duration = 0.0f;
        m_BeActive = false;

        m_Percent = 0.0f;
        m_RunningTime = 0.0f;

        m_Fade = false;

    }
    #endregion

    #region Mono method

    private void Update()
    {
        if (m_BeActive)
        {
            // The frame on which the fraction first reaches 1 still draws the clamped end
            // position; completion runs on the next frame.
            if (m_Percent < 1.0f)
            {
                UpdatePercent();
                ApplyUpdate();
            }
            else
            {
                MoveComplete();
            }
        }
    }
    #endregion

    #region TweenMove

    private void UpdatePercent()
    {
        m_RunningTime += Time.deltaTime;
        // Example: a duration of 0.5 at 60 frames per second adds about 0.033 per frame, so about
        // 30 frames. A duration of zero makes the fraction infinite, and Lerp clamps it to the
        // target.
        m_Percent = m_RunningTime / m_Duration;
    }

    private void ApplyUpdate()
    {
        Vector3 pos = Vector3.zero;
        pos.x = LinearEase(m_FromPos.x, m_TargetPos.x, m_Percent);
        pos.y = LinearEase(m_FromPos.y, m_TargetPos.y, m_Percent);
        pos.z = LinearEase(m_FromPos.z, m_TargetPos.z, m_Percent);
        if (m_AnchoredPos3D)
        {
            gameObject.GetComponent<RectTransform>().anchoredPosition3D = pos;
        }
        else
        {
            transform.localPosition = pos;
        }
        if (m_Fade)
        {
            CanvasRenderer cr = GetComponent<CanvasRenderer>();
            // Alpha drops from 1 to 0.3 and stays at 0.3 after completion.
            cr.SetAlpha(LinearEase(1.0f, 0.3f, m_Percent));
        }

    }

    private float LinearEase(float fFrom, float fTo, float fPercent)
    {
        return Mathf.Lerp(fFrom, fTo, fPercent);
    }

    private void MoveComplete()
    {
        // Clamps the last frame's overshoot so the final ApplyUpdate lands on the target.
        if (m_Percent > 1.0f)
        {
            m_Percent = 1.0f;
        }
        ApplyUpdate();

        Reset();

        // The action runs at most once per StartMove, and the field is then cleared.
        if (m_MoveCompletedAction != null)
        {
            m_MoveCompletedAction();
            m_MoveCompletedAction = null;
        }
    }
    #endregion

}
