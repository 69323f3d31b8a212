/*
 * Guides the sign-in quest. It accepts the SignIn_ClickSignInIcon..SignIn_SignInClose steps plus
 * the shared Quest steps and decides for each step whether GuideData's registered callback runs.
 */
using UnityEngine;
using Protocols;

public class GuideProc_SignIn : GuideProcBase
{
    public GuideProc_SignIn(QuestInfoBody info)
    {
        QuestInfo = info;
        NextStep = EGuideStep.Quest_ClickTaskMenu;
    }

    public override bool IsValid(EGuideStep step)
    {
        if (step >= EGuideStep.SignIn_ClickSignInIcon && step <= EGuideStep.SignIn_SignInClose
            || step >= EGuideStep.Quest_StepBegin && step <= EGuideStep.Quest_StepEnd)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Listed steps run only when they equal NextStep, which starts at Quest_ClickTaskMenu and is
    /// not advanced here. Any other accepted step runs only while the quest is not completed.
    /// </summary>
    public override void Trigger(EGuideStep step)
    {
        switch (step)
        {
            case EGuideStep.Quest_ClickTaskMenu:
            case EGuideStep.SignIn_ClickSignInIcon:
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
            // These two steps run with no NextStep check and even after the quest is completed.
            case EGuideStep.SignIn_SignInClose:
            case EGuideStep.SignIn_ConfirmBuff:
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
        get { return "Please Sign-in first！"; }
    }
}
