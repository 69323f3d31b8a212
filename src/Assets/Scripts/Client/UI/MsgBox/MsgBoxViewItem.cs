/*
 * Shows one message row and passes its action button on to the message's callback and then to the
 * owning view. InitItem stores the model and view that OnActionBtnClick later uses.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class MsgBoxViewItem : MonoBehaviour
{

    [SerializeField]
    private Image m_Icon;
    [SerializeField]
    private Text m_MsgText;
    [SerializeField]
    private Text m_TimeText;
    [SerializeField]
    private Text m_TypeText;
    [SerializeField]
    private Button m_ActionButton;
    private MsgBoxItemModel m_Model;
    private MsgBoxView m_MsgBoxView;



    public void InitItem(MsgBoxItemModel model, Sprite iconSprite, MsgBoxView msgBoxView)
    {
        m_Model = model;
        m_MsgBoxView = msgBoxView;

        // The type label is looked up through SystemTips, keyed by the icon type's enum name; the
        // time is shown as an absolute timestamp.
        m_TypeText.text = SystemTips.GetTipsContent(model.IconType.ToString());
        m_MsgText.text = model.MsgText;

        m_Icon.sprite = iconSprite;
        m_Icon.SetNativeSize();

        m_TimeText.text = model.ReceivedTime.ToString("yyyy-MM-dd HH:mm:ss");

        // Ads and Notification rows get no action button, matching RefreshViewWhenOpen, which
        // keeps those types listed.
        if (model.MsgType == EMsgBoxItemMsgType.Ads ||
            model.MsgType == EMsgBoxItemMsgType.Notification)
        {
            m_ActionButton.gameObject.SetActive(false);
        }
        else
        {
            m_ActionButton.gameObject.SetActive(true);
        }
    }

    public void OnActionBtnClick()
    {
        if (m_Model.OnCheckAction != null)
        {
            m_Model.OnCheckAction();
        }
        // Ads and Record close the whole box. Every click then has the view remove the message
        // when its type is removable, and redraw.
        if (m_Model.MsgType == EMsgBoxItemMsgType.Ads || m_Model.MsgType == EMsgBoxItemMsgType.Record)
        {
            CommonUI.Instance.MsgBox.HideUI();
        }
        m_MsgBoxView.RefreshViewWhenOpen(m_Model);
    }
    private string GetTimeString()
    {
        // Picks the largest non-zero whole unit: 2 hours 30 minutes gives "2hr ago", and under a
        // minute gives "just now".
        TimeSpan ts = DateTime.Now.Subtract(m_Model.ReceivedTime);
        if (ts.Days > 0)
        {
            return ts.Days + "d ago";
        }
        else if (ts.Hours > 0)
        {
            return ts.Hours + "hr ago";
        }
        else if (ts.Minutes > 0)
        {
            return ts.Minutes + "m ago";
        }
        else
        {
            return "just now";
        }
    }
}
