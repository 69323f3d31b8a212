/*
 * Shows the main player's VIP badge, level and expiry date in a panel that can hang under any
 * parent, and refreshes them whenever the player-attribute change event fires while the panel is
 * enabled. Its buttons open the daily reward, fairy and open-VIP sub-panels. ShowUI attaches the
 * panel, refreshes it and then activates it. HideUI hides the three sub-panels as well. Free puts
 * the panel back under the common UI's transform and deactivates it.
 */
using UnityEngine;
using UnityEngine.UI;

public class VipControl : MonoBehaviour, IStaticAttachedCommonUI
{
    [SerializeField]
    private Image m_VipImg;
    [SerializeField]
    private Text m_VipLevelText;
    [SerializeField]
    private Text m_VipDueDateText;
    [SerializeField]
    private VipDailyRewardInfo m_VipDailyRewardInfo;
    [SerializeField]
    private VipFairyControl m_VipFairyControl;
    [SerializeField]
    private VipOpenControl m_VipOpenControl;

    private void OnEnable()
    {
        // Subscribed only while enabled and removed in OnDisable, so a hidden panel never
        // refreshes.
        EventManager.AddL2UEventListener("L2U_PlayerAttr_ChangeAttrRsp", RefreshView);
    }

    private void OnDisable()
    {
        EventManager.RemoveL2UEventListener("L2U_PlayerAttr_ChangeAttrRsp", RefreshView);
    }

    public void RefreshView()
    {
        PlayerAttrData attrData = GamePlayer.MainPlayer.PlayerAttr.AttrData;
        m_VipImg.sprite = CommonUI.Instance.GetVipBigSprite(attrData.IsVip, attrData.VipLevel);
        m_VipLevelText.text = "VIP" + attrData.VipLevel;
        // Players without VIP see fixed text instead of a date; for VIPs the date is shown as
        // year-month-day digits.
        m_VipDueDateText.text = attrData.IsVip ? attrData.VipDueDate.ToString("yyyy-MM-dd") : "Not activated";
    }

    public void OnClickDailyRewardBtn()
    {
        m_VipDailyRewardInfo.SetVisible(true);
    }

    public void OnClickFairyBtn()
    {
        m_VipFairyControl.SetVisible(true);
    }

    public void OnClickOpenVipBtn()
    {
        m_VipOpenControl.ShowUI();
    }

    public void OnClickClose()
    {
        HideUI();
    }

    public void AttachTo(Transform parentTran, bool top = false)
    {
        transform.SetParent(parentTran);
        if (top)
        {
            transform.SetAsLastSibling();
        }
        // Reset after reparenting so the panel sits at the parent's origin with unit scale,
        // whatever transform it had before.
        transform.localPosition = Vector3.zero;
        transform.localScale = Vector3.one;
    }

    public void ShowUI(Transform parentTran = null, object uiData = null, bool top = false)
    {
        if (parentTran != null)
        {
            AttachTo(parentTran, top);
        }
        else if (top)
        {
            // With no new parent, top only moves the panel to the last sibling, which draws it
            // above its siblings.
            transform.SetAsLastSibling();
        }
        RefreshView();
        gameObject.SetActive(true);
    }

    public void HideUI()
    {
        m_VipDailyRewardInfo.SetVisible(false);
        m_VipFairyControl.gameObject.SetActive(false);
        m_VipOpenControl.gameObject.SetActive(false);
        gameObject.SetActive(false);
    }

    public void Free()
    {
        Transform curTran = CommonUI.Instance.GetTransform();
        if (transform.parent != curTran)
        {
            transform.SetParent(curTran);
        }
        gameObject.SetActive(false);
    }
}
