/*
 * Renders one purchase row from a RechargeStaticData entry: currency and price text, a rebate
 * line, and either the first-charge tag or a category label sprite. Sprites are chosen by name
 * from serialized arrays; no match hides the image. InitItem stores the product id that
 * OnBuyBtnClick later sends in an order-id request. RechargeControl handles that request's
 * response to begin payment.
 */
using Protocols;
using StaticData;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class RechargeItem : MonoBehaviour
{
	#region  UI Components

	[SerializeField]
    private Image m_TagImg;
    [SerializeField]
    private Text m_MCoinText;
    [SerializeField]
    private Text m_RmbText;
    [SerializeField]
    private Text m_RebateText;
    [SerializeField]
    private Image m_IconImg;
    [SerializeField]
    private Sprite[] m_IconArr;
    [SerializeField]
    private Sprite[] m_TagArr;
    [SerializeField]
    private GameObject m_FirstRechargeTag;

	#endregion

	#region  Data Filed

	/// <summary>
	/// Set only by InitItem, so InitItem must run before the buy button can send a meaningful
	/// request.
	/// </summary>
	private string m_ProductId;

	#endregion

	#region  Public Method

	public void InitItem(RechargeStaticData itemInfo, bool justDoneRecharge)
    {
        m_MCoinText.text = itemInfo.CurrencyMAmount + SystemTips.GetTipsContent("All_MCoin");
        m_RmbText.text = itemInfo.RealMoneyAmount + SystemTips.GetTipsContent("Recharge_Yuan");
        var sb = new StringBuilder(string.Empty);

        // Same condition RechargeControl uses for its layout. Example: first-charge reward 10 plus
        // activity reward 5 gives the first-charge label followed by 15. If both are 0, the rebate
        // text stays empty.
        if (!GamePlayer.MainPlayer.PlayerAttr.AttrData.IsFirstCharged && !justDoneRecharge)
        {
            if (itemInfo.FirstChargeRewardAmount + itemInfo.ActivityRewardAmount > 0)
            {
                sb.Append(SystemTips.GetTipsContent("Recharge_FirstRechargeGiftLabel"));
                sb.Append(itemInfo.FirstChargeRewardAmount + itemInfo.ActivityRewardAmount);
            }
            m_FirstRechargeTag.SetActive(true);
            m_TagImg.gameObject.SetActive(false);
        }
        else
        {
            // After the first charge, only the activity reward is offered as a rebate.
            if (itemInfo.ActivityRewardAmount > 0)
            {
                sb.Append(SystemTips.GetTipsContent("Recharge_RechargeGiftLabel"));
                sb.Append(itemInfo.ActivityRewardAmount);
            }
            m_FirstRechargeTag.SetActive(false);
            m_TagImg.gameObject.SetActive(true);
            SetCategoryImg((ERechargeLabel) itemInfo.Label);
        }
        m_RebateText.text = sb.ToString();

        m_ProductId = itemInfo.ProductId;
        SetIconImg(itemInfo.Icon);
        SetViewVisible(true);
    }

    public void SetViewVisible(bool flag)
    {
        gameObject.SetActive(flag);
    }

    public void OnBuyBtnClick()
    {
        // The Internal platform never sends a request; it only logs.
        if (PCommonLogic.PlatformID != EPID.Internal)
        {
            GetOrderIdReq req = new GetOrderIdReq();
            req.productId = m_ProductId;
            ClientNet.SendMessage(req);
            // Waits for the order-id response. RechargeControl.OnPayCallback stops this wait.
            NetWaitControl.StartWaiting(ProtoID.CMD_PAY_GET_ORDER_ID_RSP);
        }
        else
            Debug.LogError("Internal cannot pay");
    }

    #endregion

    #region  Private Method

    private void SetIconImg(string spriteName)
    {
        // The first sprite whose name matches wins. SetNativeSize resizes the image to that
        // sprite.
        for (int i = 0; i < m_IconArr.Length; i++)
        {
            if (m_IconArr[i].name.Equals(spriteName))
            {
                m_IconImg.sprite = m_IconArr[i];
                m_IconImg.SetNativeSize();
				m_IconImg.gameObject.SetActive(true);
                return;
            }
        }
        m_IconImg.gameObject.SetActive(false);
    }

    private void SetCategoryImg(ERechargeLabel category)
    {
        string tagName = string.Empty;
        // Only Hot and Recommend map to sprite names. Any other label leaves tagName empty, which
        // hides the tag image.
        switch (category)
        {
            case ERechargeLabel.Hot:
                tagName = "chongzhi_jiaobiao_1";
                break;
            case ERechargeLabel.Recommend:
                tagName = "chongzhi_jiaobiao_2";
                break;
        }
        if (!string.IsNullOrEmpty(tagName))
        {
            for (int j = 0; j < m_TagArr.Length; j++)
            {
                if (m_TagArr[j].name.Equals(tagName))
                {
                    m_TagImg.sprite = m_TagArr[j];
                    m_TagImg.gameObject.SetActive(true);
                    return;
                }
            }
        }
        m_TagImg.gameObject.SetActive(false);

    }

	#endregion
}
