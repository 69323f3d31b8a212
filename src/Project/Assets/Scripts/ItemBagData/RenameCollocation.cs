/*
 * Edits a clothes-collocation name: ShowView fills the field and remembers the id, and OK checks
 * the length before sending a rename request and waiting for its response.
 */
using UnityEngine;
using UnityEngine.UI;
using Protocols;

public class RenameCollocation : MonoBehaviour
{
    [SerializeField]
    private InputField m_InputField;

    private int m_ColId;

    public void ShowView(int colId, string colName)
    {
        m_InputField.text = colName;
        m_ColId = colId;
        SetViewVisible(true);
    }

    public void SetViewVisible(bool flag)
    {
        gameObject.SetActive(flag);
    }

    public void OnClickExitBtn()
    {
        SetViewVisible(false);
    }

    public void OnClickOkBtn()
    {
        // Names longer than 16 characters or empty names show a tip and send nothing.
        if (m_InputField.text.Length > 16)
        {
            CommonUI.Instance.BubbleTips.Push(SystemTips.GetTipsContent("ItemBag_RenameCollocationTooLong"), false);
        }
        else if (m_InputField.text.Length == 0)
        {
            CommonUI.Instance.BubbleTips.Push(SystemTips.GetTipsContent("ItemBag_RenameCollocationEmpty"), false);
        }
        else
        {
            ClientNet.SendMessage(new ChangeClothesGroupNameReq
            {
                clothesGroupId = m_ColId,
                groupName = m_InputField.text
            });
            // Blocks on the rename response id after sending; the field is cleared, but the view
            // stays open here.
            NetWaitControl.StartWaiting(ProtoID.CMD_ITEM_CHANGE_CLOTHES_GROUP_NAME_RSP);

            m_InputField.text = string.Empty;
        }
    }

    void OnDisable()
    {
        // Clearing on disable keeps a half-typed name from showing when the view reopens.
        m_InputField.text = string.Empty;
    }
}
