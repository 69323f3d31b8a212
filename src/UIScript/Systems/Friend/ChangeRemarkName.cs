/*
 * A dialog for setting a friend's remark name that lives under the common UI root and can be
 * attached to another panel. RefreshUI stores the target friend, and OnOk sends the rename request
 * and waits for the reply. OnOk, OnCancel and OnHide all end in Free, which moves the dialog back
 * under the common root and hides it.
 */
using Protocols;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ChangeRemarkName : MonoBehaviour ,IStaticAttachedCommonUI
{
    [SerializeField]
    private InputField m_Text;
    
    private FriendInfo m_FriendInfo;

    void Awake()
    {
        DontDestroyOnLoad(this);
        gameObject.SetActive(false);
    }

    public FriendInfo FriendInfo
    {
        get { return m_FriendInfo; }
    }

    public void OnOk()
    {
        // An empty name only shows a tip and keeps the dialog open.
        if (m_Text.text == string.Empty)
        {
            CommonUI.Instance.BubbleTips.Push(SystemTips.GetTipsContent("Friend_RemarkNameNull"));
        }
        else
        {
            ChangeRemarkNameReq req = new ChangeRemarkNameReq();
            req.playerId = FriendInfo.id;
            req.remarkName = m_Text.text;
            ClientNet.SendMessage(req);
            // Waits on the rename reply, then clears the field and detaches.
            NetWaitControl.StartWaiting(ProtoID.CMD_FRIEND_CHANGE_REMARK_NAME_RSP);
            m_Text.text = string.Empty;
            Free();
        }
    }

    public void OnCancel()
    {
        m_Text.text = string.Empty;
        Free();
    }
	public void OnHide(BaseEventData data)
	{
		Free ();
	}
	public void RefreshUI(FriendInfo info)
	{
		m_FriendInfo = info;
	}

    /// <summary>
    /// Resets local position, scale, anchored position and size delta so the dialog sits at its
    /// anchors under the new parent.
    /// </summary>
    public void AttachTo(Transform parentTran, bool top = false)
    {
        transform.SetParent(parentTran);
        if (top)
        {
            transform.SetAsLastSibling();
        }
        transform.localPosition = Vector3.zero;
        transform.localScale = Vector3.one;

        gameObject.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
        gameObject.GetComponent<RectTransform>().sizeDelta = Vector2.zero;
    }

    /// <summary>
    /// Without a parent, the dialog stays where it is and only moves to the front if top is set.
    /// </summary>
    public void ShowUI(Transform parentTran = null, object uiData = null, bool top = false)
    {
        if (parentTran != null)
        {
            AttachTo(parentTran, top);
        }
        else
        {
            if (top) transform.SetAsLastSibling();
        }

        gameObject.SetActive(true);
    }

    public void HideUI()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Re-parents only when needed, then hides; the input text is left as it is.
    /// </summary>
    public void Free()
    {
        Transform commonParent = CommonUI.Instance.GetTransform();
        if (this.transform.parent != commonParent)
        {
            this.transform.SetParent(commonParent);
        }

        gameObject.SetActive(false);
    }
}
