/*
 * Keeps the live message list for a message box that persists across scenes, and drives its panel
 * and notification button. Push and ClearMsg change the list and then send the button the icon
 * from GetMsgBoxShakeStatus. ShowUI shows the panel and has MsgBoxView re-read the list through
 * GetMsgList. GetMsgList returns this same list instance, which the view then pages through and
 * removes messages from. Free moves the object back under CommonUI's transform and destroys the
 * view's items, but keeps the messages.
 */
using System.Collections.Generic;
using UnityEngine;
public class MsgBoxControl : MonoBehaviour, IStaticAttachedCommonUI
{
    [SerializeField]
    private MsgBoxView m_MsgBoxView;
    [SerializeField]
    private MsgBoxBtnControl m_MsgBoxBtn;

    private Transform m_Transform;
    private RectTransform m_RectTransform;

    private readonly List<MsgBoxItemModel> m_ModelList = new List<MsgBoxItemModel>();

    /// <summary>
    /// Zeroing anchoredPosition3D and sizeDelta makes the rect sit exactly on its anchors in the
    /// new parent, and the scale reset undoes any scale change from reparenting. With top set, it
    /// moves to the end of the sibling order so it draws above its siblings.
    /// </summary>
    public void AttachTo(Transform parentTran, bool top = false)
    {
        m_Transform.SetParent(parentTran);
        if (top)
        {
            m_Transform.SetAsLastSibling();
        }
        m_RectTransform.anchoredPosition3D = Vector3.zero;
        m_RectTransform.sizeDelta = Vector2.zero;
        m_Transform.localScale = Vector3.one;
    }

    public void ShowUI(Transform parentTran = null, object uiData = null, bool top = false)
    {
        if (parentTran != null)
        {
            AttachTo(parentTran, top);
        }
        else if (top)
        {
            m_Transform.SetAsLastSibling();
        }

        SetViewVisible(true);
        m_MsgBoxView.RefreshData();
    }

    public void HideUI()
    {
        SetViewVisible(false);
    }

    public void Free()
    {
        Transform parentTran = CommonUI.Instance.GetTransform();
        if (m_Transform.parent != parentTran)
        {
            m_Transform.SetParent(parentTran);
        }


        m_MsgBoxView.ClearList();
        SetViewVisible(false);
    }

    // 在消息列表的最前端插入新的消息
    public void Push(MsgBoxItemModel model)
    {
        // Index 0 keeps the newest message first, and GetMsgBoxShakeStatus scans in this order.
        m_ModelList.Insert(0, model);
        m_MsgBoxBtn.NoticeMsgBox(GetMsgBoxShakeStatus());
    }
    // 获取全部消息列表
    public List<MsgBoxItemModel> GetMsgList()
    {
        return m_ModelList;
    }
    /// <summary>
    /// 从集合中移除数据
    /// </summary>
    public void RemoveMsg(MsgBoxItemModel model)
    {
        // Does not notify the button; MsgBoxView.RefreshViewWhenOpen calls NoticeMsgBox itself
        // when a MissingInfo message is removed.
        if (m_ModelList.Contains(model))
        {
            m_ModelList.Remove(model);
        }
    }
    // 得到当前消息状态
    public EMsgBoxItemIconType GetMsgBoxShakeStatus()
    {
        // The list [read MissingInfo, unread MissingInfo with icon Friend] gives Friend. A list
        // with no unread MissingInfo gives None.
        for (int i = 0; i < m_ModelList.Count; i++)
        {
            MsgBoxItemModel model = m_ModelList[i];
            if (model.MsgType == EMsgBoxItemMsgType.MissingInfo)
            {
                if (!model.BeRead)
                {
                    return model.IconType;
                }
            }
        }
        return EMsgBoxItemIconType.None;
    }
    // 清空整个消息列表
    public void ClearMsg()
    {
        // Ignore callbacks run while every message is still listed. After Clear, the scan finds
        // nothing, so the button is told None.
        for (int i = 0; i < m_ModelList.Count; i++)
        {
            MsgBoxItemModel model = m_ModelList[i];
            if (model.OnIgnoreAction != null)
            {
                model.OnIgnoreAction();
            }
        }
        m_ModelList.Clear();
        m_MsgBoxBtn.NoticeMsgBox(GetMsgBoxShakeStatus());
    }

    private void Awake()
    {
        // The transform and RectTransform are cached here, so AttachTo, ShowUI and Free depend on
        // Awake having run. The panel starts hidden.
        DontDestroyOnLoad(this);
        m_Transform = transform;
        m_RectTransform = GetComponent<RectTransform>();
        SetViewVisible(false);
    }

    private void SetViewVisible(bool flag)
    {
        m_MsgBoxView.gameObject.SetActive(flag);
    }
}
