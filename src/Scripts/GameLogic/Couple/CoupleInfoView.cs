/*
 * Fills a couple panel from one CoupleData: both partners' avatars, names, levels and VIP badges,
 * intimacy, dates, oath, messages, blessing value and wish items. It also shows or hides each
 * action button by relationship state and by whether the board belongs to the local player.
 * RefreshView is the entry point and stores CoupleData, which every click and response handler
 * then reads, so those handlers assume a refresh with non-null data has happened. The response
 * handlers act only when the shown couple is the local player's own couple, and then reload it
 * from CoupleLogic. A named coroutine counts the divorce timer down once per second, and OnDisable
 * clears the whole view, leaving CoupleData null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Protocols;
using StaticData;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 伴侣信息
/// </summary>
public class CoupleInfoView : MonoBehaviour
{
    [SerializeField]
    private Button m_BreakUpBtn;            // 离婚按钮
    [SerializeField]
    private Button m_BreakUpNowBtn;         // 立刻离婚按钮
    [SerializeField]
    private Text m_ExpText;                 // 亲密度
    [SerializeField]
    private Text m_LevelText;               // 情侣等级
    [SerializeField]
    private CoupleMessageList m_MessageList;// 誓言
    [SerializeField]
    private CoupleMoreMsgView m_moreMsgView;// 誓言更多的面板
    [SerializeField]
    private Text m_OathMsgText;             // 对方祝福
    [SerializeField]
    private FaceItem m_MaleFaceItem;        // 男子头像
    [SerializeField]
    private Text m_MaleNameText;            // 男子name
    [SerializeField]
    private FaceItem m_FemaleFaceItem;      // 女子头像
    [SerializeField]
    private Text m_FemaleNameText;          // 女子name
    [SerializeField]
    private Image m_MaleVip;                // 男子vip
    [SerializeField]
    private Image m_FemaleVip;              // 女子vip
    [SerializeField]
    private Text m_MaleLevelText;           // 男子等级
    [SerializeField]
    private Text m_FemaleLevelText;         // 女子等级
    [SerializeField]
    private PersonalBoardControl m_PersonalBoardControl;// 个人面板控制器
    [SerializeField]
    private Text m_StartDateText;           // 相识日期
    [SerializeField]
    private Text m_WeddingDateText;         // 结婚日期
    [SerializeField]
    private Button m_AddMsgBtn;             // 改对话按钮
    [SerializeField]
    private Button m_LeftWishBtn;           // 左侧许愿按钮   
    [SerializeField]
    private Button m_RightWishBtn;          // 右侧许愿按钮
    [SerializeField]
    private Text m_LeftWishBtnText;         // 左侧许愿按钮上的文本
    [SerializeField]
    private Text m_RightWishBtnText;        // 右侧许愿按钮上的文本
    [SerializeField]
    private Button m_BlessBtn;              // 祝福按钮
    [SerializeField]
    private Text m_BlessingValueText;       // 祝福值
    [SerializeField]
    private Text m_BreakUpBtnText;          // 分手按钮上的文本
    [SerializeField]
    private Text m_DivorceCountDown;        // 离婚倒计时文本
    [SerializeField]
    private Button m_ClothBtn;              // 形象按钮
    [SerializeField]
    private Button m_MoreMsgBtn;            // 更多留言按钮
    [SerializeField]
    private Button m_EditOathBtn;           // 修改誓言按钮
    [SerializeField]
    private GameObject m_WishItemPre;       // 愿望item预制体
    [SerializeField]
    private Transform m_ItemParent;         // item父级

    /// <summary>
    /// Pool of wish item views built from m_WishItemPre under m_ItemParent; entries are reused and
    /// hidden, never destroyed, so the list only grows to the largest wish count seen.
    /// </summary>
    private List<CommonItemBrief> m_WishItemList = new List<CommonItemBrief>();
    /// <summary>
    /// Set only through InitShowSystemTipAction; while it is null the three tip click handlers do
    /// nothing.
    /// </summary>
    private Action<string> m_ShowSystemTipAction;   // 显示系统提示

    /// <summary>
    /// Assigned by RefreshView and by the handlers that reload the player's own couple data;
    /// ClearView resets it to null.
    /// </summary>
    public CoupleData CoupleData { get; private set; }

    #region Components Message Handle

    /// <summary>
    /// 刷新面板
    /// </summary>
    public void RefreshView(CoupleData coupleData)
    {
        // Assigned before branching, so when the argument is null ClearView already sees
        // CoupleData as null and skips releasing the face images.
        CoupleData = coupleData;
        // Stopping first means a refresh never leaves an older countdown running beside a new one;
        // the string overload only stops coroutines started by the same name, which is how this
        // class starts it.
        StopCoroutine("CountDownDivorce");
        if (CoupleData == null)
        {
            ClearView();
        }
        else if (CoupleData.CoupleState == CoupleState.BrokeUp || CoupleData.CoupleState == CoupleState.Divorced)
        {
            ulong n_PlayerId = m_PersonalBoardControl.PlayerAttrData.RoleId;
            if (m_PersonalBoardControl.PlayerAttrData.IsBoy())
            {
                m_MaleFaceItem.InitImageItem(n_PlayerId, Protocols.ESex.Male);
                m_FemaleFaceItem.RelaseImage();
            }
            else
            {
                m_MaleFaceItem.RelaseImage();
                m_FemaleFaceItem.InitImageItem(n_PlayerId, Protocols.ESex.Female);
            }
            m_MaleNameText.text = string.Empty;
            m_FemaleNameText.text = string.Empty;
            m_MaleLevelText.text = string.Empty;
            m_FemaleLevelText.text = string.Empty;
            m_MaleVip.gameObject.SetActive(false);
            m_FemaleVip.gameObject.SetActive(false);
            m_ExpText.text = string.Empty;
            m_LevelText.text = string.Empty;
            m_StartDateText.text = string.Empty;
            m_WeddingDateText.text = string.Empty;
            m_BreakUpBtn.gameObject.SetActive(false);
            m_BreakUpNowBtn.gameObject.SetActive(false);
            m_DivorceCountDown.gameObject.SetActive(false);
            m_BlessBtn.gameObject.SetActive(false);
            m_BlessingValueText.text = string.Empty;
            m_AddMsgBtn.gameObject.SetActive(false);
            m_LeftWishBtn.gameObject.SetActive(false);
            m_RightWishBtn.gameObject.SetActive(false);
            m_ClothBtn.gameObject.SetActive(false);
            m_EditOathBtn.gameObject.SetActive(false);
            m_MoreMsgBtn.gameObject.SetActive(true);

            m_OathMsgText.text = coupleData.OathMsg;
            m_MessageList.InitList(coupleData.CoupleMessageList);
            ClearWishes();
        }
        else
        {
            // Any other state (in love, married, divorcing) fills both sides from the couple's
            // male and female attribute data.
            m_MaleFaceItem.InitImageItem(coupleData.MaleAttrData.RoleId, Protocols.ESex.Male);
            m_FemaleFaceItem.InitImageItem(coupleData.FemaleAttrData.RoleId, Protocols.ESex.Female);

            m_MaleNameText.text = coupleData.MaleAttrData.Name;
            m_FemaleNameText.text = coupleData.FemaleAttrData.Name;
            m_MaleLevelText.text = "Lv." + coupleData.MaleAttrData.Level;
            m_FemaleLevelText.text = "Lv." + coupleData.FemaleAttrData.Level;
            // A null sprite hides the badge, so a stale badge from an earlier couple is never left
            // showing.
            Sprite maleVipSprite = CommonUI.Instance.GetVipSmallSprite(coupleData.MaleAttrData.IsVip, coupleData.MaleAttrData.VipLevel);
            if (maleVipSprite != null)
            {
                m_MaleVip.sprite = maleVipSprite;
                m_MaleVip.SetNativeSize();
                m_MaleVip.gameObject.SetActive(true);
            }
            else
            {
                m_MaleVip.gameObject.SetActive(false);
            }
            Sprite femaleVipSprite = CommonUI.Instance.GetVipSmallSprite(coupleData.FemaleAttrData.IsVip, coupleData.FemaleAttrData.VipLevel);
            if (femaleVipSprite != null)
            {
                m_FemaleVip.sprite = femaleVipSprite;
                m_FemaleVip.SetNativeSize();
                m_FemaleVip.gameObject.SetActive(true);
            }
            else
            {
                m_FemaleVip.gameObject.SetActive(false);
            }
            m_ExpText.text = coupleData.CoupleExp.ToString();
            m_LevelText.text = coupleData.CoupleLevel.ToString();
            m_StartDateText.text = coupleData.BecomeCoupleTime.ToString("yyyy-MM-dd");
            m_OathMsgText.text = coupleData.OathMsg;
            m_MessageList.InitList(coupleData.CoupleMessageList);
            m_BlessingValueText.text = coupleData.BlessingValue.ToString();
            m_LeftWishBtn.gameObject.SetActive(true);
            m_RightWishBtn.gameObject.SetActive(true);
            m_ClothBtn.gameObject.SetActive(true);

            m_MoreMsgBtn.gameObject.SetActive(true);

            // These helpers read CoupleData, so they must run after the assignment above.
            ResetBreakUpBtn();
            ResetWeddingDate();
            ResetDivorceCountDownText();

            // IsSelf tells whether the viewed board is the local player's own; only then can
            // messages be posted, break-up buttons appear or the oath be edited.
            bool b_IsSelf = m_PersonalBoardControl.IsSelf();
            m_AddMsgBtn.gameObject.SetActive(b_IsSelf);
            if (b_IsSelf)
            {
                // The left button is the male slot and the right one the female slot, so the
                // owner's own wish sits on their sex's side. Example: a female owner gets the
                // partner text on the left and the my-wish text on the right.
                if (m_PersonalBoardControl.PlayerAttrData.IsBoy())
                {
                    m_LeftWishBtnText.text = SystemTips.GetTipsContent("Couple_MyWishText");
                    m_RightWishBtnText.text = SystemTips.GetTipsContent("Couple_TAWishText");
                }
                else
                {
                    m_LeftWishBtnText.text = SystemTips.GetTipsContent("Couple_TAWishText");
                    m_RightWishBtnText.text = SystemTips.GetTipsContent("Couple_MyWishText");
                }
            }
            else
            {
                // On someone else's board each side shows the his/her wish text, unless that
                // partner is the local player, who sees the my-wish text on their side.
                m_LeftWishBtnText.text = SystemTips.GetTipsContent(CoupleData.MaleAttrData.RoleId != GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId ? "Couple_HisWishText" : "Couple_MyWishText");
                m_RightWishBtnText.text = SystemTips.GetTipsContent(CoupleData.FemaleAttrData.RoleId != GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId ? "Couple_HerWishText" : "Couple_MyWishText");
            }
            m_BlessBtn.gameObject.SetActive(true);
            // Blessing is clickable only for a viewer who is neither the board owner nor either
            // partner.
            m_BlessBtn.interactable = !b_IsSelf && CoupleData.MaleAttrData.RoleId != GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId && CoupleData.FemaleAttrData.RoleId != GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId;

            m_EditOathBtn.gameObject.SetActive(b_IsSelf && CoupleData.CoupleState == CoupleState.Married);

            // The countdown restarts only while divorcing with time left.
            if (CoupleData.DivorceCountDown > 0 && CoupleData.CoupleState == CoupleState.Divorcing)
            {
                StartCoroutine("CountDownDivorce");
            }

            // A null wish list is treated as empty inside RefreshWishDisplayItem.
            RefreshWishDisplayItem(CoupleData.WishOfItemIdList);
        }
    }

    /// <summary>
    /// 设置界面显示
    /// </summary>
    public void SetViewVisible(bool flag)
    {
        // Deactivating the object runs OnDisable and so ClearView; on hide, the break-up,
        // immediate-divorce, countdown and cloth elements are also switched off here directly.
        gameObject.SetActive(flag);
        if (!flag)
        {
            m_BreakUpBtn.gameObject.SetActive(false);
            m_BreakUpNowBtn.gameObject.SetActive(false);
            m_DivorceCountDown.gameObject.SetActive(false);
            m_ClothBtn.gameObject.SetActive(false);
        }
    }

    #endregion

    #region Button Event Handle

    /// <summary>
    /// 点击了等级图标
    /// </summary>
    public void OnClickLevelTip()
    {
        if (m_ShowSystemTipAction != null)
        {
            // Level, intimacy and blessing tips all use intro content, not tips content, each
            // keyed by its topic.
            m_ShowSystemTipAction(SystemTips.GetIntroContent("Couple_Level"));
        }
    }

    /// <summary>
    /// 点击情侣度图标
    /// </summary>
    public void OnClickIntimacyTip()
    {
        if (m_ShowSystemTipAction != null)
        {
            m_ShowSystemTipAction(SystemTips.GetIntroContent("Couple_Intimacy"));
        }
    }

    /// <summary>
    /// 点击祝福图标
    /// </summary>
    public void OnClickBlessTip()
    {
        if (m_ShowSystemTipAction != null)
        {
            m_ShowSystemTipAction(SystemTips.GetIntroContent("Couple_Bless"));
        }
    }

    /// <summary>
    /// 初始化显示系统提示框的method
    /// </summary>
    public void InitShowSystemTipAction(Action<string> action)
    {
        // Until this is called, clicks on the tip icons show nothing.
        m_ShowSystemTipAction = action;
    }

    /// <summary>
    /// 分手按钮点击
    /// </summary>
    public void OnBreakUpBtnClick()
    {
        // Uses the state from the last refresh. In love and married ask for confirmation and send
        // the break-up or divorce request only on yes. Divorcing cancels the divorce at once with
        // no prompt. Any other state does nothing.
        switch (CoupleData.CoupleState)
        {
            case CoupleState.InLove:
                {
                    CommonUI.Instance.TipsBox.ShowYesNoTipsBox(new TipsBoxContent(SystemTips.GetTipsContent("Couple_BreakUpConfirmTip"), string.Empty), () => { CoupleLogic.Instance.SendBreakUpReq(); }, () => { }, false);
                }
                break;
            case CoupleState.Married:
                {
                    CommonUI.Instance.TipsBox.ShowYesNoTipsBox(new TipsBoxContent(SystemTips.GetTipsContent("Couple_DivorceConfirmTip"), string.Empty), () => { CoupleLogic.Instance.SendDivorceReq(); }, () => { }, false);
                }
                break;
            case CoupleState.Divorcing:
                {
                    CoupleLogic.Instance.SendCancelDivorceReq();
                }
                break;
        }
    }

    /// <summary>
    /// 立刻离婚按钮点击
    /// </summary>
    public void OnBreakUpNowBtnClick()
    {
        // The prompt names the required item. On yes, the immediate divorce is sent if the bag
        // holds the item, otherwise a quick buy opens for that item id.
        if (CoupleData.CoupleState == CoupleState.Divorcing)
        {
            ItemStaticData n_ItemInfo = GlobalFunc.GetStaticDataById<ItemStaticData>(ServerSetting.CoupleSetting.breakUpMarryItemId);
            // If the item has no static data a fixed fallback name fills the prompt, and b_HadItem
            // below is then false, so yes leads to the quick buy.
            CommonUI.Instance.TipsBox.ShowYesNoTipsBox(new TipsBoxContent(SystemTips.GetTipsContent("Couple_DivorceNowConfirmTip", new string[] { n_ItemInfo != null ? n_ItemInfo.Name : "Yellow Rose" }), string.Empty), () =>
            {
                bool b_HadItem = n_ItemInfo != null && ItemBagLogic.Instance.GetItem((StaticData.EItemType)n_ItemInfo.Type, n_ItemInfo.Id) != null;
                if (b_HadItem)
                {
                    ClientNet.SendMessage(new PlayerBreakUpMarryNowReq());
                }
                else
                {
                    ShoppingCartLogic.Instance.OnQuickBuyItem(ServerSetting.CoupleSetting.breakUpMarryItemId);
                }
            }, () => { }, false);

        }
    }

    /// <summary>
    /// 更多留言按钮点击
    /// </summary>
    public void OnMoreMsgBtnClick()
    {
        // Requests page 1 of the target player's messages; the reply comes back through
        // OnGetCoupleMessageInfoRsp.
        CoupleLogic.Instance.SendGetMessageInfoReq(1, CoupleData.TargetPlayerId);
    }

    /// <summary>
    /// 祝福按钮点击
    /// </summary>
    public void OnBlessBtnClick()
    {
        // The blessing item must exist in static data. If the bag holds it, the use-item view
        // picks a count that is sent with this couple's id. Otherwise a quick buy opens.
        ItemStaticData n_ItemInfo = GlobalFunc.GetStaticDataById<ItemStaticData>(ServerSetting.CoupleSetting.addBlessItemId);
        bool b_HadItem = ItemBagLogic.Instance.GetItem((StaticData.EItemType)n_ItemInfo.Type, n_ItemInfo.Id) != null;
        if (b_HadItem)
        {
            m_PersonalBoardControl.ShowUseItemView(n_ItemInfo, SystemTips.GetTipsContent("PersonalBoard_AddBlessTitle"), (count) =>
            {
                ClientNet.SendMessage(new PlayerBlessForCoupleReq
                {
                    coupleId = CoupleData.CoupleId,
                    itemId = ServerSetting.CoupleSetting.addBlessItemId,
                    itemCount = count,
                });
            }, null);
        }
        else
        {
            ShoppingCartLogic.Instance.OnQuickBuyItem(ServerSetting.CoupleSetting.addBlessItemId);
        }
    }

    /// <summary>
    /// 发送留言按钮点击
    /// </summary>
    public void OnAddMsgBtnClick()
    {
        // On confirm the text is sent and a network wait starts for the matching response id; the
        // second callback ignores its input. The reply is drawn by OnGetSendMessageInfoRsp.
        m_PersonalBoardControl.ShowInputView((text) =>
        {
            ClientNet.SendMessage(new PlayerSendCoupleMessageInfoReq
            {
                message = text,
            });
            NetWaitControl.StartWaiting(ProtoID.CMD_COUPLE_PLAYER_SEND_COUPLE_MESSAGEINFO_RSP);
        }, (text) =>
        {
        });
    }

    /// <summary>
    /// 形象按钮点击
    /// </summary>
    public void OnClothBtnClick()
    {
        m_PersonalBoardControl.ShowClothView();
    }

    /// <summary>
    /// 修改誓言按钮点击
    /// </summary>
    public void OnEditOathBtnClick()
    {
        // If the bag holds fewer oath items than required, it offers a purchase through
        // OnBuyEditOathItem, or logs an error if the item lacks static data. Otherwise the modify
        // view opens pre-filled with the current oath, and its result is sent; OnChangeOathRsp
        // then updates the text.
        if (ItemBagLogic.Instance.GetItemCount(ServerSetting.CoupleSetting.changeOathItemId) < ServerSetting.CoupleSetting.changeOathItemCount)
        {
            ItemStaticData itemData = GlobalFunc.GetStaticDataById<ItemStaticData>(ServerSetting.CoupleSetting.changeOathItemId);
            if (itemData != null)
            {
                CommonUI.Instance.TipsBox.ShowYesNoTipsBox(new TipsBoxContent(SystemTips.GetTipsContent("Item_NeedBuyItem", new string[] { itemData.Name }), string.Empty), OnBuyEditOathItem, null, false);
            }
            else
            {
                Debug.LogError("item.bytes have not the changeOathItem:" + ServerSetting.CoupleSetting.changeOathItemId);
            }
        }
        else
        {
            m_PersonalBoardControl.GetModifyOathView().ShowView(CoupleData.OathMsg, (s) =>
            {
                CoupleLogic.Instance.SendPlayerChangeOathReq(s);
            });
        }
    }

    /// <summary>
    /// 许愿按钮点击
    /// </summary>
    public void OnWishBtnClick(GameObject btnObj)
    {
        // The action is picked by matching the button's label against the localized wish texts, so
        // it relies on RefreshView having set those labels. A button with no Text, or with an
        // unmatched label, does nothing. Example: on a male owner's own board the right button
        // reads the TA text, so the owner's lover is requested.
        var n_Text = btnObj.GetComponentInChildren<Text>();
        var n_ContentText = n_Text == null ? string.Empty : n_Text.text;

        if (n_ContentText.Equals(SystemTips.GetTipsContent("Couple_MyWishText")))
        {
            // The player's own wish opens straight from local wish data, with no request.
            CommonUI.Instance.WishView.ShowView(WishLogic.wishLogic.OwnWishData, GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId);
        }
        else if (n_ContentText.Equals(SystemTips.GetTipsContent("Couple_TAWishText")))
        {
            SendGetWishReq(CoupleData.GetLoverId(m_PersonalBoardControl.PlayerAttrData.RoleId));
        }
        else if (n_ContentText.Equals(SystemTips.GetTipsContent("Couple_HisWishText")))
        {
            SendGetWishReq(CoupleData.GetPlayerIdBySex(Protocols.ESex.Male));
        }
        else if (n_ContentText.Equals(SystemTips.GetTipsContent("Couple_HerWishText")))
        {
            SendGetWishReq(CoupleData.GetPlayerIdBySex(Protocols.ESex.Female));
        }
    }

    #endregion

    #region Public Method

    /// <summary>
    /// 清空显示的数据
    /// </summary>
    public void ClearView()
    {
        // Face images are released only while data is still set.
        if (CoupleData != null)
        {
            m_MaleFaceItem.RelaseImage();
            m_FemaleFaceItem.RelaseImage();
        }
        m_MaleNameText.text = string.Empty;
        m_FemaleNameText.text = string.Empty;
        m_MaleLevelText.text = string.Empty;
        m_FemaleLevelText.text = string.Empty;
        m_ExpText.text = string.Empty;
        m_LevelText.text = string.Empty;
        m_StartDateText.text = string.Empty;
        m_WeddingDateText.text = string.Empty;
        m_OathMsgText.text = string.Empty;
        m_BlessingValueText.text = string.Empty;
        m_DivorceCountDown.gameObject.SetActive(false);
        m_AddMsgBtn.gameObject.SetActive(false);
        m_LeftWishBtn.gameObject.SetActive(false);
        m_RightWishBtn.gameObject.SetActive(false);
        m_BreakUpBtn.gameObject.SetActive(false);
        m_BreakUpNowBtn.gameObject.SetActive(false);
        m_ClothBtn.gameObject.SetActive(false);
        m_BlessBtn.gameObject.SetActive(false);
        m_moreMsgView.gameObject.SetActive(false);

        m_MoreMsgBtn.gameObject.SetActive(false);
        m_EditOathBtn.gameObject.SetActive(false);
        m_MessageList.ClearList();
        ClearWishes();
        // Cleared last so later handlers see that no couple is shown.
        CoupleData = null;
    }

    /// <summary>
    /// 获取更多留言的响应
    /// </summary>
    public void OnGetCoupleMessageInfoRsp(List<CoupleMsgItem> itemList, int pageIndex, int totalPageCount)
    {
        // The panel is activated before it is filled with the page and the current couple data.
        m_moreMsgView.gameObject.SetActive(true);
        m_moreMsgView.RefreshView(itemList, pageIndex, totalPageCount, CoupleData);
    }

    /// <summary>
    /// 伴侣解除关系
    /// </summary>
    public void OnGetBreakUpCoupleRsp()
    {
        // Like the other Rsp/Ntf handlers below except message and bless, this assumes CoupleData
        // is set. It acts only when the shown couple is the player's own, so a view of another
        // couple is left alone.
        if (CoupleData.CoupleId == CoupleLogic.Instance.MyCoupleData.GetCoupleData().CoupleId)
        {
            RefreshView(CoupleLogic.Instance.MyCoupleData.GetCoupleData());
        }
    }

    /// <summary>
    /// 伴侣发送留言成功
    /// </summary>
    public void OnGetSendMessageInfoRsp()
    {
        // Redraws from the player's own couple data whichever couple is currently shown.
        RefreshView(CoupleLogic.Instance.MyCoupleData.GetCoupleData());
    }

    /// <summary>
    /// 伴侣祝福成功
    /// </summary>
    public void OnGetBlessRsp(ulong coupleId, uint blessingValue)
    {
        // Only the number changes; results for other couples are ignored.
        if (coupleId == CoupleData.CoupleId)
        {
            m_BlessingValueText.text = blessingValue.ToString();
        }
    }

    /// <summary>
    /// 离婚成功
    /// </summary>
    public void OnGetDivorceRsp()
    {
        if (CoupleData.CoupleId == CoupleLogic.Instance.MyCoupleData.GetCoupleData().CoupleId)
        {
            // Reloading brings in the divorcing state, so ResetBreakUpBtn shows the cancel and
            // immediate-divorce buttons, and the countdown begins.
            CoupleData = CoupleLogic.Instance.MyCoupleData.GetCoupleData();
            ResetBreakUpBtn();
            m_MessageList.InitList(CoupleData.CoupleMessageList);
            m_DivorceCountDown.gameObject.SetActive(true);
            StartCoroutine("CountDownDivorce");
        }
    }

    /// <summary>
    /// 取消离婚成功
    /// </summary>
    public void OnGetCancelDivorceRsp()
    {
        if (CoupleData.CoupleId == CoupleLogic.Instance.MyCoupleData.GetCoupleData().CoupleId)
        {
            // After cancelling, the reloaded state restores the normal break-up button and the
            // countdown text and coroutine stop.
            CoupleData = CoupleLogic.Instance.MyCoupleData.GetCoupleData();
            ResetBreakUpBtn();
            m_DivorceCountDown.gameObject.SetActive(false);
            StopCoroutine("CountDownDivorce");
        }
    }

    /// <summary>
    /// 修改誓言成功
    /// </summary>
    public void OnChangeOathRsp()
    {
        if (CoupleData.CoupleId == CoupleLogic.Instance.MyCoupleData.GetCoupleData().CoupleId)
        {
            CoupleData = CoupleLogic.Instance.MyCoupleData.GetCoupleData();
            m_OathMsgText.text = CoupleData.OathMsg;
        }
    }

    /// <summary>
    /// 分手发起通知
    /// </summary>
    public void OnGetBreakingUpNtf()
    {
        if (CoupleData.CoupleId == CoupleLogic.Instance.MyCoupleData.GetCoupleData().CoupleId)
        {
            // Raised when the divorce is started by either side. The countdown text is shown by
            // the coroutine's first pass through ResetDivorceCountDownText.
            CoupleData = CoupleLogic.Instance.MyCoupleData.GetCoupleData();
            ResetBreakUpBtn();
            StartCoroutine("CountDownDivorce");
        }
    }

    #endregion

    #region Private Method

    // 界面取消时清空数据
    private void OnDisable()
    {
        // Runs on every deactivation, including SetViewVisible(false), so reopening the panel
        // needs a fresh RefreshView.
        ClearView();
    }

    // 重置分手按钮
    private void ResetBreakUpBtn()
    {
        // Non-owners never see break-up buttons. While divorcing, only the player who started it
        // gets the cancel button, and both partners get the immediate-divorce button. States not
        // listed leave the buttons unchanged.
        var b_IsSelf = m_PersonalBoardControl.IsSelf();
        if (b_IsSelf)
        {
            switch (CoupleData.CoupleState)
            {
                case CoupleState.InLove:
                    m_BreakUpBtnText.text = SystemTips.GetTipsContent("PersonalBoard_BreakUpText_InLove");
                    m_BreakUpBtn.gameObject.SetActive(true);
                    m_BreakUpNowBtn.gameObject.SetActive(false);
                    break;
                case CoupleState.Married:
                    m_BreakUpBtnText.text = SystemTips.GetTipsContent("PersonalBoard_BreakUpText_Married");
                    m_BreakUpBtn.gameObject.SetActive(true);
                    m_BreakUpNowBtn.gameObject.SetActive(false);
                    break;
                case CoupleState.Divorcing:
                    if (CoupleData.BreakUpMarryOriginator == m_PersonalBoardControl.PlayerAttrData.RoleId)
                    {
                        m_BreakUpBtnText.text = SystemTips.GetTipsContent("PersonalBoard_BreakUpText_Divorcing");
                        m_BreakUpBtn.gameObject.SetActive(true);
                    }
                    else
                    {
                        m_BreakUpBtn.gameObject.SetActive(false);
                    }
                    m_BreakUpNowBtn.gameObject.SetActive(true);
                    break;
                case CoupleState.Divorced:
                    m_BreakUpBtn.gameObject.SetActive(false);
                    m_BreakUpNowBtn.gameObject.SetActive(false);
                    break;
            }
        }
        else
        {
            m_BreakUpBtn.gameObject.SetActive(false);
            m_BreakUpNowBtn.gameObject.SetActive(false);
        }
    }

    // 重置结婚日期
    private void ResetWeddingDate()
    {
        // The wedding row, which is the text's parent, shows only when married or divorcing;
        // states not listed leave it as it was.
        switch (CoupleData.CoupleState)
        {
            case CoupleState.InLove:
                m_WeddingDateText.transform.parent.gameObject.SetActive(false);
                break;
            case CoupleState.BrokeUp:
                m_WeddingDateText.transform.parent.gameObject.SetActive(false);
                break;
            case CoupleState.Married:
                m_WeddingDateText.transform.parent.gameObject.SetActive(true);
                m_WeddingDateText.text = CoupleData.WeddingDate.ToString("yyyy-MM-dd");
                break;
            case CoupleState.Divorcing:
                m_WeddingDateText.transform.parent.gameObject.SetActive(true);
                m_WeddingDateText.text = CoupleData.WeddingDate.ToString("yyyy-MM-dd");
                break;
        }
    }

    // 倒计时协程
    private IEnumerator CountDownDivorce()
    {
        // The loop ends when data is cleared, the state leaves divorcing, or the timer is no
        // longer positive. The text is drawn before each wait, so the first value appears at once.
        // CoupleData is checked again after the wait because ClearView may run meanwhile. A value
        // below 1 is set to 0 and redrawn; a value of 1 or more is decremented and drawn on the
        // next pass if the loop condition still holds.
        while (CoupleData != null && CoupleData.DivorceCountDown > 0 && CoupleData.CoupleState == CoupleState.Divorcing)
        {
            ResetDivorceCountDownText();
            yield return new WaitForSeconds(1f);
            if (CoupleData != null)
            {
                if (CoupleData.DivorceCountDown < 1)
                {
                    CoupleData.DivorceCountDown = 0;
                    ResetDivorceCountDownText();
                }
                else
                {
                    CoupleData.DivorceCountDown -= 1;
                }
            }
        }
    }

    // 重置倒计时文本
    private void ResetDivorceCountDownText()
    {
        if (CoupleData.CoupleState == CoupleState.Divorcing)
        {
            m_DivorceCountDown.gameObject.SetActive(true);
            // Splits whole seconds into hours, minutes and seconds, dropping any fraction.
            // Example: 3725 gives hour 1, minute (3725 - 3600) / 60 = 2, second 3725 - 3600 - 120
            // = 5.
            int n_Hour = (int)CoupleData.DivorceCountDown / (60 * 60);
            int n_Minute = ((int)CoupleData.DivorceCountDown - n_Hour * 60 * 60) / 60;
            int n_Second = (int)CoupleData.DivorceCountDown - n_Hour * 60 * 60 - n_Minute * 60;
            m_DivorceCountDown.text = SystemTips.GetTipsContent("Couple_DivorceCountDownText", new string[] { n_Hour.ToString(), n_Minute.ToString(), n_Second.ToString() });
        }
        else
        {
            m_DivorceCountDown.gameObject.SetActive(false);
        }
    }

    // 购买修改誓言道具
    private void OnBuyEditOathItem()
    {
        // Finds the mall good that sells the oath item, adds it to the cart and opens the quick
        // cart; it logs an error if no good sells it.
        MomoGoods n_MomoGood = MomoMallData.Instance.GetMomoGoodByItemId(ServerSetting.CoupleSetting.changeOathItemId);
        if (n_MomoGood != null)
        {
            ShoppingCartData.Instance.AddCartGood(n_MomoGood.Id);
            UIManager.ShowUISync(EWndID.UI_ShoppingCart, EShoppingCartType.QuickCart);
        }
        else
        {
            Debug.LogError("mall have not the good:" + ServerSetting.CoupleSetting.changeOathItemId);
        }
    }

    // 发送许愿协议
    private void SendGetWishReq(ulong targetPlayerId)
    {
        // Only sends the request; the reply is handled outside this class.
        ClientNet.SendMessage(new PlayerGetWishReq
        {
            targetId = targetPlayerId,
        });
    }

    // 清除所有许愿数据
    private void ClearWishes()
    {
        // Items stay in the pool for reuse by RefreshWishDisplayItem.
        for (int i = 0; i < m_WishItemList.Count; i++)
        {
            m_WishItemList[i].SetViewVisible(false);
        }
    }

    // 刷新许愿物品显示
    private void RefreshWishDisplayItem(List<int> list)
    {
        // Null counts as no wishes, so every pooled item ends up hidden.
        if (list == null)
        {
            list = new List<int>();
        }
        var Count = list.Count;
        for (int i = 0; i < Count; i++)
        {
            CommonItemBrief c_Item;
            // Pool entries are reused by index, and new ones are created only when the list is
            // longer than the pool. Example: pool of 3, list of 5 reuses 0 to 2 and creates 3 and
            // 4; a later list of 2 reuses 0 and 1 and hides 2 to 4.
            if (i < m_WishItemList.Count)
            {
                c_Item = m_WishItemList[i];
            }
            else
            {
                var obj = Instantiate(m_WishItemPre) as GameObject;
                var n_Trans = obj.GetComponent<Transform>();
                n_Trans.SetParent(m_ItemParent);
                n_Trans.localPosition = Vector3.zero;
                n_Trans.localScale = Vector3.one;
                var c_CommonItem = obj.GetComponent<CommonItemBrief>();
                m_WishItemList.Add(c_CommonItem);
                c_Item = c_CommonItem;
            }
            // Each wish shows a single unit of the item with no time limit.
            c_Item.InitItem(new CommonItemInfo { ItemId = list[i], Count = 1, LeftTime = 0 }, true, true);
            c_Item.SetViewVisible(true);
        }

        // 隐藏超出的
        for (int i = Count; i < m_WishItemList.Count; i++)
        {
            m_WishItemList[i].SetViewVisible(false);
        }
    }

    #endregion
}
