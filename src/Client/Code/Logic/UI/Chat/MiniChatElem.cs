/*
 * Lays out one ordinary or system message in the mini chat list: a channel icon, then a rich text
 * box starting m_StartX to its right that holds the prefixed message. OnDoAwake creates the text
 * box under this transform, which RefreshUI needs. The prefix format and link handling are the
 * same as in HornMiniChatElem.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class MiniChatElem : ChatElemBase
{
    [SerializeField]
    private Image m_ChannelImg;

    [SerializeField]
    private Sprite[] m_ChannelSprites;

    [SerializeField]
    private float m_StartX;

    protected override void OnDoAwake()
    {
        base.OnDoAwake();
        CheckCreateRichTextBox(transform);
    }

    public override void RefreshUI(ChatInfo info, float lineMaxWidth, float totalWidth)
    {
        // Channel Image
        if (info.IsSystem)
        {
            if (info.Channel == Protocols.EChatChannel.System_DanceGroup)
            {
                m_ChannelImg.sprite = m_ChannelSprites[3];
            }
            else
            {
                m_ChannelImg.sprite = m_ChannelSprites[0];
            }
        }
        else
        {
            switch (info.Channel)
            {
                case Protocols.EChatChannel.Current:
                    m_ChannelImg.sprite = m_ChannelSprites[1];
                    break;

                case Protocols.EChatChannel.City:
                    m_ChannelImg.sprite = m_ChannelSprites[2];
                    break;

                case Protocols.EChatChannel.DanceGroup:
                    m_ChannelImg.sprite = m_ChannelSprites[3];
                    break;
            }
        }

        // Text
        string msg = info.Message;
        StringBuilder prefix = new StringBuilder();
        // System messages get no prefix. For player messages, name A at VIP level 3 sending voice
        // gives A#1003#：#0#.
        if (!info.IsSystem)
        {
            Protocols.PlayerBaseInfo baseInfo = info.PlayerInfo;
            prefix.Append(baseInfo.name);

            if(baseInfo.isVIP)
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

        m_RichTextBox.transform.localPosition = new Vector3(m_StartX, 0, 0);

        // The text gets the line width minus its m_StartX inset; for example, 395 minus 40 gives
        // 355.
        m_RichTextBox.RefreshUI(msg, lineMaxWidth - m_StartX, info.IsVoice);
        m_RichTextBox.TextColor = GetMiniColorByChannel(info.Channel);

        // links
        for (int i = 0; i < m_RichTextBox.Links.Count; i++ )
        {
            ChatLinkUI chatLinkUI = m_RichTextBox.Links[i].GetComponent<ChatLinkUI>();

            if(chatLinkUI != null)
            {
                chatLinkUI.RemoveEventTrigger();
                chatLinkUI.SetLinkColor(m_MiniChatLinkColor);
            }
        }

        RectTransform selfTrans = gameObject.GetComponent<RectTransform>();
        // The RectTransform width includes m_StartX, but the LayoutElement gets the text size
        // alone. With m_StartX 40 and a text 200 wide, the RectTransform is 240 wide while the
        // preferred width is 200.
        selfTrans.sizeDelta = new Vector2(m_RichTextBox.PreferedWidth + m_StartX, m_RichTextBox.PreferedHeight);

        m_LayoutElement.preferredWidth = m_RichTextBox.PreferedWidth;
        m_LayoutElement.preferredHeight = m_RichTextBox.PreferedHeight;
    }
}
