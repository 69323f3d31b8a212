/*
 * Defines what each guide proc shares: a per-proc NextStep gate, the quest it guides, and
 * DoResponse, where a proc runs the callback that GuideData holds for a step.
 */
using UnityEngine;
using Protocols;

/// <summary>
/// 引导Proc的基类
/// </summary>
public abstract class GuideProcBase
{
    /// <summary>
    /// Subclass Trigger methods compare gated steps against this value. Constructors and
    /// ResetNextStep set it.
    /// </summary>
    protected EGuideStep NextStep { get; set; }

    protected bool QuestIsCompleted
    {
        get{ return 3 == QuestInfo.Status; }
    }

    /// <summary>
    /// 判断step引导状态是否属于该Proc
    /// </summary>
    public abstract bool IsValid(EGuideStep step);

    /// <summary>
    /// 真实响应执行引导的动作，预定引导，在引导容器中获取该引导状态对应的响应方法，从而执行。
    /// </summary>
    protected void DoResponse(EGuideStep step)
    {
        // Sets GuideData's CurrentStep before the call, so the callback sees the step it was run
        // for. Steps this proc rejects, or that have no registered callback, do nothing.
        if (IsValid(step) && GuideData.Instance.Responses.ContainsKey(step))
        {
            GuideData.Instance.NextStep(step);
            GuideData.Instance.Responses[step]();
        }
    }

    /// <summary>
    /// 任务引导的触发器，开始触发引导
    /// </summary>
    public abstract void Trigger(EGuideStep step);

    public Protocols.QuestInfoBody QuestInfo { get; set; }

    /// <summary>
    /// 将NextStep重置为指定的引导状态
    /// </summary>
    public void ResetNextStep(EGuideStep step)
    {
        NextStep = step;
    }

    public virtual string TaskDesc
    {
        get { return "Quest Details"; }
    }
}
