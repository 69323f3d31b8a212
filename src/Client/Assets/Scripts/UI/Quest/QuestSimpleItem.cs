/*
 * One compact quest entry in the simple list. RefreshUI shows the name, a colored category tag,
 * and the completed and unread markers. ShowSelectedBGImg toggles the selection highlight and
 * marks the quest read when it is selected. OnClick asks the owning SimpleTitleZone to select this
 * quest.
 */
using Protocols;
using UnityEngine;
using UnityEngine.UI;

public class QuestSimpleItem : MonoBehaviour
{
    [SerializeField]
    private Image m_UnReadImg;
    [SerializeField]
    private Image m_CompletedImg;
    [SerializeField]
    private Text m_TxtType;
    [SerializeField]
    private Text m_TxtName;

    [SerializeField]
    private Image m_SelectBGImg;

    private int m_TemplateId;
    private SimpleTitleZone m_SimpleTitleZone;
    public int TemplateId
    {
        get
        {
            return m_TemplateId;
        }
    }

    public void InitTemplate(RectTransform rectt, SimpleTitleZone control)
    {
        // Stored for OnClick, which forwards to this zone, so this call must come first.
        m_SimpleTitleZone = control;
        transform.SetParent(rectt);
        transform.GetComponent<RectTransform>().InitialRectTransform();
    }

    public void RefreshUI(QuestInfoTempalteBody body)
    {
        this.m_TemplateId = body.InfoBody.TemplateId;
        // The raw status byte is compared with the Completed enum value cast to byte.
        m_CompletedImg.gameObject.SetActive(body.InfoBody.Status == (byte)AcceptedQuestStatus.Completed);
        m_UnReadImg.gameObject.SetActive(!body.InfoBody.IsRead);
        m_TxtName.text = body.TemplateBody.Name;
        // Sort types without a case get an empty tag and keep whatever color the text had before.
        switch (body.SortType)
        {
            case EQuestSortType.NewPlayer:
                m_TxtType.text = "[New]";
                m_TxtType.color = new Color(0, 1, 1);
                break;
            case EQuestSortType.MainLine:
                m_TxtType.text = "[Main]";
                m_TxtType.color = Color.yellow;
                break;
            case EQuestSortType.BranchLine:
                m_TxtType.text = "[Side]";
                m_TxtType.color = Color.green;
                break;
            case EQuestSortType.Actividy:
                m_TxtType.text = "[Activity]";
                m_TxtType.color = Color.yellow;
                break;
            default:
                m_TxtType.text = string.Empty;
                break;
        }
    }

    public void ShowSelectedBGImg(bool show)
    {
        m_SelectBGImg.gameObject.SetActive(show);
        if (show)
        {
            //设置红点状态
            QuestInfoBody infoBody = QuestLogic.Instance.GetQuestInfoBodyByTemplateId(TemplateId);
            // The info is fetched fresh from QuestLogic by id; an unread quest is reported,
            // flagged read locally, and its unread marker is turned off.
            if (infoBody != null && !infoBody.IsRead)
            {
                QuestLogic.Instance.SendReadQuestReq(infoBody.TemplateId);
                infoBody.IsRead = true;
                CommonUI.Instance.MenuBar.RefreshQuestIconStatus();
                m_UnReadImg.gameObject.SetActive(!infoBody.IsRead);
            }
        }
    }

    public void OnClick()
    {
        // Clicking an entry that is already highlighted does not call OnSelectQuest again.
        if (!m_SelectBGImg.gameObject.activeSelf)
        {
            m_SimpleTitleZone.OnSelectQuest(m_TemplateId);
        }
    }



}
