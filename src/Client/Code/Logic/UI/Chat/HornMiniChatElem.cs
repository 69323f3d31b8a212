/*
 * Lays out one loudspeaker message in the mini chat. It picks a bubble sprite by channel, puts the
 * sender prefix in front of the message and fills the rich text box inside m_Bg. It then sizes the
 * background, the element itself and its LayoutElement from the text's preferred size. OnDoAwake
 * must run before RefreshUI, because it creates m_RichTextBox under m_Bg. OnDisable releases the
 * face image that RefreshUI loads.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class HornMiniChatElem : ChatElemBase
{
    [SerializeField]
    private RectTransform m_Bg;

    [SerializeField]
    private float m_IntervalX;

    [SerializeField]
    private float m_IntervalY;

    [SerializeField]
    private Sprite[] m_BgSprites;

    [SerializeField]
    private Image m_QipaoImg;

    [SerializeField]
    private FaceItem m_FaceItem;

    [SerializeField]
    private Image m_SexImg;

    protected override void OnDoAwake()
    {
        base.OnDoAwake();
        CheckCreateRichTextBox(m_Bg);
    }

    public override void RefreshUI(ChatInfo info, float lineMaxWidth, float totalWidth)
    {
        m_FaceItem.InitImageItem(info.PlayerId, info.PlayerInfo.sex);
        RectTransform bubbleTrans = m_QipaoImg.gameObject.GetComponent<RectTransform>();

        // sex
        m_SexImg.sprite = CommonUI.Instance.GetSexSmallSprite(info.PlayerInfo.sex);
        m_SexImg.SetNativeSize();

        // Only the two loudspeaker channels are handled. Any other channel keeps whatever sprite
        // and offsets the element had before. The small bubble is inset 5 units at its top-right
        // corner.
        switch (info.Channel)
        {
            case Protocols.EChatChannel.BigLoudSpeaker:
                m_QipaoImg.sprite = m_BgSprites[0];
                bubbleTrans.offsetMax = Vector2.zero;
                bubbleTrans.offsetMin = new Vector2(0, 0);
                break;
            case Protocols.EChatChannel.SmallLoudSpeaker:
                m_QipaoImg.sprite = m_BgSprites[1];
                bubbleTrans.offsetMax = new Vector2(-5, -5);
                bubbleTrans.offsetMin = new Vector2(0, 0);
                break;
        }
        string msg = info.Message;
        StringBuilder prefix = new StringBuilder();
        // System messages get no prefix. Otherwise the prefix is the name, an optional VIP token,
        // a full-width colon and an optional voice token. For name A, VIP level 3 and a voice
        // message it becomes A#1003#：#0#. These numbers fall in ranges that
        // LineImageControl.GetEmotionType classifies: 1000 plus levels 1 to 16 is Vip, and 0 is
        // Wave.
        if (!info.IsSystem)
        {
            Protocols.PlayerBaseInfo baseInfo = info.PlayerInfo;
            prefix.Append(baseInfo.name);

            if (baseInfo.isVIP)
            {
                prefix.Append("#" + (1000 + baseInfo.vipLevel) + "#");
            }

            prefix.Append("：");

            if (info.IsVoice)
            {
                prefix.Append("#" + 0 + "#");
            }

        }
        msg = prefix.ToString() + msg;

        RectTransform textRectTrans = m_RichTextBox.gameObject.GetComponent<RectTransform>();
        textRectTrans.anchoredPosition = new Vector2(m_IntervalX, m_IntervalY);
        // The text width leaves room for the background's x offset, the text's x inset and 15 more
        // units. With lineMaxWidth 395, m_Bg at x 60 and m_IntervalX 10, the text gets 310.
        m_RichTextBox.RefreshUI(msg, lineMaxWidth - m_Bg.anchoredPosition.x - m_IntervalX - 15, info.IsVoice);
        m_RichTextBox.TextColor = GetMiniColorByChannel(info.Channel);

        // links
        for (int i = 0; i < m_RichTextBox.Links.Count; i++)
        {
            ChatLinkUI chatLinkUI = m_RichTextBox.Links[i].GetComponent<ChatLinkUI>();

            if (chatLinkUI != null)
            {
                chatLinkUI.RemoveEventTrigger();
                chatLinkUI.SetLinkColor(m_MiniChatLinkColor);
            }
        }

        // The background wraps the text plus the same 15-unit right margin and 20 extra units of
        // height.
        m_Bg.sizeDelta = new Vector2(m_RichTextBox.PreferedWidth + m_IntervalX + 15, m_RichTextBox.PreferedHeight + 20);

        RectTransform selfTrans = base.gameObject.GetComponent<RectTransform>();
        RectTransform imageTrans = m_FaceItem.gameObject.GetComponent<RectTransform>();
        // The element is as wide as the background reaches. Its height is the larger of the
        // background's extent and the face image's height minus its y position.
        selfTrans.sizeDelta = new Vector2(m_Bg.anchoredPosition.x + m_Bg.sizeDelta.x,
            Mathf.Max(m_Bg.anchoredPosition.y + m_Bg.sizeDelta.y,
            imageTrans.sizeDelta.y - imageTrans.anchoredPosition.y));
        m_LayoutElement.preferredWidth = selfTrans.sizeDelta.x;
        m_LayoutElement.preferredHeight = selfTrans.sizeDelta.y;
    }
    void OnDisable()
    {
        m_FaceItem.RelaseImage();
    }
}
