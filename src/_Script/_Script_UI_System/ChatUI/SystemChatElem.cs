/*
 * Shows a system chat message as a RichTextBox shifted right by m_StartX. RefreshUI lays out the
 * message, colours it by channel and copies the resulting size into this element's RectTransform
 * and LayoutElement.
 */
using UnityEngine;
using UnityEngine.UI;

public class SystemChatElem : ChatElemBase
{
    [SerializeField]
    private float m_StartX;

    //=======================================================================
    /// <summary>
    /// 初始化RichTextBox对象
    /// </summary>
    protected override void OnDoAwake()
    {
        base.OnDoAwake();
        CheckCreateRichTextBox(transform);
    }

    public override void RefreshUI(ChatInfo info, float lineMaxWidth, float totalWidth)
    {
        string msg = info.Message;
        m_RichTextBox.transform.localPosition = new Vector3(m_StartX, 0, 0);
        // Wrapping width leaves room for the offset; e.g. max width 400 and start 20 make lines
        // wrap at 380.
        m_RichTextBox.RefreshUI(msg, lineMaxWidth - m_StartX, info.IsVoice);
        m_RichTextBox.TextColor = GetHalfColorByChannel(info.Channel);

        RectTransform rt = gameObject.GetComponent<RectTransform>();
        rt.sizeDelta = new Vector2(m_RichTextBox.PreferedWidth + m_StartX, m_RichTextBox.PreferedHeight);

        m_LayoutElement.preferredWidth = rt.sizeDelta.x;
        m_LayoutElement.preferredHeight = rt.sizeDelta.y;
    }
}
