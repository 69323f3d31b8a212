/*
 * Runs the novice tutorial window: it clones one practice panel per dance mode, listens for
 * tutorial step changes and, for each step, switches cameras, dialog text, teacher and player
 * animations, background music and on-screen guide highlights. ReadyToShow picks the mode from the
 * window data, stores the cloned panel in m_MatchBase and jumps to that mode's first dialog step.
 * OnNoviceTeachStepChange then reacts to each step raised by NoviceTeachLogic, while OnClickNext,
 * the Round*_Over timer in Update and the panels themselves move the step forward. Guide
 * highlights are drawn one frame later by a coroutine so the target rects have their layout sizes.
 */
using System.Collections.Generic;
using Protocols;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class NoviceTeachControl : UIWindow
{
    #region ui component

    /// <summary>
    /// The dialog root, shown by ShowDialog and hidden by HideDialog; its visibility is independent
    /// of the match panel's.
    /// </summary>
    [SerializeField]
    private GameObject m_Dialog;

    [SerializeField]
    private Text m_DialogTxt;

    [SerializeField]
    private Text m_NameTxt;

    /// <summary>
    /// These four prefab fields are templates; ReadyToShow clones exactly one of them, chosen by
    /// the EDanceMode passed in, and never activates the templates themselves.
    /// </summary>
    [SerializeField]
    private NoviceTeachAudition m_AuditionPrefab;

    [SerializeField]
    private NoviceTeachOsu m_OsuPrefab;

    [SerializeField]
    private NoviceTeachLyric m_LyricPrefab;

    [SerializeField]
    private NoviceTeachBeatup m_BeatupPrefab;

    [SerializeField]
    private RectTransform m_SkipBtn;

    #endregion 

    /// <summary>
    /// record the start time of waiting, to wait for some time
    /// </summary>
    private float m_StartTime;

    /// <summary>
    /// the current match prefab
    /// </summary>
    private NoviceTeachMatchBase m_MatchBase;

    protected override void OnDoAwake()
    {
    }

    /// <summary>
    /// Round*_Over steps have no click to leave them, so this poll advances them after a pause of
    /// more than 2 seconds. It relies on m_StartTime having been set when the Over step arrived
    /// through OnNoviceTeachStepChange; NextStep is called on every frame past the pause until the
    /// current step is no longer an Over step.
    /// </summary>
    private void Update()
    {
        if (NoviceTeachLogic.Instance.CurrentStep == ENoviceTeachStep.Round0_Over || NoviceTeachLogic.Instance.CurrentStep == ENoviceTeachStep.Round1_Over
            || NoviceTeachLogic.Instance.CurrentStep == ENoviceTeachStep.Round2_Over)
        {
            if (Time.time - this.m_StartTime > 2.0f)
            {
                NoviceTeachLogic.Instance.NextStep();
            }
        }
    }

    /// <summary>
    /// Expects uiData to be a boxed EDanceMode. The teacher's name label and both characters'
    /// tutorial animations and camera positions are set before the mode is checked, so they run
    /// even when uiData is wrong.
    /// </summary>
    protected override void ReadyToShow(object uiData)
    {
        this.m_NameTxt.text = NoviceTeachLogic.Instance.Teacher.PlayerAttr.AttrData.Name;

        // player and teacher's ani
        GamePlayer.MainPlayer.RoleAni.PrepareNoviceTeachAni(false);
        NoviceTeachLogic.Instance.Teacher.RoleAni.PrepareNoviceTeachAni(true);

        // player and teacher's camera position
        NoviceTeachScene.Current.PlayerEnterNoviceTeachScene();
        // The is-check rejects both null and any other boxed type, so the cast on the next line
        // cannot throw.
        if (uiData != null && uiData is EDanceMode)
        {
            NoviceTeachLogic.Instance.CurNoviceTeachType = (EDanceMode)uiData;
            GameObject prefab = null;
            // Each case clones the template for its mode, keeps the typed component in m_MatchBase
            // for later casts and enters that mode's first dialog step. A mode not listed here
            // leaves prefab null, so nothing is placed below and m_MatchBase is not set.
            switch (NoviceTeachLogic.Instance.CurNoviceTeachType)
            {
                case EDanceMode.Audition:
                    prefab = Instantiate(this.m_AuditionPrefab.gameObject) as GameObject;
                    this.m_MatchBase = prefab.GetComponent<NoviceTeachAudition>();
                    NoviceTeachLogic.Instance.NextStep(ENoviceTeachStep.AuditionDialog0);
                    break;
                case EDanceMode.Bubble:
                    prefab = Instantiate(this.m_OsuPrefab.gameObject) as GameObject;
                    this.m_MatchBase = prefab.GetComponent<NoviceTeachOsu>();
                    NoviceTeachLogic.Instance.NextStep(ENoviceTeachStep.OsuStartDialog0);
                    break;
                case EDanceMode.Karaoke:
                    prefab = Instantiate(this.m_LyricPrefab.gameObject) as GameObject;
                    this.m_MatchBase = prefab.GetComponent<NoviceTeachLyric>();
                    NoviceTeachLogic.Instance.NextStep(ENoviceTeachStep.LyrciStartDialog0);
                    break;
                case EDanceMode.Beatup:
                    prefab = Instantiate(this.m_BeatupPrefab.gameObject) as GameObject;
                    this.m_MatchBase = prefab.GetComponent<NoviceTeachBeatup>();
                    NoviceTeachLogic.Instance.NextStep(ENoviceTeachStep.BeatupStartDialog0);
                    break;
                default:
                    break;
            }

            // The clone is parented to this window, reset to unit scale and zero offset with a
            // zero sizeDelta, hidden until a step shows it, and moved to first sibling so it is
            // drawn behind this window's other children such as the dialog.
            if (prefab != null)
            {
                prefab.transform.SetParent(this.transform);
                prefab.transform.localScale = Vector3.one;
                prefab.transform.localPosition = Vector3.zero;
                prefab.GetComponent<RectTransform>().sizeDelta = Vector2.zero;
                prefab.SetActive(false);
                prefab.transform.SetAsFirstSibling();
            }
        }
        else
        {
            Debug.LogError("uiData should be ENoviceTeachType and not null");
        }
    }

    /// <summary>
    /// Step-change handling is tied to the enabled state: the listener is added here and removed
    /// with the same method reference on disable, so a hidden window ignores step changes.
    /// </summary>
    protected override void OnDoEnable()
    {
        EventManager.AddU2UEventListener("U2U_NoviceTeachStepChange", this.OnNoviceTeachStepChange);
    }

    protected override void OnDoDisable()
    {
        EventManager.RemoveU2UEventListener("U2U_NoviceTeachStepChange", this.OnNoviceTeachStepChange);
    }

    #region show dialog

    /// <summary>
    /// show dialog, str is the corresponding text
    /// </summary>
    private void ShowDialog(string str, bool isShowMatch = false)
    {
        NoviceTeachScene.Current.ShowTeacherCamera();
        this.m_MatchBase.gameObject.SetActive(isShowMatch);
        this.m_Dialog.SetActive(true);
        this.m_DialogTxt.text = str;
    }

    private void HideDialog()
    {
        this.m_Dialog.SetActive(false);
    }

    // after Dialog0 is Round0_ImmobileBall
    private void ShowImmobileBall(AuditionMatchOperator auOperator)
    {
        this.HideDialog();
        this.m_MatchBase.gameObject.SetActive(true);
        (this.m_MatchBase as NoviceTeachAudition).ShowImmobileBall(auOperator);
    }

    // OsuShowLongPressDialog7
    private void InitOsuLongPress()
    {
        OsuOperatorLongPress op = new OsuOperatorLongPress();
        op.InitOperatorBasic(0.0f, OsuMatchOperator.BadTime, new Vector2(0.0f, 0.0f), 0.0f);
        op.InitLongPress(1.43f, new float[] { 0.82f, 0.942f, 1.064f, 1.186f, 1.308f });
        (this.m_MatchBase as NoviceTeachOsu).OnlyShowOsuOperator(op);
    }
    #endregion

    #region step change

    /// <summary>
    /// teach step change to next step
    /// </summary>
    private void OnNoviceTeachStepChange()
    {
        // Dispatches on the step NoviceTeachLogic has just entered; a step with no case here does
        // nothing in this window.
        switch (NoviceTeachLogic.Instance.CurrentStep)
        {
            #region dialog0, 1, 2...

            case ENoviceTeachStep.AuditionDialog0:
            case ENoviceTeachStep.AuditionDialog1:
            case ENoviceTeachStep.AuditionDialog2:
            case ENoviceTeachStep.AuditionDialog3:
            case ENoviceTeachStep.AuditionDialog4:

            case ENoviceTeachStep.OsuStartDialog0:
            case ENoviceTeachStep.OsuShowOneClickDialog1:
            case ENoviceTeachStep.OsuGoodOneClickDialog2:
            case ENoviceTeachStep.OsuShowMultiClickDialog3:
            case ENoviceTeachStep.OsuGoodMultiClickDialog4:
            case ENoviceTeachStep.OsuShowOneSlideDialog5:
            case ENoviceTeachStep.OsuGoodOneSlideDialog6:
            case ENoviceTeachStep.OsuShowLongPressDialog7:
            case ENoviceTeachStep.OsuFailLongPressDialog8:
            case ENoviceTeachStep.OsuGoodLongPressDialog9:
            case ENoviceTeachStep.OsuEndDialog10:

            case ENoviceTeachStep.LyrciStartDialog0:
            case ENoviceTeachStep.LyricMixClickDialog1:
            case ENoviceTeachStep.LyricLongPressDialog2:
            case ENoviceTeachStep.LyricFailOnePressDialog3:
            case ENoviceTeachStep.LyricGoodMixPressDialog4:
            case ENoviceTeachStep.LyricEndDialog5:

            case ENoviceTeachStep.BeatupStartDialog0:
            case ENoviceTeachStep.BeatupMixClickDialog1:
            case ENoviceTeachStep.BeatupPressDialog2:
            case ENoviceTeachStep.BeatupFailPressDialog3:
            case ENoviceTeachStep.BeatupGoodPressDialog4:
            case ENoviceTeachStep.BeatupEndDialog5:
                // show dialog, its text is dialog and index to find, show match or not, task role. 
                // Using string to get the index
                string strName = NoviceTeachLogic.Instance.CurrentStep.ToString();
                int index = 0;
                if (!int.TryParse(strName.Substring(strName.Length - 2, 2), out index) 
                    && !int.TryParse(strName.Substring(strName.Length - 1, 1), out index))
                {
                    Debug.LogError("Fail to get index with suffix, not int");
                }

                // Any guide circle still open from the previous exercise step is removed before
                // the dialog is shown.
                this.HideGuide();
        
                // The closing dialog of each mode resumes the background music that Round2_Start,
                // OsuPractice or LyricPractice paused.
                if (NoviceTeachLogic.Instance.CurrentStep == ENoviceTeachStep.AuditionDialog4 || 
                    NoviceTeachLogic.Instance.CurrentStep == ENoviceTeachStep.OsuEndDialog10 ||
                    NoviceTeachLogic.Instance.CurrentStep == ENoviceTeachStep.LyricEndDialog5 ||
                    NoviceTeachLogic.Instance.CurrentStep == ENoviceTeachStep.BeatupEndDialog5)
                {
                    BgMusicManager.Instance.ResumeCurMusic();
                }

                // The dialog that follows a successful final exercise gets the teacher's "good"
                // animation; every other dialog step uses the social animation.
                if (NoviceTeachLogic.Instance.CurrentStep == ENoviceTeachStep.AuditionDialog3 ||
                    NoviceTeachLogic.Instance.CurrentStep == ENoviceTeachStep.OsuGoodLongPressDialog9 ||
                    NoviceTeachLogic.Instance.CurrentStep == ENoviceTeachStep.LyricGoodMixPressDialog4 ||
                    NoviceTeachLogic.Instance.CurrentStep == ENoviceTeachStep.BeatupGoodPressDialog4)
                {
                    NoviceTeachLogic.Instance.Teacher.RoleAni.ChangePlayerAnimation(AnimationLoader.GetGuideGoodAni());
                }
                else
                {
                    NoviceTeachLogic.Instance.Teacher.RoleAni.ChangePlayerAnimation(AnimationLoader.GetGuideSocialAni());
                }

                // draw circle and talk dialog 
                switch (NoviceTeachLogic.Instance.CurrentStep)
                {
                    // The Osu "show" dialogs keep the panel visible and place one demo operator of
                    // the type being taught; each uses start time 0, BadTime and zero position.
                    // The multi-click demo gets a new two-element float array, so both its entries
                    // are 0.
                    case ENoviceTeachStep.OsuShowOneClickDialog1:
                        this.ShowDialog(NoviceTeachLogic.Instance.GetDialogStr(index), true);
                        OsuOperatorOneClick op = new OsuOperatorOneClick();
                        op.InitOperatorBasic(0f, OsuMatchOperator.BadTime, new Vector2(0f, 0f), 0.0f);
                        (this.m_MatchBase as NoviceTeachOsu).OnlyShowOsuOperator(op);
                        break;
                    case ENoviceTeachStep.OsuShowMultiClickDialog3:
                        this.ShowDialog(NoviceTeachLogic.Instance.GetDialogStr(index), true);
                        OsuOperatorMultiClick multiOp = new OsuOperatorMultiClick();
                        multiOp.InitOperatorBasic(0f, OsuMatchOperator.BadTime, new Vector2(0f, 0f), 0.0f);
                        multiOp.InitMultiClick(new float[2]);
                        (this.m_MatchBase as NoviceTeachOsu).OnlyShowOsuOperator(multiOp);
                        break;
                    case ENoviceTeachStep.OsuShowOneSlideDialog5:
                        this.ShowDialog(NoviceTeachLogic.Instance.GetDialogStr(index), true);
                        OsuOperatorOneSlide slideOp = new OsuOperatorOneSlide();
                        slideOp.InitOperatorBasic(0f, OsuMatchOperator.BadTime, new Vector2(0f, 0f), 0.0f);
                        (this.m_MatchBase as NoviceTeachOsu).OnlyShowOsuOperator(slideOp);
                        break;
                    case ENoviceTeachStep.OsuShowLongPressDialog7:
                        this.ShowDialog(NoviceTeachLogic.Instance.GetDialogStr(index), true);
                        InitOsuLongPress();
                        break;
                    // Result dialogs keep the panel visible. For the slide and long-press results,
                    // the tween started with true at the matching ReachP step is called again with
                    // false.
                    case ENoviceTeachStep.OsuGoodOneClickDialog2:
                    case ENoviceTeachStep.OsuGoodMultiClickDialog4:
                    case ENoviceTeachStep.OsuGoodOneSlideDialog6:
                    case ENoviceTeachStep.OsuFailLongPressDialog8:
                    case ENoviceTeachStep.OsuGoodLongPressDialog9:
                        this.ShowDialog(NoviceTeachLogic.Instance.GetDialogStr(index), true);

                        // add tween
                        if (NoviceTeachLogic.Instance.CurrentStep == ENoviceTeachStep.OsuGoodOneSlideDialog6)
                        {
                            (this.m_MatchBase as NoviceTeachOsu).ShowOneSlideTween(false);
                        }
                        else if (NoviceTeachLogic.Instance.CurrentStep == ENoviceTeachStep.OsuFailLongPressDialog8 ||
                            NoviceTeachLogic.Instance.CurrentStep == ENoviceTeachStep.OsuGoodLongPressDialog9)
                        {
                            (this.m_MatchBase as NoviceTeachOsu).ShowLongPressTween(false);
                        }

                        break;
                    // All other dialog steps, including every Audition, Lyric and Beatup dialog,
                    // hide the match panel.
                    default:
                        this.ShowDialog(NoviceTeachLogic.Instance.GetDialogStr(index));
                        break;
                }

                break;

            #endregion

            #region Round0 - immobileball - sweep - over, Round1 immobileball

            // First Audition round: switches to the player's camera, shows one Left ball at
            // sequence index 0 and points the guide at the Left button.
            case ENoviceTeachStep.Round0_ImmobileBall:

                // camera and scene
                NoviceTeachScene.Current.ShowPlayerCamera();

                // order of ball continue
                // index and current value of list
                // ball to spawn
                int spawnIndex = 0;
                List<EAuditionBallType> balltype = new List<EAuditionBallType>() { EAuditionBallType.Left };
                this.ShowImmobileBall(new AuditionMatchOperator(spawnIndex, balltype));

                // guide talk
                GuideData.Instance.NextStep(EGuideStep.NoviceTeach_ClickLeft);
                this.ShowGuide();

                break;
            // Moving the ball only needs the guide circle removed; no other state changes here.
            case ENoviceTeachStep.Round0_MoveBall:
            case ENoviceTeachStep.Round1_MoveBall:
                this.HideGuide();

                break;
            // Both rounds point the guide at the Space button via DrawGuide's
            // NoviceTeach_ClickSpace branch.
            case ENoviceTeachStep.Round0_ClickSpace:
            case ENoviceTeachStep.Round1_ClickSpace:
                GuideData.Instance.NextStep(EGuideStep.NoviceTeach_ClickSpace);
                this.ShowGuide();
                break;
            // m_StartTime starts the 2-second pause that Update checks before advancing. The
            // player's win animation for round 0 or round 1 is picked by the character's IsBoy
            // flag; Round2_Over changes no animation here.
            case ENoviceTeachStep.Round0_Over:
            case ENoviceTeachStep.Round1_Over:
            case ENoviceTeachStep.Round2_Over:
                this.HideGuide();
                this.m_StartTime = Time.time; // record the start time

                if (NoviceTeachLogic.Instance.CurrentStep == ENoviceTeachStep.Round0_Over)
                {
                    GamePlayer.MainPlayer.RoleAni.ChangePlayerAnimation(
                        AnimationLoader.GetDanceWinAni_Round1(GamePlayer.MainPlayer.PlayerAttr.AttrData.IsBoy()));
                }
                else if (NoviceTeachLogic.Instance.CurrentStep == ENoviceTeachStep.Round1_Over)
                {
                    GamePlayer.MainPlayer.RoleAni.ChangePlayerAnimation(
                        AnimationLoader.GetDanceWinAni_Round2(GamePlayer.MainPlayer.PlayerAttr.AttrData.IsBoy()));
                }

                break;
            // Second Audition round: same setup as round 0 but with a Left then Up sequence
            // starting at index 0. The guide still starts on the Left button.
            case ENoviceTeachStep.Round1_ImmobileBall:
                // camera and scene
                NoviceTeachScene.Current.ShowPlayerCamera();

                // order of ball continue
                // index and current value of list
                // ball to spawn
                int index1 = 0;
                List<EAuditionBallType> balltype1 = new List<EAuditionBallType>()
                {
                    EAuditionBallType.Left,
                    EAuditionBallType.Up
                };
                this.ShowImmobileBall(new AuditionMatchOperator(index1, balltype1));

                // guide talk
                GuideData.Instance.NextStep(EGuideStep.NoviceTeach_ClickLeft);
                this.ShowGuide();
                break;

            #endregion

            #region Osu one click, multi click, one slide, press, and lyric

            // Starts the full practice match for the mode. Only the Audition and Lyric panels have
            // their operator area reset to the origin; the Osu panel is left where it is.
            case ENoviceTeachStep.Round2_Start:
            case ENoviceTeachStep.OsuPractice:
            case ENoviceTeachStep.LyricPractice:
                this.HideDialog();

                // camera and scene
                NoviceTeachScene.Current.ShowPlayerCamera();

                if (this.m_MatchBase is NoviceTeachAudition)
                {
                    (this.m_MatchBase as NoviceTeachAudition).SetOperatorAreaPos(Vector2.zero);
                }
                else if (this.m_MatchBase is NoviceTeachLyric)
                {
                    (this.m_MatchBase as NoviceTeachLyric).SetOperatorAreaPos(Vector2.zero);
                }

                // The panel is activated and the background music paused before the scene starts
                // the match and the panel prepares its data. The music stays paused until a mode's
                // end dialog resumes it.
                this.m_MatchBase.gameObject.SetActive(true);
                BgMusicManager.Instance.PauseCurMusic();

                NoviceTeachScene.Current.StartMatch();
                this.m_MatchBase.PrepareData();

                break;
            // When an Osu exercise operator comes on, the dialog is hidden and only the basic
            // circle is enabled; the multi-click's extra circle waits for
            // OsuUpdateMultiClickSecond.
            case ENoviceTeachStep.OsuUpdateOneClick:
            case ENoviceTeachStep.OsuUpdateMultiClickFirst:
            case ENoviceTeachStep.OsuUpdateOneSlide:
            case ENoviceTeachStep.OsuUpdateLongPress:
                this.HideDialog();
                (this.m_MatchBase as NoviceTeachOsu).OnlyEnableBasicCircle();
                break;
            // Each "ReachP" step sets the matching guide step and shows the guide; DrawGuide then
            // circles the current Osu element's basic ball.
            case ENoviceTeachStep.OsuOneClickReachP:
                GuideData.Instance.NextStep(EGuideStep.NTOsu_ClickOneClick);
                this.ShowGuide();
                break;
            case ENoviceTeachStep.OsuMultiClickReachPFirst:
                GuideData.Instance.NextStep(EGuideStep.NTOsu_ClickMultiClickFirst);
                this.ShowGuide();

                break;
            // The second half of the multi-click removes the first guide and enables the extra
            // circle before its own ReachP step shows a new guide.
            case ENoviceTeachStep.OsuUpdateMultiClickSecond:
                this.HideGuide();
                (this.m_MatchBase as NoviceTeachOsu).OnlyEnableExtraCircle();
                break;
            case ENoviceTeachStep.OsuMultiClickReachPSecond:
                GuideData.Instance.NextStep(EGuideStep.NTOsu_ClickMultiClickSecond);
                this.ShowGuide();
                break;
            // Starts the slide hint tween, which OsuGoodOneSlideDialog6 stops with false.
            case ENoviceTeachStep.OsuOneSlideReachP:
                (this.m_MatchBase as NoviceTeachOsu).ShowOneSlideTween(true);

                GuideData.Instance.NextStep(EGuideStep.NTOsu_SlideOneSlide);
                this.ShowGuide();
                break;
            // Starts the long-press hint tween, which the fail or good long-press dialog stops
            // with false.
            case ENoviceTeachStep.OsuLongPressReachP:
                (this.m_MatchBase as NoviceTeachOsu).ShowLongPressTween(true);

                GuideData.Instance.NextStep(EGuideStep.NTOsu_PointerDownLongPress);
                this.ShowGuide();

                break;
            // Each Lyric "Update" step hides the dialog, gives the panel a fixed operator string
            // and flag as written, then reactivates the panel, which the preceding dialog had
            // hidden.
            case ENoviceTeachStep.LyricUpdateOneClickFirst:
                this.HideDialog();
                (this.m_MatchBase as NoviceTeachLyric).OnlyShowLyricOperator("1000000020000000", true);
                this.m_MatchBase.gameObject.SetActive(true);
                break;
            case ENoviceTeachStep.LyricOneClickReachPFirst:
                GuideData.Instance.NextStep(EGuideStep.NTLyric_OneClickFirst);
                this.ShowGuide();

                break;
            // Between Lyric exercise phases only the guide is removed; the panel and the dialog
            // are left as they are.
            case ENoviceTeachStep.LyricUpdateOneClickSecond:
            case ENoviceTeachStep.LyricOneClickEnd:
            case ENoviceTeachStep.LyricUpdateMixClickSecond:
            case ENoviceTeachStep.LyricUpdateMixClickThird:
            case ENoviceTeachStep.LyricMixClickEnd:
            case ENoviceTeachStep.LyricUpdateOnePressSecond:
                this.HideGuide();

                break;
            case ENoviceTeachStep.LyricOneClickReachPSecond:
                GuideData.Instance.NextStep(EGuideStep.NTLyric_OneClickSecond);
                this.ShowGuide();
                break;

            case ENoviceTeachStep.LyricUpdateMixClickFirst:
                this.HideDialog();
                (this.m_MatchBase as NoviceTeachLyric).OnlyShowLyricOperator("3000030000030000", false);
                this.m_MatchBase.gameObject.SetActive(true);
                break;
            case ENoviceTeachStep.LyricMixClickReachPFirst:
                GuideData.Instance.NextStep(EGuideStep.NTLyric_MixClick);
                this.ShowGuide();

                break;
            case ENoviceTeachStep.LyricUpdateOnePressFirst:
                this.HideDialog();
                (this.m_MatchBase as NoviceTeachLyric).OnlyShowLyricOperator("4000009005000009", true);
                this.m_MatchBase.gameObject.SetActive(true);
                break;
            case ENoviceTeachStep.LyricOnePressReachPFirst:
                GuideData.Instance.NextStep(EGuideStep.NTLyric_OnePressFirst);
                this.ShowGuide();

                break;
            case ENoviceTeachStep.LyricUpdateMixPress:
                this.HideDialog();
                (this.m_MatchBase as NoviceTeachLyric).OnlyShowLyricOperator("0006000000009000", false);
                this.m_MatchBase.gameObject.SetActive(true);
                break;
            case ENoviceTeachStep.LyricMixPressReachP:
                GuideData.Instance.NextStep(EGuideStep.NTLyric_MixPress);
                this.ShowGuide();

                break;

            // The Beatup exercise step only hides the dialog here; everything else for it is left
            // to the Beatup panel.
            case ENoviceTeachStep.BeatupUpdateOneClickFirst:
                this.HideDialog();
                break;
            // Max is the end of the tutorial and hands control back to the login flow, the same
            // call the skip confirmation makes.
            case ENoviceTeachStep.Max:
                LoginLogic.loginLogic.AfterNoviceTeach();
                break;

            #endregion
        }
    }
    #endregion
    #region 按钮点击

    /// <summary>
    /// 点击跳过
    /// </summary>
    public void OnClickSkip()
    {
        // show dialog
        CommonUI.Instance.TipsBox.ShowYesNoTipsBox(new TipsBoxContent("Do you really want to leave the current tutorial?", string.Empty, null), this.QuitMatchConfirm, null, false);
    }

    /// <summary>
    /// 确认放弃教学
    /// </summary>
    private void QuitMatchConfirm()
    {
        // The guide is freed first so its circle does not stay on the shared common UI after the
        // tutorial window is left.
        HideGuide();
        LoginLogic.loginLogic.AfterNoviceTeach();
    }

    /// <summary>
    /// 下一步按钮
    /// </summary>
    public void OnClickNext()
    {
        // Routes the dialog's Next button. Fail dialogs jump back to the update step of the same
        // exercise, and end dialogs jump straight to Max, which finishes the tutorial. Every other
        // step advances with the plain NextStep().
        if (NoviceTeachLogic.Instance.CurrentStep == ENoviceTeachStep.OsuFailLongPressDialog8)
        {
            // The long-press operator is rebuilt before re-entering OsuUpdateLongPress so the
            // retry starts from new timings.
            this.InitOsuLongPress();
            NoviceTeachLogic.Instance.NextStep(ENoviceTeachStep.OsuUpdateLongPress);
        }
        else if (NoviceTeachLogic.Instance.CurrentStep == ENoviceTeachStep.LyricFailOnePressDialog3)
        {
            NoviceTeachLogic.Instance.NextStep(ENoviceTeachStep.LyricUpdateOnePressFirst);
        }
        else if (NoviceTeachLogic.Instance.CurrentStep == ENoviceTeachStep.BeatupFailPressDialog3)
        {
            NoviceTeachLogic.Instance.NextStep(ENoviceTeachStep.BeatupUpdatePress);
        }
        else if (NoviceTeachLogic.Instance.CurrentStep == ENoviceTeachStep.AuditionDialog4 ||
            NoviceTeachLogic.Instance.CurrentStep == ENoviceTeachStep.OsuEndDialog10 ||
            NoviceTeachLogic.Instance.CurrentStep == ENoviceTeachStep.LyricEndDialog5 ||
            NoviceTeachLogic.Instance.CurrentStep == ENoviceTeachStep.BeatupEndDialog5)
        {
            NoviceTeachLogic.Instance.NextStep(ENoviceTeachStep.Max);
        }
        else
        {
            // to next step, such as anim, match, etc.
            NoviceTeachLogic.Instance.NextStep();
        }
    }

    #endregion 

    #region guide
    /// <summary>
    /// Show guide
    /// </summary>
    public void ShowGuide()
    {
        // Unity cannot start a coroutine on an inactive object, so while the window is hidden no
        // guide is drawn.
        if (this.isActiveAndEnabled)
        {
            this.StartCoroutine(this.DrawGuide());
        }
    }

    private void HideGuide()
    {
        // The common guide is shared across windows; it is freed only when it is visible and
        // parented to this window's canvas, so a guide opened by another window is left alone.
        if (CommonUI.Instance.CommonGuide.gameObject.activeSelf && CommonUI.Instance.CommonGuide.transform.parent == this.UICanvas.transform)
        {
            CommonUI.Instance.CommonGuide.Free();
        }
    }

    /// <summary>
    /// draw guide circle in those bterton in coroutine as long as the size of rect is loaded
    /// </summary>
    /// <returns></returns>
    private System.Collections.IEnumerator DrawGuide()
    {
        // Waits one frame so the target buttons' rects have been laid out before their position
        // and size are read.
        yield return null;
        // Picks the highlight target from GuideData's current step, not from the tutorial step.
        // Each branch casts m_MatchBase to its own mode's panel type, so a guide step only works
        // while that mode's panel is loaded. A step with no branch draws nothing.
        if (GuideData.Instance.CurrentStep == EGuideStep.NoviceTeach_ClickLeft)
        {
            NoviceTeachAudition m_Audition = this.m_MatchBase as NoviceTeachAudition;
            CommonUI.Instance.CommonGuide.ShowUI(this.UICanvas.transform,
                new GuidePosData[] { new GuidePosData(m_Audition.LeftBtn.position, m_Audition.LeftBtn.rect) }, true);
        }
        else if (GuideData.Instance.CurrentStep == EGuideStep.NoviceTeach_ClickUp)
        {
            NoviceTeachAudition m_Audition = this.m_MatchBase as NoviceTeachAudition;
            CommonUI.Instance.CommonGuide.ShowUI(this.UICanvas.transform,
                new GuidePosData[] { new GuidePosData(m_Audition.UpBtn.position, m_Audition.UpBtn.rect) }, true);
        }
        else if (GuideData.Instance.CurrentStep == EGuideStep.NoviceTeach_ClickSpace)
        {
            NoviceTeachAudition m_Audition = this.m_MatchBase as NoviceTeachAudition;
            CommonUI.Instance.CommonGuide.ShowUI(this.UICanvas.transform,
                new GuidePosData[] { new GuidePosData(m_Audition.SpaceBtn.position, m_Audition.SpaceBtn.rect) }, true);
        }
        else if (GuideData.Instance.CurrentStep == EGuideStep.NTOsu_ClickOneClick
            || GuideData.Instance.CurrentStep == EGuideStep.NTOsu_ClickMultiClickFirst
            || GuideData.Instance.CurrentStep == EGuideStep.NTOsu_ClickMultiClickSecond
            || GuideData.Instance.CurrentStep == EGuideStep.NTOsu_SlideOneSlide
            || GuideData.Instance.CurrentStep == EGuideStep.NTOsu_PointerDownLongPress)
        {
            // All five Osu guide steps, including slide and long press, circle the basic ball of
            // the panel's current Osu element.
            NoviceTeachOsu m_Osu = this.m_MatchBase as NoviceTeachOsu;
            CommonUI.Instance.CommonGuide.ShowUI(this.UICanvas.transform,
                new GuidePosData[] { new GuidePosData(m_Osu.CurOsuElement.BasicBall.position, m_Osu.CurOsuElement.BasicBall.rect) }, true);
        }
        else if (GuideData.Instance.CurrentStep == EGuideStep.NTLyric_OneClickFirst ||
            GuideData.Instance.CurrentStep == EGuideStep.NTLyric_OnePressFirst)
        {
            // First-click and first-press guides circle the left button; the "second" steps in the
            // next branch circle the right one.
            NoviceTeachLyric m_Lyric = this.m_MatchBase as NoviceTeachLyric;
            CommonUI.Instance.CommonGuide.ShowUI(this.UICanvas.transform,
                new GuidePosData[] { new GuidePosData(m_Lyric.LeftBtn.position, m_Lyric.LeftBtn.rect) }, true);
        }
        else if (GuideData.Instance.CurrentStep == EGuideStep.NTLyric_OneClickSecond ||
            GuideData.Instance.CurrentStep == EGuideStep.NTLyric_OnePressSecond)
        {
            NoviceTeachLyric m_Lyric = this.m_MatchBase as NoviceTeachLyric;
            CommonUI.Instance.CommonGuide.ShowUI(this.UICanvas.transform,
               new GuidePosData[] { new GuidePosData(m_Lyric.RightBtn.position, m_Lyric.RightBtn.rect) }, true);
        }
        else if (GuideData.Instance.CurrentStep == EGuideStep.NTLyric_MixClick ||
            GuideData.Instance.CurrentStep == EGuideStep.NTLyric_MixPress)
        {
            // Mixed Lyric steps pass both buttons, so one guide circles the left and right buttons
            // together.
            NoviceTeachLyric m_Lyric = this.m_MatchBase as NoviceTeachLyric;
            CommonUI.Instance.CommonGuide.ShowUI(this.UICanvas.transform,
                new GuidePosData[] { new GuidePosData(m_Lyric.LeftBtn.position, m_Lyric.LeftBtn.rect), new GuidePosData(m_Lyric.RightBtn.position, m_Lyric.RightBtn.rect) }, true);

        }
        else if (GuideData.Instance.CurrentStep == EGuideStep.NTBeatup_OneClickFirst ||
            GuideData.Instance.CurrentStep == EGuideStep.NTBeatup_Press)
        {
            // Beatup guides use four buttons: the first click and the press circle LT, the second
            // click circles RT, and the two mixed steps circle the LT/RT pair and then the LB/RB
            // pair.
            NoviceTeachBeatup m_Beatup = this.m_MatchBase as NoviceTeachBeatup;
            CommonUI.Instance.CommonGuide.ShowUI(this.UICanvas.transform,
                new GuidePosData[] { new GuidePosData(m_Beatup.LTBtn.position, m_Beatup.LTBtn.rect) }, true);
        }
        else if (GuideData.Instance.CurrentStep == EGuideStep.NTBeatup_OneClickSecond)
        {
            NoviceTeachBeatup m_Beatup = this.m_MatchBase as NoviceTeachBeatup;
            CommonUI.Instance.CommonGuide.ShowUI(this.UICanvas.transform,
                new GuidePosData[] { new GuidePosData(m_Beatup.RTBtn.position, m_Beatup.RTBtn.rect) }, true);
        }
        else if (GuideData.Instance.CurrentStep == EGuideStep.NTBeatup_MixClickFirst)
        {
            NoviceTeachBeatup m_Beatup = this.m_MatchBase as NoviceTeachBeatup;
            CommonUI.Instance.CommonGuide.ShowUI(this.UICanvas.transform,
                new GuidePosData[] { new GuidePosData(m_Beatup.LTBtn.position, m_Beatup.LTBtn.rect),
                    new GuidePosData(m_Beatup.RTBtn.position, m_Beatup.RTBtn.rect) }, true);
        }
        else if (GuideData.Instance.CurrentStep == EGuideStep.NTBeatup_MixClickSecond)
        {
            NoviceTeachBeatup m_Beatup = this.m_MatchBase as NoviceTeachBeatup;
            CommonUI.Instance.CommonGuide.ShowUI(this.UICanvas.transform,
                new GuidePosData[] { new GuidePosData(m_Beatup.LBBtn.position, m_Beatup.LBBtn.rect),
                    new GuidePosData(m_Beatup.RBBtn.position, m_Beatup.RBBtn.rect) }, true);
        }
    }
    #endregion
}
