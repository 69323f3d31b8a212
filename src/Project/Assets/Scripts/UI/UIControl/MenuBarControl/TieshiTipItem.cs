/*
 * Moves one tip item in a straight line between two local positions and retires it after a fixed
 * lifetime. The owner sets Index and gets it back through LifeTimeOutAction when time runs out, or
 * through the move callback when a move finishes. The lifetime clock runs only in the Normal and
 * MovingUp states, so it never cuts a left move short. When the lifetime expires, the item resets
 * and that frame's move step is skipped.
 */
using System;
using UnityEngine;

public class TieshiTipItem : MonoBehaviour
{
	public int Index { get; set; }
	public Action<int> LifeTimeOutAction { get; set; }

    /// <summary>
    /// Lifetime in seconds, compared with the counter built from Time.deltaTime.
    /// </summary>
    private int m_LifeTime = 8;

	private Vector3 m_FromPos;

	private Vector3 m_TargetPos;

	private float m_Duration;

	private Action<int> m_MoveCompletedAction;

	private float m_Percent;

	private float m_MovingTime;

	private float m_LifeTimeCounter;

	private ETieshiTipItemState m_ItemState;

	/// <summary>
	/// A move requested while another is running logs an error but still replaces it. Progress time
	/// is not cleared here; only a completed move or Reset clears it.
	/// </summary>
	public void StartMoveUp(Vector3 fromPos, Vector3 targetPos, float duration, Action<int> moveCompleted)
	{
		if (this.m_ItemState == ETieshiTipItemState.MovingUp || this.m_ItemState == ETieshiTipItemState.MovingLeft)
		{
			Debug.LogError("Another move is on !");
		}
		this.m_FromPos = fromPos;
		this.m_TargetPos = targetPos;
		this.m_Duration = duration;
		this.m_MoveCompletedAction = moveCompleted;
		this.m_ItemState = ETieshiTipItemState.MovingUp;
	}

	public void StartMoveLeft(Vector3 fromPos, Vector3 targetPos, float duration, Action<int> moveCompleted)
	{
		if (this.m_ItemState == ETieshiTipItemState.MovingUp || this.m_ItemState == ETieshiTipItemState.MovingLeft)
		{
			Debug.LogError("Another move is on !");
		}
		this.m_FromPos = fromPos;
		this.m_TargetPos = targetPos;
		this.m_Duration = duration;
		this.m_MoveCompletedAction = moveCompleted;
		this.m_ItemState = ETieshiTipItemState.MovingLeft;
	}

	/// <summary>
	/// Unity also calls a method named Reset in the editor when the component is added or reset.
	/// </summary>
	private void Reset()
	{
		this.m_TargetPos = Vector3.zero;
		this.m_FromPos = Vector3.zero;
		this.m_Duration = 0f;
		this.m_Percent = 0f;
		this.m_MovingTime = 0f;
		this.m_ItemState = ETieshiTipItemState.Normal;
		this.m_LifeTimeCounter = 0f;
	}

	private void Update()
	{
		if(m_ItemState == ETieshiTipItemState.Normal || m_ItemState == ETieshiTipItemState.MovingUp)
		{
			this.m_LifeTimeCounter += Time.deltaTime;
			if (this.m_LifeTimeCounter >= this.m_LifeTime)
			{
				this.Reset();
				if (this.LifeTimeOutAction != null)
				{
					this.LifeTimeOutAction(this.Index);
				}
				return;
			}
		}
		if (this.m_ItemState == ETieshiTipItemState.MovingUp || this.m_ItemState == ETieshiTipItemState.MovingLeft)
		{
			if (this.m_Percent < 1f)
			{
				this.UpdatePercent();
				this.ApplyUpdate();
			}
			else
			{
				this.MoveComplete();
			}
		}
	}

	/// <summary>
	/// Percent can pass 1 on the last step: with duration 0.5 and 0.2-second frames it goes 0.4,
	/// 0.8, 1.2, and Mathf.Lerp clamps it to 1, so the item lands on the target.
	/// </summary>
	private void UpdatePercent()
	{
		this.m_MovingTime += Time.deltaTime;
		this.m_Percent = this.m_MovingTime / this.m_Duration;
	}

	private void ApplyUpdate()
	{
		Vector3 localPosition = Vector3.zero;
		localPosition.x = this.LinearEase(this.m_FromPos.x, this.m_TargetPos.x, this.m_Percent);
		localPosition.y = this.LinearEase(this.m_FromPos.y, this.m_TargetPos.y, this.m_Percent);
		localPosition.z = this.LinearEase(this.m_FromPos.z, this.m_TargetPos.z, this.m_Percent);
		base.transform.localPosition = localPosition;
	}

	private float LinearEase(float fFrom, float fTo, float fPercent)
	{
		return Mathf.Lerp(fFrom, fTo, fPercent);
	}

	/// <summary>
	/// An up move returns to Normal but keeps the lifetime counter, so the tip keeps aging; a left
	/// move fully resets, including the counter. The callback runs after the state change, so it
	/// may start a new move.
	/// </summary>
	private void MoveComplete()
	{
		if (this.m_Percent > 1f)
		{
			this.m_Percent = 1f;
		}
		this.ApplyUpdate();
		if (this.m_ItemState == ETieshiTipItemState.MovingUp)
		{
			this.m_TargetPos = Vector3.zero;
			this.m_FromPos = Vector3.zero;
			this.m_Duration = 0f;
			this.m_Percent = 0f;
			this.m_MovingTime = 0f;
			this.m_ItemState = ETieshiTipItemState.Normal;
		}
		else
		{
			this.Reset();
		}
		if (this.m_MoveCompletedAction != null)
		{
			this.m_MoveCompletedAction(this.Index);
		}
	}
}
