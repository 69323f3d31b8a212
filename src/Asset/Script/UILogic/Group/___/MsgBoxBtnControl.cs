/*
 * Message-box button that is kept across scene loads and attached under whichever window needs it.
 * Its icon reflects the message box's status and pulses while that status is not the default, and
 * a click opens the message box on top.
 */
using UnityEngine;
using UnityEngine.UI;

public class MsgBoxBtnControl : MonoBehaviour, IStaticAttachedCommonUI
{
    [SerializeField]
    MsgBoxControl m_MsgBoxControl;
    [SerializeField]
    MsgBoxView m_MsgBoxView;
    [SerializeField]
    Image m_Image;

    Transform m_Transform;
    RectTransform m_RectTransform;

    TweenScale m_MsgBoxBtnTween = null;

    /// <summary>
    /// Reparents the button and resets its position, size delta and scale to fit the new parent;
    /// top also puts it above its siblings.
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
        if (null != parentTran)
        {
            AttachTo(parentTran, top);
        }
        else if (top)
        {
            m_Transform.SetAsLastSibling();
        }

        // The icon is refreshed from the message box's current shake status each time the button
        // is shown.
        NoticeMsgBox(m_MsgBoxControl.GetMsgBoxShakeStatus());

        SetViewVisible(true);
    }

    public void HideUI()
    {
        SetViewVisible(false);
    }

    public void Free()
    {
        // Returns the button to the common UI root and hides it.
        Transform commUITran = CommonUI.Instance.GetTransform();
        if(m_Transform.parent != commUITran)
        {
            m_Transform.SetParent(commUITran);
        }
        SetViewVisible(false);
    }

    //改变消息盒子的工作状态
    public void NoticeMsgBox(EMsgBoxItemIconType iconType)
    {
        // The default status stops any running tween and shows the plain icon at its native size.
        if (EMsgBoxItemIconType.Default == iconType)
        {
            if (null != m_MsgBoxBtnTween)
            {
                m_MsgBoxBtnTween.enabled = false;
            }
            m_Image.sprite = m_MsgBoxView.GetIconByType(EMsgBoxItemIconType.Default);
            m_Image.SetNativeSize();
        }
        else
        {
            m_Image.sprite = m_MsgBoxView.GetIconByType(iconType);
            m_Image.SetNativeSize();
            // Any earlier tween is re-enabled and the scale is reset to one. A new linear
            // ping-pong tween toward 0.8 scale over 0.3 seconds is then stored in its place.
            if (null != m_MsgBoxBtnTween)
            {
                m_MsgBoxBtnTween.enabled = true;
            }
            m_Image.gameObject.transform.localScale = Vector3.one;
            m_MsgBoxBtnTween = TweenScale.Tween(m_Image.gameObject, new Vector3(0.8f, 0.8f, 1.0f), EaseType.Linear, LoopType.Pingpong, 0.3f, () =>
            {

            });
        }
    }

    public void OnMsgBoxBtnClick()
    {
        m_MsgBoxControl.ShowUI(null, null, true);
    }

    void SetViewVisible(bool flag)
    {
        m_Image.gameObject.SetActive(flag);
    }

    void Awake()
    {
        // The object persists across scene loads; the transforms are cached before first use, and
        // the icon starts hidden.
        DontDestroyOnLoad(this.gameObject);

        m_Transform = transform;
        m_RectTransform = GetComponent<RectTransform>();

        SetViewVisible(false);
    }
}
