/*
 * Guides the apparel quest. It accepts the ChangeCloth_ClickBagMenu..ChangeCloth_SaveCloth steps
 * plus the shared Quest steps and decides for each step whether GuideData's registered callback
 * runs.
 */
using UnityEngine;
using Protocols;

public class GuideProc_ChangeCloth : GuideProcBase
{
    public GuideProc_ChangeCloth(QuestInfoBody info)
    {
        QuestInfo = info;
        NextStep = EGuideStep.Quest_ClickTaskMenu;
    }
    
    public override bool IsValid(EGuideStep step)
    {
        if (step >= EGuideStep.ChangeCloth_ClickBagMenu && step <= EGuideStep.ChangeCloth_SaveCloth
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
            case EGuideStep.ChangeCloth_ClickBagMenu:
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
        get { return "Try some Apparel"; }
    }
}
