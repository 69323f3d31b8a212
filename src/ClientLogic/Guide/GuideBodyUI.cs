/*
 * Draws one guide marker: a text bubble with an arrow placed beside the target rect on the side
 * chosen by Direction, bouncing 10 units in a ping-pong loop. It also adds a highlight frame,
 * either a sliced image around the rect or an effect prefab given a sorting layer through
 * EffectDepth. RefreshUI removes the previous frame before building a new one, and OnDisable
 * removes it as well.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class GuideBodyUI : MonoBehaviour
{
    [SerializeField]
    private GuideText m_GuideText;

    [SerializeField]
    private RectTransform m_Arrow;

    [SerializeField]
    private GameObject m_GameHallFramePrefab;

    [SerializeField]
    private Image m_FrameImg;

    [SerializeField]
    private Sprite[] m_FrameSprites;

    [SerializeField]
    private GameObject m_MallFramePrefab;

    [SerializeField]
    private GameObject m_ActivityFramePrefab;

    private GuideBody m_GuideBody;
    private RectTransform m_RectTransform;
    private GameObject m_FrameEffect;

    public EGuideDirection Direction
    {
        get
        {
            return m_GuideBody.Direction;
        }
    }

    void Awake()
    {
        m_RectTransform = GetComponent<RectTransform>();

        m_FrameImg.gameObject.SetActive(false);
    }

    void OnDisable()
    {
        DestoryFrame();
    }

    /// <summary>
    /// Places the bubble on one side of the target. Example for Down with rect (-50,-20,100,40),
    /// text size (200,60), arrow height 30 and zero offset: the bubble centre sits (0,80) from the
    /// target point, and the bounce goes to (0,90).
    /// </summary>
    public void RefreshUI(GuideBody body)
    {
        DestoryFrame();

        m_GuideBody = body;
        m_GuideText.SetText(m_GuideBody.Desc);

        Rect rect = body.Rect;

        Vector2 destination = Vector2.zero;
        Vector2 textPosAdjustment = body.Offset;
        
        // Setting the world position and reading localPosition converts the target point into the
        // parent's local space, where the rect offsets apply.
        m_RectTransform.position = body.WorldPosition;
        Vector2 localPos = m_RectTransform.localPosition;
        // framePos is the local centre of the target rect, where the frame is placed.
        Vector2 framePos = m_RectTransform.localPosition + new Vector3(rect.x + rect.width / 2, rect.y + rect.height / 2);
        switch (body.Direction)
        {
            case EGuideDirection.Down:
                m_Arrow.localRotation = Quaternion.identity;
                m_Arrow.anchoredPosition = new Vector2(0, - m_GuideText.Size.y);
                localPos += new Vector2(rect.x + rect.width / 2 + textPosAdjustment.x, rect.y + rect.height + m_GuideText.Size.y / 2 + m_Arrow.sizeDelta.y + textPosAdjustment.y);
                destination = localPos + new Vector2(0, 10);
                break;
            case EGuideDirection.Up:
                m_Arrow.localRotation = Quaternion.Euler(0, 0, 180);
                m_Arrow.anchoredPosition = new Vector2(0, 0);
                localPos += new Vector2(rect.x + rect.width / 2 + textPosAdjustment.x, rect.y - m_GuideText.Size.y / 2 - m_Arrow.sizeDelta.y + textPosAdjustment.y);
                destination = localPos + new Vector2(0, -10);
                break;
            case EGuideDirection.Left:
                m_Arrow.localRotation = Quaternion.Euler(0, 0, 270);
                m_Arrow.anchoredPosition = new Vector2(- m_GuideText.Size.x / 2, - m_GuideText.Size.y / 2);
                localPos += new Vector2(rect.x + rect.width + m_GuideText.Size.x / 2 + m_Arrow.sizeDelta.x + textPosAdjustment.x, rect.y + rect.height / 2 + textPosAdjustment.y);
                destination = localPos + new Vector2(10, 0);
                break;
            case EGuideDirection.Right:
                m_Arrow.localRotation = Quaternion.Euler(0, 0, 90);
                m_Arrow.anchoredPosition = new Vector2(m_GuideText.Size.x / 2, - m_GuideText.Size.y / 2);
                localPos += new Vector2(rect.x - m_GuideText.Size.x / 2 - m_Arrow.sizeDelta.x + textPosAdjustment.x, rect.y + rect.height / 2 + textPosAdjustment.y);
                destination = localPos + new Vector2(-10, 0);
                break;
        }

        m_RectTransform.localPosition = localPos;

        // Bounces between the placed position and the destination, which is 10 units further along
        // the arrow axis.
        TweenPosition.Tween(gameObject, destination, true, EaseType.Linear, LoopType.Pingpong, 0.5f);

        // Create Frame
        switch (body.Frame)
        {
            case EGuideFrame.None:
                break;
            case EGuideFrame.Rectangle:
                // The rectangle frame needs at least one sprite in m_FrameSprites.
                m_FrameImg.sprite = m_FrameSprites[0];
                m_FrameImg.gameObject.SetActive(true);
                break;
            case EGuideFrame.GameHall:
                m_FrameEffect = Instantiate(m_GameHallFramePrefab) as GameObject;
                break;
            case EGuideFrame.Mall:
                m_FrameEffect = Instantiate(m_MallFramePrefab) as GameObject;
                break;
            case EGuideFrame.Activity:
                m_FrameEffect = Instantiate(m_ActivityFramePrefab) as GameObject;
                break;
            default:
                break;
        }

        if (m_FrameEffect != null)
        {
            Transform t = m_FrameEffect.GetComponent<Transform>();
            // The effect is moved onto the marker's parent, so it is positioned independently of
            // the bouncing bubble.
            t.SetParent(m_RectTransform.parent);

            if (body.Frame == EGuideFrame.Rectangle)
            {
                t.localPosition = framePos;
                t.localScale = new Vector3((rect.width + 10) / 100, (rect.height + 10) / 100, 1);
            }
            else
            {
                t.localPosition = Vector3.zero;
                t.localScale = Vector3.one;
            }

            // Applies the sorting layer and order stored on the body to the effect's renderers.
            EffectDepth depth = m_FrameEffect.AddComponent<EffectDepth>();
            depth.SortingLayerName = body.EffectSortingLayerName;
            depth.SortingOrder = body.EffectSortingOrder;
        }
        else 
        {
            if (m_FrameImg.gameObject.activeSelf)
            {
                // The image frame is moved onto the marker's parent and sliced at the rect size
                // plus 20 on each axis, so a 100x40 rect gets a 120x60 frame.
                m_FrameImg.rectTransform.SetParent(m_RectTransform.parent);
                m_FrameImg.rectTransform.localPosition = framePos;
                m_FrameImg.rectTransform.sizeDelta = new Vector2(rect.width + 20, rect.height + 20);
                m_FrameImg.type = Image.Type.Sliced;
            }
        } 
    }

    /// <summary>
    /// The image frame is only hidden, while an effect frame is destroyed and its reference
    /// cleared.
    /// </summary>
    private void DestoryFrame()
    {
        m_FrameImg.gameObject.SetActive(false);

        if (m_FrameEffect != null)
        {
            Destroy(m_FrameEffect);
            m_FrameEffect = null;
        }
    }
}
