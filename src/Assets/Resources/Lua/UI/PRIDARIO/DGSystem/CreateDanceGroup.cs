/*
 * Creation form for a dance group. Three badge buttons pick a badge number from 1 to 3. The create
 * button sends the chosen badge and name to the server when the name is at most 17 characters
 * long. While enabled, the form listens for the creation response; when the server reports that
 * the required item is missing, it offers to buy it, closing the form and opening the quick
 * shopping cart with that item.
 */
using UnityEngine.UI;
using UnityEngine;
using Protocols;
using Protocols.Error;

public class CreateDGTestData
{
    public int m_Rank;
    public string m_Name;
    public int m_BadgeId;
}


public class CreateDanceGroup : MonoBehaviour {

    [SerializeField]
    private InputField m_DG_Name;

    /// <summary>
    /// Badge 1 is sent when no badge button has been pressed.
    /// </summary>
    private int m_DG_Badge = 1;


    public void OnDGBadge_1()
    {
        m_DG_Badge = 1;
    }

    public void OnDGBadge_2()
    {
        m_DG_Badge = 2;
    }

    public void OnDGBadge_3()
    {
        m_DG_Badge = 3;
    }

    public void OnCloseCreateDG()
    {
        gameObject.SetActive(false);
    }

    public void OnClickCreateDG()
    {
        if (m_DG_Name.text.Length > 17)
        {
            CommonUI.Instance.TipsBox.ShowOKTipsBox(new TipsBoxContent(SystemTips.GetTipsContent("Greate_CharacterLimit"), string.Empty, null), null, false);
            return;
        }

        var req = new PlayerCreateDanceGroupReq();
        req.badge = m_DG_Badge;
        req.name = m_DG_Name.text;
        ClientNet.SendMessage(req);

    }

    /// <summary>
    /// Other error codes, success included, get no handling here.
    /// </summary>
    void OnPlayerCreateDanceGroupRsp(ErrorID error)
    {
        if (error == ErrorID.DG_CreatingGroupNotEnoughItem)
        {
            string tips = SystemTips.GetTipsContent("DG_LackOfCertificate");
            CommonUI.Instance.TipsBox.ShowYesNoTipsBox(new TipsBoxContent(tips, string.Empty, null), OnBuy, null, false);
        }
    }

    // 跳转到商城 -> 关闭创建界面
    void OnBuy()
    {
        gameObject.SetActive(false);
        // The required item id comes from MyDanceGroupData. If the mall has no goods for it, only
        // an error is logged, and the form stays closed.
        MomoGoods goods = MomoMallData.Instance.GetMomoGoodByItemId(MyDanceGroupData.s_MyDanceGroupData.RequiredItemId);
        if (goods != null)
        {
            ShoppingCartData.Instance.AddCartGood(goods.Id);
            UIManager.ShowUISync(EWndID.UI_ShoppingCart, EShoppingCartType.QuickCart);
        }
        else
        {
            Debug.LogError("mall have not the good:" + MyDanceGroupData.s_MyDanceGroupData.RequiredItemId);
        }
    }

    // 添加监听
    void OnEnable()
    {
        EventManager.AddL2UEventListener<ErrorID>("L2U_DanceGroup_PlayerCreateDanceGroupRsp", OnPlayerCreateDanceGroupRsp);
    }

    // 移除监听
    void OnDisable()
    {
        EventManager.RemoveL2UEventListener<ErrorID>("L2U_DanceGroup_PlayerCreateDanceGroupRsp", OnPlayerCreateDanceGroupRsp);
    }
}
