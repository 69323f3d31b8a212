/*
 * Animates a timing ring. EnableCircle sets the start scale from how much of the scale time
 * remains, and Update eases the RectTransform size toward m_ToScale each frame. Once the target is
 * reached, the ring waits m_fHideDuration before hiding itself. Reaching the target also advances
 * the tutorial when it is at one of the Osu update steps. The rect's original size is read on the
 * first EnableCircle and reused afterwards, so no scaling happens until the circle has been
 * enabled once.
 */
using UnityEngine;

public class OsuTimeCircle : MonoBehaviour {

    public void EnableCircle(float fScaleDuration, float fSkipTime, float fHideDuration, int isGoingToShowTime = -1)
    {
        // A negative skip time, or one that uses up the whole scale time, returns early and leaves
        // state and visibility unchanged.
        if (fSkipTime < 0)
        {
            return;
        }
        if (fScaleDuration <= fSkipTime)
        {
            return;
        }
        
        m_bScalerFinished = false;
        m_fStartTime = Time.time;
        m_fHideTime = 0;
        m_fHideDuration = fHideDuration;
        m_fCircleTime = fScaleDuration - fSkipTime;

        
        // The start scale is the remaining fraction. A 2 s scale with 0.5 s skipped runs for 1.5
        // s, starting at scale 0.75, so a late start picks up part way through.
        m_FromScale = Vector2.one * (m_fCircleTime / fScaleDuration);

        //0-切切题，1-切节拍
        if (isGoingToShowTime == 0 || isGoingToShowTime == 1)
        {
            // The sprite swap needs exactly two sprites. A value of -1 or any other keeps the
            // current sprite, and SetNativeSize resizes the image to the chosen sprite.
            if (m_BasicCircleSprites != null && m_BasicCircleSprites.Length == 2)
            {
                UnityEngine.UI.Image image = this.GetComponent<UnityEngine.UI.Image>();

                if (isGoingToShowTime == 1)
                {
                    image.sprite = m_BasicCircleSprites[1];
                }
                else
                {
                    image.sprite = m_BasicCircleSprites[0];
                }
                
                image.SetNativeSize();
            }
        }

        // The base size is captured once, after any sprite resize on the first call; later sprite
        // changes do not update the base that the scales multiply.
        if (!m_bScalerInited)
        {
            m_bScalerInited = true;
            m_fOriginWidth = m_CircleRect.rect.width;
            m_fOriginHeight = m_CircleRect.rect.height;
        }
        
        UpdateCircleSize(m_FromScale);
        this.gameObject.SetActive(true);
    }

    public void DisableCircle()
    {
        this.gameObject.SetActive(false);
    }

    void Update()
    {
        if (m_bScalerFinished)
        {
            CheckToHide();
        }
        else if(m_bScalerInited)
        {
            float fDeltaTime = Time.time - m_fStartTime;
            // Progress is elapsed time over the remaining circle time, clamped to 1 inside
            // CalCircleScale.
            Vector2 toScale = CalCircleScale(fDeltaTime / m_fCircleTime);
            UpdateCircleSize(toScale);
            // Unity's Vector2 equality tolerates tiny float error, so the clamped final frame
            // counts as reaching the target.
            if (toScale == m_ToScale)
            {
                CircleScaleFinish();
            }
        }        
    }

    void CircleScaleFinish()
    {
        m_bScalerFinished = true;
        // Hide timing starts when the target is reached. A hide duration of 0 or less disables the
        // object at once.
        m_fHideTime = Time.time;
        this.CheckToHide();
        // Only these five tutorial steps advance when a circle finishes; any other step is left
        // unchanged.
        if (NoviceTeachLogic.Instance.CurrentStep == ENoviceTeachStep.OsuUpdateOneClick
            || NoviceTeachLogic.Instance.CurrentStep == ENoviceTeachStep.OsuUpdateMultiClickFirst
            || NoviceTeachLogic.Instance.CurrentStep == ENoviceTeachStep.OsuUpdateMultiClickSecond
            || NoviceTeachLogic.Instance.CurrentStep == ENoviceTeachStep.OsuUpdateOneSlide
             || NoviceTeachLogic.Instance.CurrentStep == ENoviceTeachStep.OsuUpdateLongPress)
        {
            NoviceTeachLogic.Instance.NextStep();
        }
    }

    void CheckToHide()
    {
        float fDeltaTime = Time.time - m_fHideTime;
        if (fDeltaTime >= m_fHideDuration)
        {
            this.DisableCircle();
        }
    }

    void UpdateCircleSize(Vector2 rectScale)
    {
        m_CircleRect.sizeDelta = new Vector2(rectScale.x * m_fOriginWidth, rectScale.y * m_fOriginHeight);
    }

    Vector2 CalCircleScale(float fPercent)
    {
        if (fPercent > 1.0f)
        {
            fPercent = 1.0f;            
        }
        Vector2 scale = new Vector2()
        {
            x = EaseOutQuad(m_FromScale.x, m_ToScale.x, fPercent),
            y = EaseOutQuad(m_FromScale.y, m_ToScale.y, fPercent)
        };
        return scale;
    }

    //param start: at timecircle meet point
    //param end: time circle bound circle
    //param value: deltatime / duration
    float EaseOutQuad(float start, float end, float value)
    {
        // Quadratic ease-out: value 0 gives start, 0.5 gives start + 0.75·(end − start), and 1
        // gives end, so most of the change happens early.
        end -= start;
        return end * (-Mathf.Pow(value - 1f, 2f) + 1f) + start;
    }

    /// <summary>
    /// Target scale, relative to the base size captured on the first enable; it is set in the
    /// inspector.
    /// </summary>
    [SerializeField]
    private Vector2 m_ToScale;

    private Vector2 m_FromScale = Vector2.one;

    //割割题开始显示和开始计时开始显示
    [SerializeField]
    private Sprite[] m_BasicCircleSprites;

    [SerializeField]
    private RectTransform m_CircleRect;

    private bool m_bScalerInited = false;
    private bool m_bScalerFinished = false;

    private float m_fStartTime;
    private float m_fCircleTime;
    private float m_fHideTime;
    private float m_fHideDuration;
    private float m_fOriginWidth;
    private float m_fOriginHeight;

}
