/*
 * One fairy tab. It exposes its toggle and fairy type to VipFairyControl. On refresh it sets the
 * "opened" text and image from the player's VIP level data, and sets the button tint by whether
 * VipLogic's fairy dictionary holds this type.
 */
using Protocols;
using UnityEngine;
using UnityEngine.UI;
using StaticData;

public class VipFairyItem : MonoBehaviour
{
    [SerializeField]
    private Text m_HasOpenTxt = null;
    [SerializeField]
    private Image m_VipImg = null;
    [SerializeField]
    private Toggle m_Toggle = null;
    [SerializeField]
    private Button m_Button = null;
    [SerializeField]
    private EVipSpecialFairy m_VipFairyType;
    private VipFairyControl m_VipFairyControl;

    public Toggle Toggle
    {
        get
        {
            return m_Toggle;
        }
    }

    public EVipSpecialFairy VipFairyType
    {
        get
        {
            return m_VipFairyType;
        }
    }

    private void Start()
    {
        // Looks up the scene's controller once in Start and only logs if none is found.
        m_VipFairyControl = FindObjectOfType<VipFairyControl>();
        if (m_VipFairyControl == null)
        {
            Debug.LogError("VipFairyItem can not find VipFairyControl.");
        }
    }

    public void RefreshUI()
    {
        VIPStaticData vipSD = StaticDataVisitor.Instance.GetDataById<VIPStaticData>(GamePlayer.MainPlayer.PlayerAttr.AttrData.VipLevel);
        // A VIP level with no static data leaves the tab's visuals unchanged.
        if (vipSD != null)
        {
            // VipElfOn 0 shows the text and image; any other value hides them.
            if (vipSD.VipElfOn == 0)
            {
                m_HasOpenTxt.gameObject.SetActive(true);
                m_VipImg.gameObject.SetActive(true);
            }
            else
            {
                m_HasOpenTxt.gameObject.SetActive(false);
                m_VipImg.gameObject.SetActive(false);
            }

            if (VipLogic.Instance.VipFairyDic.ContainsKey(m_VipFairyType))
            {
                // Only normalColor changes: white when the fairy is in VipLogic.VipFairyDic, grey
                // 122 when it is not.
                ColorBlock cb = m_Button.colors;
                cb.normalColor = new Color32(255, 255, 255, 255);
                m_Button.colors = cb;
            }
            else
            {
                ColorBlock cb = m_Button.colors;
                cb.normalColor = new Color32(122, 122, 122, 255);
                m_Button.colors = cb;
            }
        }
    }
}
