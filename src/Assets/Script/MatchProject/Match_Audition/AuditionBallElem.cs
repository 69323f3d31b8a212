/*
 * A ball in an audition match round. Its serialized type decides which input direction matches it.
 * ResetState switches its sprite between normal, matched and show-time. CloseBall hides the ball
 * and hands it back to the round given by the last ReinitAuElem call.
 */
using UnityEngine;
using UnityEngine.UI;

public class AuditionBallElem : MonoBehaviour
{
    [SerializeField]
    private EAuditionBallType m_AuBallType;
    [SerializeField]
    private Image m_BallImage;
    [SerializeField]
    private Sprite m_NormalSprite;
    [SerializeField]
    private Sprite m_MatchedSprite;
    [SerializeField]
    private Sprite m_ShowTimeSprite;

    private AuditionMatchRound m_AuMatchRound;

    public EAuditionBallType AuBallType
    {
        get { return m_AuBallType; }
    }

    public void ReinitAuElem(AuditionMatchRound auMatchRound, bool isShowTime)
    {
        m_AuMatchRound = auMatchRound;
        ResetState(false, isShowTime);
    }

    public bool MatchInput(EAuditionInputType eInputType)
    {
        switch (eInputType)
        {
            case EAuditionInputType.Left:
                return m_AuBallType == EAuditionBallType.Left;
            case EAuditionInputType.Up:
                return m_AuBallType == EAuditionBallType.Up;
            case EAuditionInputType.Right:
                return m_AuBallType == EAuditionBallType.Right;
            case EAuditionInputType.Down:
                return m_AuBallType == EAuditionBallType.Down;
        }
        // Any input other than the four directions never matches.
        return false;
    }

    public void ResetState(bool bMatched, bool isShowTime)
    {
        if (bMatched)
        {
            // The show-time sprite is used only for a matched ball; an unmatched ball always goes
            // back to normal.
            m_BallImage.sprite = isShowTime ? m_ShowTimeSprite : m_MatchedSprite;
        }
        else
        {
            m_BallImage.sprite = m_NormalSprite;
        }
    }

    public void CloseBall()
    {
        gameObject.SetActive(false);
        // A ball that was never given a round is only hidden.
        if (m_AuMatchRound != null)
        {
            m_AuMatchRound.RecycleRoundBall(this);
        }
    }
}
