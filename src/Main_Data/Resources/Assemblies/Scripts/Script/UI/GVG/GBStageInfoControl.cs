/*
 * Shows a floating status panel for one map stage, built from a StageIconInfo. Refresh hides every
 * part, then uses the null-ness of the occupier and challenger info and the challenge state to
 * choose which briefs to show and where, the flag sprite and the scene battle effect. A challenge
 * in progress starts a looping two-phase tween of the two head objects, run as coroutines on
 * GameMain.maingame, with each phase's completion callback starting the other. A finished
 * challenge instead floats a result image upward, after which FinishAnimation re-centres one
 * brief. Start must run before that loop, since it records the rest positions the tweens return
 * to; SetParentCanvas must come before InitPosition.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Protocols;
using UnityEngine.UI;

public class GBStageInfoControl : MonoBehaviour
{
    [SerializeField]
    private GBStageInfoBrief m_OccupyInfo;
    [SerializeField]
    private GBStageInfoBrief m_ChallengeInfo;
    [SerializeField]
    private GameObject m_ChallengingObj;
    [SerializeField]
    private Image m_ChallengeResultImg;
    [SerializeField]
    private Sprite[] m_ChallengeResultSprites;
    [SerializeField]
    private Image m_FlagImg;
    [SerializeField]
    private Sprite[] m_FlagSprites;
    [SerializeField]
    private Transform m_TopMid;
    [SerializeField]
    private Transform m_BottemMid;
    [SerializeField]
    private Transform m_Mid;
    [SerializeField]
    private GameObject m_CanOccupyObj;
    [SerializeField]
    private Text m_StageName;
    [SerializeField]
    private GameObject m_OccupyHeadObj;
    [SerializeField]
    private GameObject m_ChellengeHeadObj;

    /// <summary>
    /// Stage id from the last Refresh; scene effects are indexed by m_StageId - 1, and OnClickStage
    /// sends it unchanged.
    /// </summary>
    private int m_StageId;
    /// <summary>
    /// Null until SetParentCanvas is called; InitPosition needs it for the world-to-canvas
    /// conversion.
    /// </summary>
    private Canvas m_ParetnCanvas;

    /// <summary>
    /// Set on every Refresh purely from whether occupierIconInfo and challengerIconInfo are null.
    /// </summary>
    private bool m_HasOccupy;
    private bool m_HasChallenge;

    /// <summary>
    /// Set while the one-second result float runs and cleared in FinishAnimation, so a repeated
    /// result refresh does not restart it.
    /// </summary>
    private bool m_IsPlayingChallengeResultAnimation;

    /// <summary>
    /// 挑战状态动画
    /// </summary>
    private bool m_IsPlayingChallengingAnimation;
    /// <summary>
    /// Where the result image starts: the top edge of the shown brief, worked out by
    /// GetSourcePosition.
    /// </summary>
    private Vector3 m_SourcePosition;

    /// <summary>
    /// Rest positions of the head objects, captured in Start; the loop tweens away from and back to
    /// them.
    /// </summary>
    private Vector3 m_OccupyPosition;
    private Vector3 m_ChellengePosition;

    public void SetParentCanvas(Canvas canvas)
    {
        m_ParetnCanvas = canvas;
    }

    public void Refresh(StageIconInfo info)
    {
        m_StageId = info.stageId;
        m_StageName.text = info.stageName;
        // Every part is hidden first, so only what the branches below re-enable stays visible.
        m_CanOccupyObj.gameObject.SetActive(false);
        m_ChallengingObj.SetActive(false);

        // For a challenger-only stage this is the only line that sets the score; it shows while
        // Challenging and stays hidden once a result has arrived.
        m_ChallengeInfo.SetScoreObjVisible(info.challengeState == ChallengeState.Challenging);
        m_ChallengeResultImg.gameObject.SetActive(false);
        m_OccupyInfo.gameObject.SetActive(false);
        m_ChallengeInfo.gameObject.SetActive(false);
        m_FlagImg.gameObject.SetActive(false);

        // Stage 3, for example, drives scene effect slot 2; the effect is on only while
        // Challenging and is switched off again below when a result arrives.
        MSceneBehaviour.Current.SetGVGBattleEffect(m_StageId - 1, info.challengeState == Protocols.ChallengeState.Challenging);

        if (info.occupierIconInfo == null)
        {
            m_HasOccupy = false;
        }
        else
        {
            m_HasOccupy = true;
        }

        if (info.challengerIconInfo == null)
        {
            m_HasChallenge = false;
        }
        else
        {
            m_HasChallenge = true;
        }

        if (m_HasChallenge || m_HasOccupy)
        {
            m_CanOccupyObj.gameObject.SetActive(false);
            // This reads the brief's position before the layout below runs, so it uses wherever
            // that brief was last placed.
            GetSourcePosition();
            switch (info.challengeState)
            {
                case Protocols.ChallengeState.Challenging:
                case Protocols.ChallengeState.ChallengeSucceeded:
                case Protocols.ChallengeState.ChallengeFailed:
                    // With both parties present, the occupier takes the top slot and the
                    // challenger the bottom slot with its score.
                    if (m_HasOccupy && m_HasChallenge)
                    {
                        m_FlagImg.gameObject.SetActive(true);
                        // Sprite 0 is used when the occupier's group matches the main player's
                        // DanceGroupId, sprite 1 otherwise.
                        m_FlagImg.sprite = info.occupierIconInfo.groupId == GamePlayer.MainPlayer.PlayerAttr.AttrData.DanceGroupId ? m_FlagSprites[0] : m_FlagSprites[1];
                        m_OccupyInfo.gameObject.SetActive(true);
                        m_ChallengeInfo.gameObject.SetActive(true);
                        m_ChallengeInfo.SetScoreObjVisible(true);
                        m_OccupyInfo.gameObject.transform.localPosition = m_TopMid.localPosition;
                        m_ChallengeInfo.gameObject.transform.localPosition = m_BottemMid.localPosition;
                        m_OccupyInfo.Refresh(info.occupierIconInfo, info.stars);
                        m_ChallengeInfo.Refresh(info.challengerIconInfo, info.challengerIconInfo.challengeStar);
                        m_ChallengeInfo.RefreshScore(info.challengerIconInfo.challengeMark);
                    }
                    else if (m_HasOccupy && !m_HasChallenge)
                    {
                        m_FlagImg.gameObject.SetActive(true);
                        m_FlagImg.sprite = info.occupierIconInfo.groupId == GamePlayer.MainPlayer.PlayerAttr.AttrData.DanceGroupId ? m_FlagSprites[0] : m_FlagSprites[1];
                        m_OccupyInfo.gameObject.SetActive(true);
                        m_OccupyInfo.gameObject.transform.localPosition = m_Mid.localPosition;
                        m_OccupyInfo.Refresh(info.occupierIconInfo, info.stars);
                    }
                    else if (!m_HasOccupy && m_HasChallenge)
                    {
                        // With a challenger but no occupier, no flag is shown.
                        m_FlagImg.gameObject.SetActive(false);
                        m_ChallengeInfo.gameObject.SetActive(true);
                        m_ChallengeInfo.gameObject.transform.localPosition = m_Mid.localPosition;
                        m_ChallengeInfo.Refresh(info.challengerIconInfo, info.challengerIconInfo.challengeStar);
                        m_ChallengeInfo.RefreshScore(info.challengerIconInfo.challengeMark);
                    }

                    // A result turns the battle effect off, floats the result image and stops the
                    // loop. Challenging starts the loop instead, and repeated calls do nothing
                    // while it runs.
                    if (info.challengeState == Protocols.ChallengeState.ChallengeSucceeded || info.challengeState == Protocols.ChallengeState.ChallengeFailed)
                    {
                        MSceneBehaviour.Current.SetGVGBattleEffect(m_StageId - 1, false);
                        PlayChallengeResultAnimation(info.challengeState);
                        StopChallengingAnimation();
                    }
                    else
                    {
                        PlayChallengingAnimation();
                        m_ChallengingObj.SetActive(true);
                    }
                    break;
                // With no challenge, only an occupier is drawn; a stage that has only a challenger
                // stays fully hidden.
                case Protocols.ChallengeState.None:
                    if (info.occupierIconInfo != null)
                    {
                        m_FlagImg.gameObject.SetActive(true);
                        m_FlagImg.sprite = info.occupierIconInfo.groupId == GamePlayer.MainPlayer.PlayerAttr.AttrData.DanceGroupId ? m_FlagSprites[0] : m_FlagSprites[1];
                        m_OccupyInfo.gameObject.SetActive(true);
                        m_OccupyInfo.gameObject.transform.localPosition = m_Mid.localPosition;
                        m_OccupyInfo.Refresh(info.occupierIconInfo, info.stars);
                        StopChallengingAnimation();
                    }
                    break;
            }
        }
        else
        {
            // A stage with neither party shows only the can-occupy marker.
            m_CanOccupyObj.gameObject.SetActive(true);
        }

        // Re-shows the panel if HideView had turned it off.
        if (!gameObject.activeSelf)
            gameObject.SetActive(true);
    }

    public void HideView()
    {
        gameObject.SetActive(false);
    }

    public void InitPosition(int index)
    {
        // Places the panel 180 canvas units above the screen position of the index-th scene stage
        // object.
        GameObject go = MSceneBehaviour.Current.GVGStages[index];
        gameObject.GetComponent<RectTransform>().anchoredPosition = GlobalFunc.WorldToCanvasPos(MSceneBehaviour.Current.CurSceneCamera, m_ParetnCanvas, go.transform.position) + new Vector2(0, 180f);
    }

    public void OnClickStage()
    {
        // Asks the server to open the info view for this stage with operation code 1; the reply is
        // handled elsewhere.
        DanceGroupWarOpenStageInfoUIReq req = new DanceGroupWarOpenStageInfoUIReq();
        req.opCode = 1;
        req.stageId = m_StageId;
        ClientNet.SendMessage(req);
    }

    void Start()
    {
        // Only the challenger brief uses the score display, so the occupier's is hidden for good.
        m_OccupyInfo.SetScoreObjVisible(false);
        m_OccupyPosition = m_OccupyHeadObj.transform.localPosition;
        m_ChellengePosition = m_ChellengeHeadObj.transform.localPosition;
    }

    private void PlayChallengingAnimation()
    {
        // The flag prevents a second loop from being stacked on a running one by repeated
        // Challenging refreshes.
        if (m_IsPlayingChallengingAnimation==false)
        {
            PlayChallengingAniPhaseOne();
            m_IsPlayingChallengingAnimation = true;
        }
    }

    private void PlayChallengingAniPhaseOne()
    {
        // Any running tweens are destroyed; Unity defers Destroy to the end of the frame, so the
        // coroutine waits before adding new ones.
        if (m_OccupyHeadObj.GetComponent<TweenPosition>() != null)
        {
            GameObject.Destroy(m_OccupyHeadObj.GetComponent<TweenPosition>());
        }

        if (m_ChellengeHeadObj.GetComponent<TweenPosition>() != null)
        {
            GameObject.Destroy(m_ChellengeHeadObj.GetComponent<TweenPosition>());
        }

        // The coroutine runs on GameMain.maingame rather than on this object, so deactivating this
        // panel does not stop it.
        GameMain.maingame.StartCoroutine(PlayAniPhaseOne());
    }

    IEnumerator PlayAniPhaseOne()
    {
        // Polls each frame until both earlier tween components are actually gone.
        while (m_ChellengeHeadObj.GetComponent<TweenPosition>() != null || m_OccupyHeadObj.GetComponent<TweenPosition>() != null)
        {
            yield return null;
        }

        // Phase one is 0.2 s: the occupier head moves 10 units down and the challenger head 10
        // units up. The challenger tween's completion starts phase two.
        TweenPosition.Tween(m_OccupyHeadObj, m_OccupyPosition - new Vector3(0, 10, 0), true, EaseType.Linear, LoopType.None, 0.2f);
        TweenPosition.Tween(m_ChellengeHeadObj, m_ChellengePosition + new Vector3(0, 10, 0), true, EaseType.Linear, LoopType.None, 0.2f, PlayChallengingAniPhaseTwo);
    }

    private void PlayChallengingAniPhaseTwo()
    {
        if (m_OccupyHeadObj.GetComponent<TweenPosition>() != null)
        {
            GameObject.Destroy(m_OccupyHeadObj.GetComponent<TweenPosition>());
        }

        if (m_ChellengeHeadObj.GetComponent<TweenPosition>() != null)
        {
            GameObject.Destroy(m_ChellengeHeadObj.GetComponent<TweenPosition>());
        }

        GameMain.maingame.StartCoroutine(PlayAniPhaseTwo());
    }

    IEnumerator PlayAniPhaseTwo()
    {
        while (m_ChellengeHeadObj.GetComponent<TweenPosition>() != null || m_OccupyHeadObj.GetComponent<TweenPosition>() != null)
        {
            yield return null;
        }

        // Phase two is 1 s and returns both heads to rest. Its completion starts phase one again,
        // which keeps the loop going until StopChallengingAnimation.
        TweenPosition.Tween(m_OccupyHeadObj, m_OccupyPosition, true, EaseType.Linear, LoopType.None, 1f);
        TweenPosition.Tween(m_ChellengeHeadObj, m_ChellengePosition, true, EaseType.Linear, LoopType.None, 1f, PlayChallengingAniPhaseOne);
    }

    private void StopChallengingAnimation()
    {
        if (m_IsPlayingChallengingAnimation)
        {
            if (m_OccupyHeadObj.GetComponent<TweenPosition>() != null)
            {
                GameObject.Destroy(m_OccupyHeadObj.GetComponent<TweenPosition>());
            }

            if (m_ChellengeHeadObj.GetComponent<TweenPosition>() != null)
            {
                GameObject.Destroy(m_ChellengeHeadObj.GetComponent<TweenPosition>());
            }

            // Snaps both heads straight back to the rest positions instead of letting a tween
            // finish.
            m_OccupyHeadObj.transform.localPosition = m_OccupyPosition;
            m_ChellengeHeadObj.transform.localPosition = m_ChellengePosition;

            m_IsPlayingChallengingAnimation = false;
        }
    }

    private void GetSourcePosition()
    {
        // The occupier brief is preferred when both exist. A brief at local (0, 40) with height 50
        // gives a source of (0, 90).
        if (m_HasOccupy)
        {
            Vector2 size = m_OccupyInfo.GetSize();
            m_SourcePosition = m_OccupyInfo.transform.localPosition;
            m_SourcePosition.y += size.y;
        }
        else
        {
            Vector2 size = m_ChallengeInfo.GetSize();
            m_SourcePosition = m_ChallengeInfo.transform.localPosition;
            m_SourcePosition.y += size.y;
        }
    }

    private void PlayChallengeResultAnimation(ChallengeState state)
    {
        // A second result that arrives while the float is running is only logged and ignored.
        if (!m_IsPlayingChallengeResultAnimation)
        {
            m_IsPlayingChallengeResultAnimation = true;
            m_ChallengeResultImg.gameObject.SetActive(true);
            if (state == Protocols.ChallengeState.ChallengeSucceeded)
            {
                // Sprite 1 is used for success and sprite 0 for failure; the scene success effect
                // stays on only for the duration of the float.
                m_ChallengeResultImg.sprite = m_ChallengeResultSprites[1];
                MSceneBehaviour.Current.SetGVGSuccessEffect(m_StageId - 1, true);
            }
            else
            {
                m_ChallengeResultImg.sprite = m_ChallengeResultSprites[0];
            }

            m_ChallengeResultImg.transform.localPosition = m_SourcePosition;
            // The image rises 60 units, for example from y 90 to y 150, over 1 s, then
            // FinishAnimation runs.
            Vector3 posDest = new Vector3(m_SourcePosition.x, m_SourcePosition.y + 60, m_SourcePosition.z);
            TweenPosition.Tween(m_ChallengeResultImg.gameObject, posDest, true, EaseType.Linear, LoopType.None, 1f, () =>
            {
                FinishAnimation(state);
            });
        }
        else
        {
            Debug.LogError("reiceive success or failed again");
        }
    }

    private void FinishAnimation(ChallengeState state)
    {
        m_IsPlayingChallengeResultAnimation = false;

        // After a success the challenger brief moves to the centre, and after a failure the
        // occupier brief does.
        if (state == Protocols.ChallengeState.ChallengeSucceeded)
        {
            m_ChallengeInfo.gameObject.transform.localPosition = m_Mid.localPosition;
            m_ChallengeResultImg.gameObject.SetActive(false);
            MSceneBehaviour.Current.SetGVGSuccessEffect(m_StageId - 1, false);
        }
        else
        {
            m_OccupyInfo.gameObject.transform.localPosition = m_Mid.localPosition;
            m_ChallengeResultImg.gameObject.SetActive(false);
        }

        // Resets the image to its start point and hides the challenger score once the result has
        // been shown.
        m_ChallengeResultImg.transform.localPosition = m_SourcePosition;

        m_ChallengeInfo.SetScoreObjVisible(false);
    }
}
