/*
 * Fills one entry of the paged message view with Unity rich-text colour tags. Most types show the
 * sender in cyan inside white brackets, then either a white normal message or " and receiver"
 * followed by the event text in gold. FinishWish puts the message itself inside the brackets. The
 * date is "year-MM-dd", white for normal messages and yellow otherwise.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 这个脚本用于实现更多信息界面的那种样式的item
/// </summary>
public class CoupleMoreMsgItem : MonoBehaviour
{
    [SerializeField]
    private Text m_MsgText; // 这个是信件展示的内容

    [SerializeField]
    private Text m_DateText; // 这个是信件发送的时间

    public void InitItem(CoupleMsgItem msgItem, CoupleData coupleData)
    {
        StringBuilder strBuilder = new StringBuilder("<color=#FFFFFF>[</color>");

        // For FinishWish the cyan bracketed part is the message text and the bracket is closed
        // here, because the branches below do not match that type.
        if (msgItem.MsgType != CoupleMsgType.FinishWish)
        {
            strBuilder.Append("<color=#80ECEE>");
            strBuilder.Append(msgItem.SenderName);
        }
        else
        {
            strBuilder.Append("<color=#80ECEE>");
            strBuilder.Append(msgItem.Msg);
            strBuilder.Append("</color>");
            strBuilder.Append("<color=#FFFFFF>");
            strBuilder.Append("]"); 
            strBuilder.Append("</color>");
        }

        // The sender's cyan tag is closed before "]: " so only the message body is white.
        if (msgItem.MsgType == CoupleMsgType.NormalMessage)
        {
            strBuilder.Append("</color>");
            strBuilder.Append("]");
            strBuilder.Append(": ");
            strBuilder.Append("<color=#FFFFFF>");
            strBuilder.Append(msgItem.Msg);
            strBuilder.Append("</color>");
        }
        else if (msgItem.MsgType == CoupleMsgType.StartLove 
                 || msgItem.MsgType == CoupleMsgType.GetCoupleCloth
                 || msgItem.MsgType == CoupleMsgType.BreakUp
                 || msgItem.MsgType == CoupleMsgType.Festival
                 || msgItem.MsgType == CoupleMsgType.BreakUpMarry)
        {
            strBuilder.Append(" and ");
            strBuilder.Append(msgItem.ReceivePlayerName);
            strBuilder.Append("</color>");
            strBuilder.Append("]");
            strBuilder.Append("<color=#CDC429>");
            strBuilder.Append(msgItem.Msg);
            strBuilder.Append("</color>");
        }

        m_MsgText.text = strBuilder.ToString();
       
        if (msgItem.MsgType == CoupleMsgType.NormalMessage)
        {
            m_DateText.color = Color.white;
        }
        else
        {
            m_DateText.color = Color.yellow;
        }

        m_DateText.text = new StringBuilder(msgItem.SendDate.Year.ToString()).Append("-").Append(msgItem.SendDate.Month.ToString("D2")).Append("-").Append(msgItem.SendDate.Day.ToString("D2")).ToString();
    }
}
