/*
 * A persistent VIP icon that refreshes once per second to reflect VIP status and time left, and
 * opens the VIP window when clicked in the world. RefreshIcon compares the due date with server
 * time. When under three days or under one day remains, it shows a label and a one-time warning
 * made of a tip plus a message box; after VIP lapses it shows a one-time OK box. ShowUI, AttachTo,
 * HideUI and Free handle placement: they parent the icon under a given transform or return it to
 * the common UI root. Visibility in ShowUI follows a server switch.
 */
using Protocols;
using UnityEngine;
using UnityEngine.UI;
using System;

public class VipEntry : MonoBehaviour, IStaticAttachedCommonUI
{
    [SerializeField]
    private RectTransform m_Vip = null;
    [SerializeField]
    private RectTransform m_NoVip = null;
    [SerializeField]
    private Text m_VipDueDateText = null;

    /// <summary>
    /// Time.time of the last refresh, used to throttle RefreshIcon.
    /// </summary>
    private float m_CurTime = 0.0f;
    /// <summary>
    /// These three flags are set once and never reset in this class, so each warning appears at
    /// most once for the component's lifetime.
    /// </summary>
    private bool m_HasOutDateTip = false;
    private bool m_HasShortDateTip = false;
    private bool m_HasLongDateTip = false;

    // Use this for initialization
    private void Start()
    {
        // Kept across scene loads and starts hidden until ShowUI activates it.
        DontDestroyOnLoad(this);
        gameObject.SetActive(false);
    }

    // Update is called once per frame
    private void Update()
    {
        // Example: with a last refresh at 10.0 s, frames up to 11.0 s skip the refresh and the
        // first frame after 11.0 s refreshes.
        if (Time.time - m_CurTime > 1.0f)
        {
            m_CurTime = Time.time;
            RefreshIcon();
        }
    }

    public void OnClick(UnityEngine.EventSystems.BaseEventData data)
    {
        // Clicks outside the world location do nothing, including the callback from the expiry box
        // below.
        if (GlobalDefine.s_CurPlayerLocation == EPlayerLocation.WORLD)
        {
            CommonUI.Instance.VipControl.ShowUI(null, null, false);
        }
    }

    private void RefreshIcon()
    {
        PlayerAttrData PlayerAttrData = GamePlayer.MainPlayer.PlayerAttr.AttrData;
        if (PlayerAttrData.IsVip)
        {
            m_Vip.gameObject.SetActive(true);
            m_NoVip.gameObject.SetActive(false);
            // Hidden by default; shown again below only inside the two warning windows.
            m_VipDueDateText.gameObject.SetActive(false);
            TimeSpan diffTimeSpan = PlayerAttrData.VipDueDate - ServerTime.Instance.CurServerTime;
            // A due date at or before server time leaves the label hidden while IsVip is still
            // true.
            if (diffTimeSpan.Ticks > 0)
            {
                // TimeSpan.Days is whole days, truncated. 23 hours gives 0, so "Less than 1 day";
                // 2 days 23 hours gives 2, so "Impending expiration"; 3 days or more hides the
                // label.
                if (diffTimeSpan.Days < 1)
                {
                    m_VipDueDateText.text = "Less than 1 day";
                    m_VipDueDateText.gameObject.SetActive(true);
                    if (!m_HasShortDateTip)
                    {
                        m_HasShortDateTip = true;
                        CommonUI.Instance.TieshiTips.Push("Your VIP will expire in 24hr");
                        ShowMsgBox("Your VIP will expire in 24hr");
                    }
                }
                else if (diffTimeSpan.Days < 3)
                {
                    m_VipDueDateText.text = "Impending expiration";
                    m_VipDueDateText.gameObject.SetActive(true);
                    if (!m_HasLongDateTip)
                    {
                        m_HasLongDateTip = true;
                        CommonUI.Instance.TieshiTips.Push("Your VIP will expire in three days");
                        ShowMsgBox("Your VIP will expire in three days");
                    }
                }
                else
                {
                    m_VipDueDateText.gameObject.SetActive(false);
                }
            }
        }
        else
        {
            m_Vip.gameObject.SetActive(false);
            m_NoVip.gameObject.SetActive(true);
            m_VipDueDateText.text = "Not activated";
            m_VipDueDateText.gameObject.SetActive(true);
            // Needs VipLogic to report OverDue; a player who never had VIP only sees the "Not
            // activated" label.
            if (!m_HasOutDateTip && VipLogic.Instance.VipDueTimeState == EVipDueTimeState.OverDue)
            {
                m_HasOutDateTip = true;
                CommonUI.Instance.TipsBox.ShowOKTipsBox(
                    new TipsBoxContent("Your VIP had expired, please renew it to avoid loss", "VIP expired"),
                    () => { OnClick(null); }, false);
            }
        }
    }

    /// <summary>
    /// Pushes a plain notification with no check or ignore actions, stamped with server time.
    /// </summary>
    private void ShowMsgBox(string tip)
    {
        MsgBoxControl msgBox = CommonUI.Instance.MsgBox;
        MsgBoxItemModel msgBoxItem = new MsgBoxItemModel();
        msgBoxItem.IconType = EMsgBoxItemIconType.Default;
        msgBoxItem.MsgText = tip;
        msgBoxItem.MsgType = EMsgBoxItemMsgType.Notification;
        msgBoxItem.OnCheckAction = null;
        msgBoxItem.OnIgnoreAction = null;
        msgBoxItem.ReceivedTime = ServerTime.Instance.CurServerTime;
        msgBox.Push(msgBoxItem);
    }

    public void AttachTo(Transform parentTran, bool top = false)
    {
        transform.SetParent(parentTran);
        if (top)
        {
            transform.SetAsLastSibling();
        }
        transform.localPosition = Vector3.zero;
        transform.localScale = Vector3.one;
        // Places the icon at a fixed offset of 100, -100 from its anchor in the new parent.
        gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(100.0f, -100.0f);
    }

    public void ShowUI(Transform parentTran = null, object uiData = null, bool top = false)
    {
        if (parentTran != null)
        {
            AttachTo(parentTran, top);
        }
        else
        {
            // With no parent given, the icon stays where it is and can only be moved to the top.
            if (top)
                transform.SetAsLastSibling();
        }
        // Shown only if the server's VIP switch is on; otherwise ShowUI hides it.
        gameObject.SetActive(ServerSetting.SwitchSetting.VIPSetting);
    }

    public void HideUI()
    {
        gameObject.SetActive(false);
    }

    public void Free()
    {
        // Returns the icon to the common UI root so it outlives the parent it was attached to.
        Transform curTran = CommonUI.Instance.GetTransform();
        if (transform.parent != curTran)
        {
            transform.SetParent(curTran);
        }
        gameObject.SetActive(false);
    }
}
