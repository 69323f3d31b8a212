/*
 * Shows a player's Momo profile fields and a lock icon. OnGetMoMoInfoRsp fills the texts and icons
 * from MMInfo when one is given and updates the lock from attrData when that is given. It always
 * makes the view visible, so a null argument leaves the earlier values on screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class MomoInfoView : MonoBehaviour
{
    [SerializeField]
    private Text m_NameText;
    [SerializeField]
    private Text m_AgeText;
    [SerializeField]
    private Text m_ConstellationText;
    [SerializeField]
    private Text m_CityText;
    [SerializeField]
    private Text m_SignText;
    [SerializeField]
    private Text m_MomoIdText;
    [SerializeField]
    private Image m_SexImg;
    [SerializeField]
    private Image m_MMVipImg;
    [SerializeField]
    private Image m_LockImg;

    public void SetViewVisible(bool flag)
    {
        gameObject.SetActive(flag);
    }

    public void OnGetMoMoInfoRsp(MMInfo mmInfo, PlayerAttrData attrData)
    {
        if (mmInfo != null)
        {
            m_NameText.text = mmInfo.MMName;
            m_AgeText.text = mmInfo.MMAge.ToString();
            m_ConstellationText.text = mmInfo.ConstellationName;
            m_CityText.text = mmInfo.City;
            m_SignText.text = mmInfo.MMSign;
            m_MomoIdText.text = mmInfo.UserID;
            m_SexImg.sprite = CommonUI.Instance.GetSexSmallSprite(mmInfo.MMSex);
            // The VIP badge shows for either VIP tier.
            m_MMVipImg.gameObject.SetActive(mmInfo.IsMMVIP || mmInfo.IsMMBigVIP);
        }
        if (attrData != null)
        {
            RefreshLockInfo(attrData.IsPuInfoVisible);
        }
        SetViewVisible(true);
    }

    public void RefreshLockInfo(bool isPuInfoVisible)
    {
        // The lock icon shows when the public info is not visible.
        m_LockImg.gameObject.SetActive(!isPuInfoVisible);
    }
}
