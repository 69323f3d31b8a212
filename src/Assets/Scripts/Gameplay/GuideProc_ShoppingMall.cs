/*
 * Guides the mall quest. It accepts the Mall_ClickMall..ShoppingCart_ClickPayBtn steps plus the
 * shared Quest steps and decides for each step whether GuideData's registered callback runs.
 */
using UnityEngine;
using Protocols;

public class GuideProc_ShoppingMall : GuideProcBase
{
    public GuideProc_ShoppingMall(QuestInfoBody info)
    {
        QuestInfo = info;
        NextStep = EGuideStep.Quest_ClickTaskMenu;
    }

    public override bool IsValid(EGuideStep step)
    {
        if (step >= EGuideStep.Mall_ClickMall && step <= EGuideStep.ShoppingCart_ClickPayBtn
            || step >= EGuideStep.Quest_StepBegin && step <= EGuideStep.Quest_StepEnd)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Listed steps run only when they equal NextStep, which starts at Quest_ClickTaskMenu and is
    /// not advanced here, so later ones need GuideData.ResetNextStep. Any other accepted step runs
    /// only while the quest is not completed.
    /// </summary>
    public override void Trigger(EGuideStep step)
    {
        switch (step)
        {
            case EGuideStep.Quest_ClickTaskMenu:
            case EGuideStep.Mall_ClickMall:
            case EGuideStep.Quest_CompleteTaskMenu:
            case EGuideStep.Quest_TaskTitle:
            case EGuideStep.Quest_CompleteTask:
                {
                    if (step == NextStep)
                    {
                        DoResponse(step);
                    }
                }
                break;
            default:
                {
                    if (!QuestIsCompleted)
                    {
                        DoResponse(step);
                    }
                }
                break;
        }
    }
    
    public override string TaskDesc
    {
        get { return "Go shopping at the mall!"; }
    }
}
