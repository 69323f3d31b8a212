/*
 * Guild creation form with a name field and a row of badge buttons; the selected badge is marked
 * by a disabled button and a visible marker image. ShowView resets the form to the first badge and
 * an empty name before showing it. Creating checks the name's length and emptiness on the client
 * and then sends the request. While enabled, the view listens for the creation response. It closes
 * on success, shows an error tip keyed by the error name on other failures, or offers to buy the
 * required item when it is missing.
 */
using UnityEngine;
using UnityEngine.UI;
using Protocols;
using Protocols.Error;

public class CreateGuildView : MonoBehaviour
{
    [SerializeField]
    private InputField m_GuildNameInput;
    [SerializeField]
    private Button[] m_BadgeBtns;
    [SerializeField]
    private GameObject[] m_BadgeSelectedImgs;

    private int m_BadgeIndex;

    public void ShowView()
    {
        OnBadgeClick(0);
        m_GuildNameInput.text = string.Empty;
        SetViewVisible(true);
    }

    public void OnBadgeClick(int index)
    {
        // Badge markers are indexed by the button index, so m_BadgeSelectedImgs needs at least as
        // many entries as m_BadgeBtns.
        m_BadgeIndex = index;

        for (int i = 0; i < m_BadgeBtns.Length; ++i)
        {
            m_BadgeBtns[i].interactable = i != index;
            m_BadgeSelectedImgs[i].gameObject.SetActive(i == index);
        }
    }

    public void OnCloseBtnClick()
    {
        SetViewVisible(false);
    }

    public void OnCreateBtnClick()
    {
        if (m_GuildNameInput.text.Length > 17)
        {
            CommonUI.Instance.TipsBox.ShowOKTipsBox(new TipsBoxContent(SystemTips.GetTipsContent("Greate_CharacterLimit"), string.Empty, null), null, false);
        }
        else
        {
            if (!string.IsNullOrEmpty(m_GuildNameInput.text))
            {
                PlayerCreateDanceGroupReq danceGroupInfo = new PlayerCreateDanceGroupReq();
                // The badge index is 0-based, while the request's badge is 1-based: index 2 sends
                // badge 3.
                danceGroupInfo.badge = m_BadgeIndex + 1;
                danceGroupInfo.name = m_GuildNameInput.text;
                ClientNet.SendMessage(danceGroupInfo);
            }
            else
            {
                CommonUI.Instance.TipsBox.ShowOKTipsBox(new TipsBoxContent(SystemTips.GetTipsContent("DG_CreatingGroupNameNull"), string.Empty, null), null, false);
                return;
            }
        }

    }

    private void OnHandleCreateGuildRsp(ErrorID error)
    {
        if (error == ErrorID.DG_CreatingGroupNotEnoughItem)
        {
            CommonUI.Instance.TipsBox.ShowYesNoTipsBox(new TipsBoxContent(SystemTips.GetTipsContent("DG_LackOfCertificate"), string.Empty, null), OnBuy, null, false);
        }
        else if(error != ErrorID.Success)
        {
            // The error enum's name is used directly as the tips key.
            CommonUI.Instance.TipsBox.ShowOKTipsBox(new TipsBoxContent(SystemTips.GetTipsContent(error.ToString()), string.Empty, null), null, false);
        }
        else
        {
            SetViewVisible(false);
        }
    }

    private void SetViewVisible(bool flag)
    {
        gameObject.SetActive(flag);
    }
    void OnBuy()
    {
        MomoGoods goods = MomoMallData.Instance.GetMomoGoodByItemId(MyDanceGroupData.s_MyDanceGroupData.RequiredItemId);
        // Unlike the success path, this leaves the form open. Goods marked IsNoSell are handled
        // like missing goods, and only an error is logged.
        if (goods != null && !goods.IsNoSell)
        {
            ShoppingCartData.Instance.AddCartGood(goods.Id);
            UIManager.ShowUISync(EWndID.UI_ShoppingCart, EShoppingCartType.QuickCart);
        }
        else
        {
            Debug.LogError("mall have not the good:" + MyDanceGroupData.s_MyDanceGroupData.RequiredItemId);
        }
    }

    void OnEnable()
    {
        EventManager.AddL2UEventListener<ErrorID>("L2U_DanceGroup_PlayerCreateDanceGroupRsp", OnHandleCreateGuildRsp);
    }

    void OnDisable()
    {
        EventManager.RemoveL2UEventListener<ErrorID>("L2U_DanceGroup_PlayerCreateDanceGroupRsp", OnHandleCreateGuildRsp);
    }
}
