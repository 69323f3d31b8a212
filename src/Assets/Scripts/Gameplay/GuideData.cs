/*
 * Keeps one shared registry of guide procs, one per guide quest template id, plus a table of
 * per-step response callbacks. Quest data arrives through AddGuideProc, which builds a proc
 * through CreateGuideProc and may fire the quest-completed prompt at once. Trigger and
 * ResetNextStep pass a step to the first proc whose IsValid accepts it. A proc that decides to act
 * calls GuideProcBase.DoResponse, which records the step through NextStep and runs the callback
 * stored in Responses. GetGuideBodysByStep separately turns a step into text, arrow direction and
 * display flags, and ClearData empties all of this state.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Protocols;

public class GuideData
{
    /// <summary>
    /// Backing field for Instance. It is created lazily on first access and never replaced, so
    /// ClearData empties this same object instead of discarding it.
    /// </summary>
    private static GuideData s_GuideData = null;

    /// <summary>
    /// Step most recently acted on. NextStep writes it, and DoResponse calls NextStep just before
    /// running a callback; ClearData resets it to None.
    /// </summary>
    private EGuideStep m_CurrentStep = EGuideStep.None;

    /// <summary>
    /// Keyed by quest template id, so it holds at most one proc per id. Enumeration order decides
    /// which proc Trigger, ResetNextStep and GetCurGuideProc pick when several accept a step.
    /// </summary>
    private Dictionary<int, GuideProcBase> m_GuideProcs = new Dictionary<int, GuideProcBase>();

    /// <summary>
    /// Holds one callback per step. RegisterResponse overwrites an existing entry, so the last
    /// registration for a step wins.
    /// </summary>
    private Dictionary<EGuideStep, GuideDelegate> m_Responses = new Dictionary<EGuideStep, GuideDelegate>();

    /// <summary>
    /// Takes no arguments, so a callback that needs its step must read CurrentStep, which
    /// DoResponse sets just before the call.
    /// </summary>
    public delegate void GuideDelegate();
	
    public static GuideData Instance
    {
        get
        {
            if (s_GuideData == null)
            {
                s_GuideData = new GuideData();
            }
            return s_GuideData;
        }
    }

    /// <summary>
    /// Holds a value separate from each proc's own NextStep. Setting it here does not change which
    /// steps any proc will accept.
    /// </summary>
    public EGuideStep CurrentStep
    {
        get
        {
            return m_CurrentStep;
        }

        set
        {
            m_CurrentStep = value;
        }
    }

    /// <summary>
    /// Returns the live dictionary rather than a copy. DoResponse reads entries straight from it.
    /// </summary>
    public Dictionary<EGuideStep, GuideDelegate> Responses
    {
        get
        {
            return m_Responses;
        }
    }
    
    /// <summary>
    /// Adds the proc for a quest, or refreshes the one already held. For an id already present only
    /// QuestInfo is replaced, so that proc keeps its NextStep.
    /// </summary>
    public void AddGuideProc(QuestInfoBody info)
    {
        // Compares the exact integer against the declared EGuideQuestId values. Any other template
        // id gets no proc and skips the completed-quest prompt below.
        if (Enum.IsDefined(typeof(EGuideQuestId), info.TemplateId))
        {
            if (m_GuideProcs.ContainsKey(info.TemplateId))
            {
                m_GuideProcs[info.TemplateId].QuestInfo = info;
            }
            else
            {
                // Null when the id is declared in EGuideQuestId but CreateGuideProc has no case
                // for it. Nothing is stored then.
                GuideProcBase guideProc = CreateGuideProc(info);
                if (guideProc != null)
                {
                    m_GuideProcs.Add(info.TemplateId, guideProc);
                }
            }

            // A completed quest prompts the player to hand it in, except for SignIn and
            // SevenDayTarget. This runs for new and refreshed procs alike, so each refresh that
            // carries a completed status repeats the reset and the trigger.
            if(info.Status == (byte)AcceptedQuestStatus.Completed 
                && info.TemplateId != (int)EGuideQuestId.SignIn 
                && info.TemplateId != (int)EGuideQuestId.SevenDayTarget)
            {
                // Every shown proc fires Quest_CompleteTaskMenu only when it equals that proc's
                // NextStep, so NextStep is set first; without this reset the Trigger call would
                // normally do nothing. Both calls pick the same proc, the first in enumeration
                // order whose IsValid accepts the step.
                ResetNextStep(EGuideStep.Quest_CompleteTaskMenu);
                Trigger(EGuideStep.Quest_CompleteTaskMenu);
            }
        }
    }

    /// <summary>
    /// Drops the proc for a template id. An absent id does nothing, and the common guide's Free is
    /// not called either.
    /// </summary>
    public void RemoveGuideProc(int templateId)
    {
        if (m_GuideProcs.ContainsKey(templateId))
        {
            m_GuideProcs.Remove(templateId);
            CommonUI.Instance.CommonGuide.Free();
        }
    }

    /// <summary>
    /// Sets NextStep on the first proc whose IsValid accepts the step, then stops, so the other
    /// procs keep theirs. Every shown proc accepts the Quest_StepBegin..Quest_StepEnd range, so for
    /// those steps the first proc in the dictionary is the one picked.
    /// </summary>
    public void ResetNextStep(EGuideStep step)
    {
        foreach (var guideProc in m_GuideProcs)
        {
            if(guideProc.Value.IsValid(step))
            {
                guideProc.Value.ResetNextStep(step);
                break;
            }
        }
    }

    /// <summary>
    /// Hands the step to the first accepting proc only, matching ResetNextStep so that a reset
    /// followed by a trigger reaches the same proc. Whether anything then happens depends on that
    /// proc's Trigger rules and on a callback being registered for the step.
    /// </summary>
    public void Trigger(EGuideStep step)
    {
        foreach (var guideProc in m_GuideProcs)
        {
            if (guideProc.Value.IsValid(step))
            {
                guideProc.Value.Trigger(step);
                break;
            }
        }
    }

    /// <summary>
    /// A callback runs only when a proc that accepts its step calls DoResponse. With no callback
    /// registered for a step, DoResponse does nothing.
    /// </summary>
    public void RegisterResponse(EGuideStep step, GuideDelegate dele)
    {
        if (m_Responses.ContainsKey(step))
        {
            m_Responses[step] = dele;
        }
        else
        {
            m_Responses.Add(step, dele);
        }
    }

    /// <summary>
    /// Gives the template id of the proc GetCurGuideProc returns, or 0 when no proc is held.
    /// </summary>
    public int GetCurGuideTemplateId()
    {
        var curProc = GetCurGuideProc();
        if (curProc != null)
        {
            return curProc.QuestInfo.TemplateId;
        }
        return 0;
    }

    /// <summary>
    /// Sets CurrentStep only. No proc's NextStep is touched, since each proc gates its own steps
    /// separately.
    /// </summary>
    public void NextStep(EGuideStep newStep)
    {
        CurrentStep = newStep;
    }

    /// <summary>
    /// Returns the first proc in dictionary enumeration order, or null when the dictionary is
    /// empty. The loop body runs at most once.
    /// </summary>
    private GuideProcBase GetCurGuideProc()
    {
        foreach (var item in m_GuideProcs)
        {
            return item.Value;
        }
        return null;
    }

    /// <summary>
    /// Each case passes the quest info to a constructor that stores it as QuestInfo and starts
    /// NextStep at Quest_ClickTaskMenu.
    /// </summary>
    private GuideProcBase CreateGuideProc(QuestInfoBody info)
    {
        GuideProcBase proc = null;
        EGuideQuestId id = (EGuideQuestId)info.TemplateId;
        switch (id)
        {
            case EGuideQuestId.MatchTeach:
                proc = new GuideProc_MatchTeach(info);
                break;
            case EGuideQuestId.DanceLobby:
                proc = new GuideProc_DanceLobby(info);
                break;
            case EGuideQuestId.CreateWaitRoom:
                proc = new GuideProc_CreateRoom(info);
                break;
            case EGuideQuestId.SetWaitRoom:
                proc = new GuideProc_SetRoom(info);
                break;
            case EGuideQuestId.SignIn:
                proc = new GuideProc_SignIn(info);
                break;
            case EGuideQuestId.SevenDayTarget:
                proc = new GuideProc_7DayTarget(info);
                break;
            case EGuideQuestId.ChangeCloth:
                proc = new GuideProc_ChangeCloth(info);
                break;
            case EGuideQuestId.HornChat:
                proc = new GuideProc_HornChat(info);
                break;
            case EGuideQuestId.ShoppingMall:
                proc = new GuideProc_ShoppingMall(info);
                break;
            // An id with no case yields null, which AddGuideProc skips.
            default:
                break;
        }
        return proc;
    }

    /// <summary>
    /// 返回短引导相关数据(一般高亮框都会联动走)
    /// </summary>
    public List<GuideBody> GetGuideBodysByStep(EGuideStep step)
    {
        // The list always holds at least this first body with Step set, even for steps the switch
        // does not handle. Fields not set below keep GuideBody's defaults.
        List<GuideBody> bodyList = new List<GuideBody>();
        GuideBody body = new GuideBody();
        bodyList.Add(body);
        body.Step = step;

        switch (step)
        {
            // These are the tap steps of the novice tutorials. Their text comes from
            // GetNTGuideDesc, the arrow points down and IsForce is false.
            case EGuideStep.NoviceTeach_ClickLeft:
            case EGuideStep.NoviceTeach_ClickUp:
            case EGuideStep.NoviceTeach_ClickSpace:

            case EGuideStep.NTOsu_ClickOneClick:
            case EGuideStep.NTOsu_ClickMultiClickFirst:
            case EGuideStep.NTOsu_ClickMultiClickSecond:

            case EGuideStep.NTLyric_OneClickFirst:
            case EGuideStep.NTLyric_OneClickSecond:

            case EGuideStep.NTBeatup_OneClickFirst:
            case EGuideStep.NTBeatup_OneClickSecond:
            case EGuideStep.NTBeatup_MixClickFirst:
            case EGuideStep.NTBeatup_MixClickSecond:

                body.Desc = GetNTGuideDesc(step);
                body.Direction = EGuideDirection.Down;
                body.EffectSortingOrder = 12;
                body.IsForce = false;
                // Clone runs after the fields are set, so each of the two mix-click steps returns
                // two bodies with the same settings.
                if (step == EGuideStep.NTBeatup_MixClickFirst || step == EGuideStep.NTBeatup_MixClickSecond)
                {
                    bodyList.Add(body.Clone());
                }
                break;

            // Uses the same settings as the tap group plus IsClickable = false. NTLyric_MixClick
            // and NTLyric_MixPress return two copies.
            case EGuideStep.NTOsu_SlideOneSlide:
            case EGuideStep.NTOsu_PointerDownLongPress:

            case EGuideStep.NTLyric_MixClick:
            case EGuideStep.NTLyric_OnePressFirst:
            case EGuideStep.NTLyric_OnePressSecond:
            case EGuideStep.NTLyric_MixPress:

            case EGuideStep.NTBeatup_Press:

                body.Desc = GetNTGuideDesc(step);
                body.Direction = EGuideDirection.Down;
                body.EffectSortingOrder = 12;
                body.IsForce = false;
                body.IsClickable = false;
                if (step == EGuideStep.NTLyric_MixClick || step == EGuideStep.NTLyric_MixPress)
                {
                    bodyList.Add(body.Clone());
                }
                break;
            case EGuideStep.Quest_ClickTaskMenu:
                body.Desc = "Click the panel to look at new quests";
                body.Direction = EGuideDirection.Down;
                body.IsForce = false;
                break;
            case EGuideStep.Quest_TaskTitle:
                body.Desc = "New quests acquired";
                body.Direction = EGuideDirection.Down;
                // Countdown steps here and below set IsCountdown with CountdownTime 3, and most
                // also make the highlight non-clickable.
                body.IsCountdown = true;
                body.CountdownTime = 3;
                body.EffectSortingOrder = 12;
                body.IsClickable = false;
                break;
            case EGuideStep.Quest_TaskDesc:
                // Takes TaskDesc from the first proc in the dictionary, which is not chosen by the
                // step. With no proc, Desc keeps its default.
                var proc = GetCurGuideProc();
                if (proc != null)
                {
                    body.Desc = proc.TaskDesc;
                }
                body.Direction = EGuideDirection.Down;
                body.IsCountdown = true;
                body.CountdownTime = 3;
                body.IsClickable = false;
                break;
            case EGuideStep.Quest_TaskClose:
                body.Desc = "Close Quest Screen";
                body.Direction = EGuideDirection.Right;
                body.EffectSortingOrder = 12;
                break;
            case EGuideStep.DanceLobby_ClickLobby:
                body.Desc = "Click to enter Game Lobby";
                body.Direction = EGuideDirection.Down;
                body.Frame = EGuideFrame.GameHall;
                body.Offset = new Vector2(-60, 0);
                body.IsForce = false;
                break;
            case EGuideStep.Quest_CompleteTaskMenu:
                body.Desc = "Quest can be completed";
                body.Direction = EGuideDirection.Down;
                body.IsForce = false;
                break;
            case EGuideStep.Quest_CompleteTask:
                body.Desc = "Click to complete the Quest";
                body.Direction = EGuideDirection.Down;
                body.EffectSortingOrder = 12;
                break;
            case EGuideStep.CreateWaitRoom_ClickCreate:
                body.Desc = "Try to create your own Room";
                body.Direction = EGuideDirection.Down;
                body.IsForce = false;
                break;
            case EGuideStep.SetWaitRoom_ClickSelect:
                body.Desc = "Click to set Room Info";
                body.Direction = EGuideDirection.Up;
                break;
            case EGuideStep.SetWaitRoom_SelectDesc:
                body.Desc = "Click on the picture to select your Song";
                body.Direction = EGuideDirection.Down;
                body.IsCountdown = true;
                body.CountdownTime = 3;
                body.Offset = new Vector2(0, -70);
                body.IsForce = false;
                // The first body is already in the list, so reassigning the local starts a second
                // body and then a third. This step returns three bodies, each with Step set.
                body = new GuideBody();
                bodyList.Add(body);
                body.Step = step;
                body.Desc = "Select the Set";
                body.Direction = EGuideDirection.Down;
                body.IsForce = false;
                body = new GuideBody();
                bodyList.Add(body);
                body.Step = step;
                body.Desc = "Select the Mode";
                body.Direction = EGuideDirection.Down;
                body.IsForce = false;
                break;
            case EGuideStep.SetWaitRoom_ConfirmSelect:
                body.Desc = "Confirm and return to the Room";
                body.Direction = EGuideDirection.Down;
                body.IsForce = false;
                break;
            case EGuideStep.SetWaitRoom_ClickStart:
                body.Desc = "Click to Dance";
                body.Direction = EGuideDirection.Right;
                body.IsForce = false;
                break;
            case EGuideStep.SignIn_ClickSignInIcon:
                body.Desc = "Click to open Sign-in";
                body.Direction = EGuideDirection.Up;
                body.IsForce = false;
                break;
            case EGuideStep.SignIn_ClickSignInBtn:
                body.Desc = "Click to select your Mood";
                body.Direction = EGuideDirection.Down;
                body.EffectSortingOrder = 11;
                break;
            case EGuideStep.SignIn_ShowMoodPanel:
                body.Desc = "Select Mood of the Day";
                body.Direction = EGuideDirection.Down;
                body.EffectSortingOrder = 11;
                body.IsClickable = false;
                break;
            case EGuideStep.SignIn_ConfirmSignIn:
                body.Desc = "Click to Sign-in";
                body.Direction = EGuideDirection.Down;
                body.EffectSortingOrder = 11;
                break;
            case EGuideStep.SignIn_ConfirmBuff:
                body.Desc = "You've obtained a Sign-in BUFF";
                body.Direction = EGuideDirection.Up;
                body.EffectSortingOrder = 11;
                break;
            case EGuideStep.SignIn_SignInClose:
                body.Desc = "Click to close Sign-in";
                body.Direction = EGuideDirection.Right;
                body.EffectSortingOrder = 11;
                break;
            case EGuideStep.SevenDayTarget_ClickAC:
                body.Desc = "Click to enter the Event Center";
                body.Direction = EGuideDirection.Down;
                body.Frame = EGuideFrame.Activity;
                body.Offset = new Vector2(-15, 0);
                body.IsForce = false;
                break;
            case EGuideStep.SevenDayTarget_TitleDesc:
                body.Desc = "Day 1 Objectives completed";
                body.Direction = EGuideDirection.Down;
                body.IsCountdown = true;
                body.CountdownTime = 3;
                body.IsClickable = false;
                break;
            case EGuideStep.SevenDayTarget_ClickRewardBtn:
                body.Desc = "Click to Claim Reward";
                body.Direction = EGuideDirection.Down;
                body.EffectSortingOrder = 52;
                break;
            case EGuideStep.SevenDayTarget_ACClose:
                body.Desc = "Close the Event Screen";
                body.Direction = EGuideDirection.Right;
                body.EffectSortingOrder = 52;
                break;
            case EGuideStep.ChangeCloth_ClickBagMenu:
                body.Desc = "Try some new Apparel";
                body.Direction = EGuideDirection.Down;
                break;
            case EGuideStep.ChangeCloth_SelectClothType:
                body.Desc = "Select hairstyle";
                body.Direction = EGuideDirection.Right;
                body.EffectSortingOrder = 16;
                break;
            case EGuideStep.ChangeCloth_ClickItemElem:
                body.Desc = "Select the Apparel icon to suit up";
                body.Direction = EGuideDirection.Down;
                body.EffectSortingOrder = 16;
                break;
            case EGuideStep.ChangeCloth_SaveCloth:
                body.Desc = "Remember to Save";
                body.Direction = EGuideDirection.Left;
                body.EffectSortingOrder = 16;
                break;
            case EGuideStep.HornChat_ClickMiniChat:
                body.Desc = "Open the Chat Panel";
                body.Direction = EGuideDirection.Down;
                body.IsForce = false;
                break;
            case EGuideStep.HornChat_ClickCurChannelText:
                body.Desc = "Select broadcast channel";
                body.Direction = EGuideDirection.Up;
                break;
            case EGuideStep.HornChat_ClickChannelBtn:
                body.Desc = "Select Loudspeaker";
                body.Direction = EGuideDirection.Up;
                break;
            case EGuideStep.HornChat_InputText:
                body.Desc = "Enter the msg to deliver";
                body.Direction = EGuideDirection.Up;
                break;
            case EGuideStep.HornChat_ClickSendBtn:
                body.Desc = "Click to deliver";
                body.Direction = EGuideDirection.Up;
                break;
            case EGuideStep.Mall_ClickMall:
                body.Desc = "Click to enter the Mall";
                body.Direction = EGuideDirection.Up;
                body.Frame = EGuideFrame.Mall;
                break;
            case EGuideStep.Mall_ShowMoney:
                body.Desc = "Coins obtained. Enjoy your shopping!";
                body.Direction = EGuideDirection.Down;
                body.IsCountdown = true;
                body.CountdownTime = 3;
                body.IsClickable = false;
                break;
            case EGuideStep.Mall_ClickClothToggle:
                body.Desc = "Find the perfect Apparel";
                body.Direction = EGuideDirection.Up;
                body.EffectSortingOrder = 18;
                break;
            case EGuideStep.Mall_ClickHairToggle:
                body.Desc = "Select your hairstyle";
                body.Direction = EGuideDirection.Right;
                body.EffectSortingOrder = 18;
                break;
            case EGuideStep.Mall_ClickGoodItem:
                body.Desc = "Click on the desired good";
                body.Direction = EGuideDirection.Down;
                body.EffectSortingOrder = 18;
                break;
            case EGuideStep.Mall_ClickBuyBtn:
                body.Desc = "Click to buy";
                body.Direction = EGuideDirection.Down;
                body.EffectSortingOrder = 18;
                break;
            case EGuideStep.Mall_ClickShoppingCartBtn:
                body.Desc = "Open Shopping Cart";
                body.Direction = EGuideDirection.Down;
                body.EffectSortingOrder = 18;
                break;
            case EGuideStep.ShoppingCart_ShowDuration:
                body.Desc = "Select the duration of the Apparel purchased";
                body.Direction = EGuideDirection.Down;
                body.IsCountdown = true;
                body.CountdownTime = 3;
                body.IsClickable = false;
                break;
            case EGuideStep.ShoppingCart_ShowVipDiscount:
                body.Desc = "VIP upgrades will improve goods discount";
                body.Direction = EGuideDirection.Down;
                body.IsCountdown = true;
                body.CountdownTime = 3;
                body.IsClickable = false;
                break;
            case EGuideStep.ShoppingCart_ClickPayBtn:
                body.Desc = "Click to buy the goods";
                body.Direction = EGuideDirection.Down;
                // Only this step sets EffectSortingLayerName. Every other step changes only
                // EffectSortingOrder, if anything.
                body.EffectSortingLayerName = "TopLayer";
                body.EffectSortingOrder = 37;
                break;
            case EGuideStep.MatchTeach_ClickSetIcon:
                body.Desc = "Open the Config Screen";
                body.Direction = EGuideDirection.Right;
                body.IsForce = false;
                break;
            case EGuideStep.MatchTeach_SelectTeachTab:
                body.Desc = "Select the Mode Tutorial screen";
                body.Direction = EGuideDirection.Left;
                body.EffectSortingOrder = 11;
                break;
            case EGuideStep.MatchTeach_ClickTeachBtn:
                body.Desc = "Get a hang of the Dancer Mode";
                body.Direction = EGuideDirection.Down;
                body.EffectSortingOrder = 11;
                break;
            // Any step without a case returns the single body carrying only Step.
            default:
                break;
        }
        return bodyList;
    }

    /// <summary>
    /// Gives the prompt text for the NoviceTeach and NT tutorial steps. Any other step gets an
    /// empty string.
    /// </summary>
    private string GetNTGuideDesc(EGuideStep step)
    {
        string text = string.Empty;
        switch (step)
        {
            case EGuideStep.NoviceTeach_ClickLeft:
                text = "Click on the ← arrow key";
                break;

            case EGuideStep.NoviceTeach_ClickUp:
                text = "Click on the ↑ arrow key";
                break;

            case EGuideStep.NoviceTeach_ClickSpace:
                text = "Click on the SPACE key to complete your entry";
                break;

            case EGuideStep.NTOsu_ClickOneClick:
                text = "The best time to click is when the beat mixer overlaps with the circle outside the bubble";
                break;

            case EGuideStep.NTOsu_ClickMultiClickFirst:
                text = "Click once";
                break;

            case EGuideStep.NTOsu_ClickMultiClickSecond:
                text = "Now click twice";
                break;

            case EGuideStep.NTOsu_SlideOneSlide:
                text = "Use your finger to slide quickly in the direction of the arrow key";
                break;

            case EGuideStep.NTOsu_PointerDownLongPress:
                text = "Now, click and hold the bubble";
                break;

            case EGuideStep.NTLyric_OneClickFirst:
                text = "Click on the corresponding arrow key when the beat mixer overlaps with the ball";
                break;

            case EGuideStep.NTLyric_OneClickSecond:
                text = "Click on the corresponding arrow key";
                break;

            case EGuideStep.NTLyric_MixClick:
                text = "Click on 2 arrow keys at the same time";
                break;

            case EGuideStep.NTLyric_OnePressFirst:
                text = "Press and hold the arrow key till the end";
                break;

            case EGuideStep.NTLyric_OnePressSecond:
                text = "Press and hold the arrow key till the end";
                break;

            case EGuideStep.NTLyric_MixPress:
                text = "Press and hold both arrow keys";
                break;

            // Both one-click steps of this mode share one text.
            case EGuideStep.NTBeatup_OneClickFirst:
            case EGuideStep.NTBeatup_OneClickSecond:
                text = "Click on the corresponding button on the rail when the arrow key hits the target zone";
                break;

            case EGuideStep.NTBeatup_MixClickFirst:
                text = "Click at the same time";
                break;
            case EGuideStep.NTBeatup_MixClickSecond:
                text = "Click again at the same time";
                break;

            case EGuideStep.NTBeatup_Press:
                text = "Press and hold";
                break;

            default:
                break;
        }
        return text;
    }

    /// <summary>
    /// Returns the enum member with the next underlying value, so it relies on steps being declared
    /// in order. For example, a step whose value is n gives n + 1. Max is returned unchanged, so
    /// stepping stops there.
    /// </summary>
    public EGuideStep GetNextStep(EGuideStep step)
    {
        if (step == EGuideStep.Max)
        {
            return EGuideStep.Max;
        }

        EGuideStep newStep = (EGuideStep)(step + 1);
        return newStep;
    }

    /// <summary>
    /// Resets CurrentStep to None and drops all procs and callbacks. The instance itself survives,
    /// so procs must be added and callbacks registered again before Trigger does anything.
    /// </summary>
    public void ClearData()
    {
        NextStep(EGuideStep.None);
        m_GuideProcs.Clear();
        m_Responses.Clear();
    }
}
