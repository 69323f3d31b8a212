/*
 * Base component for one chat line element. It exposes the element type used by the pool and the
 * preferred size from its layout element. It also creates a rich text box from a prefab on demand
 * and maps chat channels to text colors for two display styles. Subclasses hook into Awake through
 * OnDoAwake and draw a message through RefreshUI, which does nothing here.
 */
using UnityEngine;
using UnityEngine.UI;
using Protocols;

public class ChatElemBase : MonoBehaviour
{
    #region momobehaviour
    [SerializeField]
    public LayoutElement m_LayoutElement;

    /// <summary>
    /// Set in the inspector; ChatElemPool files the element under this type when the element is
    /// returned.
    /// </summary>
    [SerializeField]
    private EChatElemType m_ChatElemType;

    [SerializeField]
    private RichTextBox m_RichTextBoxPrefab;

    protected RichTextBox m_RichTextBox;

    #endregion

    #region funs
    /// <summary>
    /// Subclasses extend startup through OnDoAwake, which this private Awake calls.
    /// </summary>
    private void Awake()
    {
        OnDoAwake();
    }

    public EChatElemType ChatElemType
    {
        get
        {
            return m_ChatElemType;
        }
    }

    public float PreferedWidth
    {
        get
        {
            return m_LayoutElement.preferredWidth;
        }
    }

    public float PreferedHeight
    {
        get
        {
            return m_LayoutElement.preferredHeight;
        }
    }
    #endregion

    #region Protected API

    /// <summary>
    /// Creates the box only once; later calls with another parent neither create a new box nor move
    /// the existing one.
    /// </summary>
    protected void CheckCreateRichTextBox(Transform parent)
    {
        if (m_RichTextBox == null)
        {
            GameObject go = Instantiate(m_RichTextBoxPrefab.gameObject) as GameObject;
            go.transform.SetParent(parent);
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = Vector3.zero;
            m_RichTextBox = go.GetComponent<RichTextBox>();
        }
    }


    /// <summary>
    /// Color components range from 0 to 1, so 202f/255f is about 0.79. Most channels get black
    /// here. The small loudspeaker gets white and the big loudspeaker a cyan. News, maintenance and
    /// emergent system messages get red, and prompt and dance-group system messages get an
    /// orange-yellow.
    /// </summary>
    protected Color GetHalfColorByChannel(EChatChannel channel)
    {
        switch (channel)
        {
            case EChatChannel.Private:
            case EChatChannel.Current:
                return new Color(0, 0, 0, 1);
            case EChatChannel.City:
                return new Color(0, 0, 0, 1);
            case EChatChannel.DanceGroup:
                return new Color(0, 0, 0, 1);
            case EChatChannel.SmallLoudSpeaker:
                return new Color(255f / 255f, 255f / 255f, 255f / 255f, 1);
            case EChatChannel.BigLoudSpeaker:
                return new Color(0, 250f / 255f, 1, 1);

            case EChatChannel.System_News:
            case EChatChannel.System_Maintenance:
            case EChatChannel.System_Emergent:
                return new Color(1f, 0, 0, 1);
            case EChatChannel.System_Prompt:
            case EChatChannel.System_DanceGroup:
                return new Color(1f, 202f / 255f, 0f, 1);
            default:
                return new Color(0, 0, 0, 1);
        }
    }

    /// <summary>
    /// Unlike the colors above, most channels here are light. Private, current, small loudspeaker
    /// and any unlisted channel get white, City gets blue, and both dance-group channels get green.
    /// </summary>
    protected Color GetMiniColorByChannel(EChatChannel channel)
    {
        switch (channel)
        {
            case EChatChannel.Private:
            case EChatChannel.Current:
                return new Color(1, 1, 1, 1);
            case EChatChannel.City:
                return new Color(70f / 255f, 164f / 255f, 1, 1);
            case EChatChannel.DanceGroup:
                return new Color(0, 186f / 255f, 0, 1);
            case EChatChannel.SmallLoudSpeaker:
                return new Color(1, 1, 1, 1);
            case EChatChannel.BigLoudSpeaker:
                return new Color(0, 250f / 255f, 1, 1);

            case EChatChannel.System_News:
            case EChatChannel.System_Maintenance:
            case EChatChannel.System_Emergent:
                return new Color(1f, 0, 0, 1);
            case EChatChannel.System_Prompt:
                return new Color(1f, 128f / 255f, 25f / 255f, 1);
            case EChatChannel.System_DanceGroup:
                return new Color(0f, 186f / 255f, 0f, 1);
            default:
                return new Color(255f / 255f, 255f / 255f, 255f / 255f, 1);
        }
    }



    protected virtual void OnDoAwake()
    {

    }

    public virtual void RefreshUI(ChatInfo info, float lineMaxWidth,float totalWidth)
    {
        
    }

    /// <summary>
    /// The three-argument Color constructor sets alpha to 1, so this is opaque yellow.
    /// </summary>
    protected Color m_MiniChatLinkColor = new Color(1f, 1f, 0);

    #endregion
}
