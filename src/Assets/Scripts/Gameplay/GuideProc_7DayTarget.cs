/*
 * Guides the seven-day target quest. It accepts its own SevenDayTarget steps plus the shared Quest
 * steps and decides for each step whether GuideData's registered callback runs.
 */
using UnityEngine;
using Protocols;

public class GuideProc_7DayTarget : GuideProcBase
{
    public GuideProc_7DayTarget(QuestInfoBody info)
    {
        QuestInfo = info;
        NextStep = EGuideStep.Quest_ClickTaskMenu;
    }

    public override bool IsValid(EGuideStep step)
    {
        if (step >= EGuideStep.SevenDayTarget_ClickAC && step <= EGuideStep.SevenDayTarget_ACClose
            || step >= EGuideStep.Quest_StepBegin && step <= EGuideStep.Quest_StepEnd)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Listed steps run only when they equal NextStep, which starts at Quest_ClickTaskMenu and is
    /// never advanced here, so each later one needs GuideData.ResetNextStep first. Any other
    /// accepted step runs only while the quest is not completed.
    /// </summary>
    public override void Trigger(EGuideStep step)
    {
        switch (step)
        {
            case EGuideStep.Quest_ClickTaskMenu:
            case EGuideStep.SevenDayTarget_ClickAC:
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
            // Closing the event screen runs with no NextStep check and even after the quest is
            // completed.
            case EGuideStep.SevenDayTarget_ACClose:
                {
                    DoResponse(step);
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
        get { return "Complete the first day objective of 7 days goal!"; }
    }
}
