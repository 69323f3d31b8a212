/*
 * Edit dialog for the dance group's summary or announcement. ShowView sets the mode, which swaps
 * the title and placeholder text, and then opens the panel. Confirm builds the matching edit
 * request from the input and refuses empty text with a tip. Sending or cancelling closes the panel
 * through HideView, which also clears the input for the next use.
 */
using UnityEngine;
using UnityEngine.UI;
using Protocols;


public class ModifyTextView : MonoBehaviour {
    [SerializeField]
    Text m_TitleTxt;
    [SerializeField]
    Text m_PlaceholderTxt;
    [SerializeField]
    InputField m_InputField;

    EModifyType m_ModifyType;
    /// <summary>
    /// Only the two dance-group types change the labels; any other value keeps the text already
    /// shown.
    /// </summary>
    public EModifyType ModifyType
    {
        get
        {
            return m_ModifyType;
        }
        set
        {
            m_ModifyType = value;
            if (m_ModifyType == EModifyType.DGModifySummary)
            {
                m_TitleTxt.text = SystemTips.GetTipsContent("Guild_ModifySummaryTitle");
                m_PlaceholderTxt.text = SystemTips.GetTipsContent("Guild_ModifySummaryPlaceHolder");
            }
            else if (m_ModifyType == EModifyType.DGModifyAnnouncement)
            {
                m_TitleTxt.text = SystemTips.GetTipsContent("Guild_ModifyAnnounTitle");
                m_PlaceholderTxt.text = SystemTips.GetTipsContent("Guild_ModifyAnnounPlaceHolder");
            }

        }
    }


    /// <summary>
    /// With a mode other than the two handled here, confirm does nothing.
    /// </summary>
    public void OnClickConfirm()
    {
        if (ModifyType == EModifyType.DGModifySummary)
        {
            EditDanceGroupSummaryReq req = new EditDanceGroupSummaryReq();
            req.GroupId = GamePlayer.MainPlayer.PlayerAttr.AttrData.DanceGroupId;
            req.NewContents = m_InputField.text;
            // Empty input shows a tip and keeps the dialog open; nothing is sent.
            if (req.NewContents == null || req.NewContents.Length < 1)
            {
                CommonUI.Instance.TipsBox.ShowOKTipsBox(new TipsBoxContent(SystemTips.GetTipsContent("DG_ProfileCantNull"), string.Empty), null);
            }
            else
            {
                ClientNet.SendMessage(req);
                HideView();
            }
        }
        else if (ModifyType == EModifyType.DGModifyAnnouncement)
        {
            EditDanceGroupAnnouncementReq req = new EditDanceGroupAnnouncementReq();
            req.GroupId = GamePlayer.MainPlayer.PlayerAttr.AttrData.DanceGroupId;
            req.NewContents = m_InputField.text;
            if (req.NewContents == null || req.NewContents.Length < 1)
            {
                CommonUI.Instance.TipsBox.ShowOKTipsBox(new TipsBoxContent(SystemTips.GetTipsContent("DG_DanceGroupAnnouncementIsEmpty"), string.Empty), null);
            }
            else
            {
                ClientNet.SendMessage(req);
                HideView();
            }
        }
    }



    public void OnClickCancel()
    {
        HideView();
    }

    public void ShowView(EModifyType type)
    {
        ModifyType = type;
        this.gameObject.SetActive(true);
    }

    public void HideView()
    {
        m_InputField.text = string.Empty;
        this.gameObject.SetActive(false);
    }

  /// <summary>
  /// When the text reaches the field's character limit, a tip is shown and editing ends, so typing
  /// stops until the field is selected again.
  /// </summary>
  public void  OnValueChange()
{
    if (m_InputField.text.Length >= m_InputField.characterLimit)
    {
        CommonUI.Instance.TipsBox.ShowOKTipsBox(new TipsBoxContent(SystemTips.GetTipsContent("DG_ModifyStringLimit"), string.Empty), null);
        m_InputField.DeactivateInputField();
    }
}


}
