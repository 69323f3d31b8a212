/*
 * Lays out one couple message entry whose height depends on its text. InitItem builds the
 * "[sender...]" text, sizes the message box to its preferred height, then puts the date either at
 * the right of the last text row or on a row below, places the split line under the date and adds
 * up the total height. CoupleMessageList reads that total through GetItemHeight to stack the
 * entries.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text;

/// <summary>
/// CoupleMessageItem.cs
/// 情侣信息板块的Item预置脚本
/// </summary>
public class CoupleMessageItem : MonoBehaviour
{
    [SerializeField]
    private float m_LineWidth; // 这个是当前Item的宽度（为了根据显示的行数设置Image的高度）

    [SerializeField]
    private Text m_MsgText; // 这个是信件展示的内容

    [SerializeField]
    private Text m_DateText; // 这个是信件发送的时间

    [SerializeField]
    private Image m_SplitLine; // 这个是用于划分各个Item的边界线装饰

    private float m_ItemHeight;

    /// <summary>
    /// 进行该Item的初始化设置，包括赋值以及调整该Item整体的高度等工作
    /// </summary>
    /// <param name="msgItem">Message item.</param>
    public void InitItem(CoupleMsgItem msgItem)
    {
        // Reset first so a null message leaves the height at 0.
        m_ItemHeight = 0;

        if (msgItem == null)
        {
            return;
        }

        StringBuilder strBuilder = new StringBuilder("[");
        strBuilder.Append(msgItem.SenderName);

        // Plain messages get "[Sender]: "; the five listed event types name both players as
        // "[Sender and Receiver]" with the message text appended straight after.
        if (msgItem.MsgType == CoupleMsgType.NormalMessage)
        {
            strBuilder.Append("]: ");
        }
        else if (msgItem.MsgType == CoupleMsgType.StartLove
                 || msgItem.MsgType == CoupleMsgType.GetCoupleCloth
                 || msgItem.MsgType == CoupleMsgType.BreakUp
                 || msgItem.MsgType == CoupleMsgType.Festival
                 || msgItem.MsgType == CoupleMsgType.FinishWish)
        {
            strBuilder.Append(" and ");
            strBuilder.Append(msgItem.ReceivePlayerName);
            strBuilder.Append("]");
        }
            
        strBuilder.Append(msgItem.Msg);
        m_MsgText.text = strBuilder.ToString();
        // The box height is the text's preferred height plus 1, so every line fits.
        m_MsgText.rectTransform.sizeDelta = new Vector2(m_MsgText.rectTransform.sizeDelta.x, m_MsgText.preferredHeight + 1);
        m_ItemHeight += m_MsgText.rectTransform.sizeDelta.y;

        // Line count is estimated from the single-line width: with preferredWidth 450 and
        // m_LineWidth 200, 450/200 truncates to 2, giving 3 lines.
        int lineCount = (int)(m_MsgText.preferredWidth / (float)m_LineWidth) + 1;

        m_DateText.text = new StringBuilder(msgItem.SendDate.Year.ToString()).Append("-").Append(msgItem.SendDate.Month.ToString("D2")).Append("-").Append(msgItem.SendDate.Day.ToString("D2")).ToString();
        m_DateText.rectTransform.sizeDelta = new Vector2(m_DateText.rectTransform.sizeDelta.x, m_DateText.preferredHeight + 1);

        float dateAnchorPositionY;
        // If message and date together fit in the estimated rows, the date shares the last row:
        // with 450 + 100 = 550 and 200 × 3 = 600 it fits; with a date of 160 it would not.
        if (m_MsgText.preferredWidth + m_DateText.preferredWidth <= m_LineWidth * lineCount)
        {
            // Bottom edge of the date aligned with the bottom of the message box, so no extra
            // height is added.
            dateAnchorPositionY = -m_MsgText.rectTransform.sizeDelta.y + m_DateText.rectTransform.sizeDelta.y; // 第一行，日期显示在文字的右侧
        }
        else
        {
            // Date moved under the message box, which adds the date's height to the item.
            dateAnchorPositionY = -m_MsgText.rectTransform.sizeDelta.y; // 日期显示在文字的下一行的右侧
            m_ItemHeight += m_DateText.rectTransform.sizeDelta.y;
        }

        m_DateText.rectTransform.anchoredPosition = new Vector2(m_DateText.rectTransform.anchoredPosition.x, dateAnchorPositionY);

        // The split line sits 2 units below the bottom of the date.
        float splitLineAnchorPositionY = dateAnchorPositionY - m_DateText.rectTransform.sizeDelta.y - 2;
        m_SplitLine.rectTransform.anchoredPosition = new Vector2(m_SplitLine.rectTransform.anchoredPosition.x, splitLineAnchorPositionY);

        // The split line's height plus 4 units of spacing completes the total.
        m_ItemHeight += m_SplitLine.rectTransform.sizeDelta.y + 4;
    }

    /// <summary>
    /// 返回当前Item的高度
    /// </summary>
    public float GetItemHeight()
    {
        return m_ItemHeight;
    }
}
