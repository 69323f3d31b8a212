/*
 * Fills the personal profile panel from a PlayerAttrData. RefreshView stores the data in AttrData
 * and then fills the face, texts, level bar, edit and friend buttons, wish items and buffs; given
 * null, it calls ClearView instead. Most click handlers read AttrData and either open a dialog
 * through PersonalBoardControl or send a request through ClientNet. Wish items and buff items are
 * pooled in m_ItemList and m_BuffItems and reused across refreshes, with surplus entries hidden
 * rather than destroyed. m_IsSelf and m_RelationType are cached during RefreshView and read by
 * later handlers, so RefreshView has to run before them, and disabling the object clears the
 * panel.
 */
using Protocols;
using StaticData;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;


/// <summary>
/// AttrData also marks the view's state: ClearView sets it to null and RefreshView sets it. The
/// click handlers, RefreshBuff and ResetAddFriendBtn dereference it, so they expect an earlier
/// RefreshView with non-null data.
/// </summary>
public class PersonalInfoView : MonoBehaviour
{
    /// <summary>
    /// 头像
    /// </summary>
    [SerializeField]
    private FaceItem m_FaceItem;

    /// <summary>
    /// 性别图标
    /// </summary>
    [SerializeField]
    private Image m_SexImg;

    /// <summary>
    /// id表示
    /// </summary>
    [SerializeField]
    private Text m_PlayerIdText;

    /// <summary>
    /// vip图标
    /// </summary>
    [SerializeField]
    private Image m_VIP;

    /// <summary>
    /// 玩家名字
    /// </summary>
    [SerializeField]
    private Text m_PlayerNameText;

    /// <summary>
    ///  更改玩家名字按钮
    /// </summary>
    [SerializeField]
    private Button m_ChangeNameBtn;

    /// <summary>
    /// 平台账号
    /// </summary>
    [SerializeField]
    private Text m_MomoNameText;

    /// <summary>
    /// 舞团名字
    /// </summary>
    [SerializeField]
    private Text m_WutuanNameText;

    /// <summary>
    /// 情侣标志
    /// </summary>
    [SerializeField]
    private GameObject m_QinglvLabel;

    /// <summary>
    /// 伴侣标志
    /// </summary>
    [SerializeField]
    private GameObject m_BanlvLabel;

    /// <summary>
    /// 伴侣名字
    /// </summary>
    [SerializeField]
    private Text m_LoverText;

    /// <summary>
    /// 人气值
    /// </summary>
    [SerializeField]
    private Text m_PopularityValueText;

    /// <summary>
    /// 等级
    /// </summary>
    [SerializeField]
    private Text m_LevelText;

    /// <summary>
    /// 经验条背景
    /// </summary>
    [SerializeField]
    private Image m_ExpBarBkg;

    /// <summary>
    /// 经验条
    /// </summary>
    [SerializeField]
    private Image m_ExpBarSlider;

    /// <summary>
    /// 经验文本
    /// </summary>
    [SerializeField]
    private Text m_ExpText;

    /// <summary>
    /// 地区
    /// </summary>
    [SerializeField]
    private Text m_LocationText;

    /// <summary>
    /// 更改地区按钮
    /// </summary>
    [SerializeField]
    private Button m_ChangeLocationBtn;

    /// <summary>
    /// 更改生日按钮
    /// </summary>
    [SerializeField]
    private Button m_ChangeBirthdayBtn;

    /// <summary>
    /// 生日日期
    /// </summary>
    [SerializeField]
    private Text m_BirthdayText;

    /// <summary>
    /// 星座图标
    /// </summary>
    [SerializeField]
    private Image m_ConstellationIcon;

    /// <summary>
    /// 签名
    /// </summary>
    [SerializeField]
    private InputField m_SignatureText;

    /// <summary>
    /// 留言板控制
    /// </summary>
    [SerializeField]
    private PersonalBoardControl m_PersonalBoardControl;

    /// <summary>
    /// 添加好友按钮
    /// </summary>
    [SerializeField]
    private Button m_AddFriendBtn;

    /// <summary>
    /// 装扮按钮
    /// </summary>
    [SerializeField]
    private Button m_ClothBtn;

    /// <summary>
    /// 头像Sprite
    /// </summary>
    [SerializeField]
    private Sprite[] m_AvatarSpriteArr;

    /// <summary>
    /// 星座icon Sprite
    /// </summary>
    [SerializeField]
    private Sprite[] m_ConstellationSpriteArr;

    /// <summary>
    /// 心愿单预制体
    /// </summary>
    [SerializeField]
    private GameObject m_WishItemPre;

    /// <summary>
    /// 显示Buff的父节点
    /// </summary>
    [SerializeField]
    private RectTransform m_BuffContainer;

    /// <summary>
    /// buff预制体
    /// </summary>
    [SerializeField]
    private BuffItem m_BuffItemPrefab;

    /// <summary>
    /// 心愿单父节点
    /// </summary>
    [SerializeField]
    private Transform m_WishItemParent;

    /// <summary>
    /// Wish按钮
    /// </summary>
    [SerializeField]
    private Button m_WishBtn;

    /// <summary>
    /// 显示的Buff数据
    /// </summary>
    private List<BuffData> m_ShowBuffDatas = new List<BuffData>();

    /// <summary>
    /// 显示的Buff模板
    /// </summary>
    private List<BuffItem> m_BuffItems = new List<BuffItem>();

    /// <summary>
    /// 等级经验静态表数据
    /// </summary>
    private StaticDataStorage m_LevelExpData;

    /// <summary>
    /// 玩家角色信息
    /// </summary>
    public PlayerAttrData AttrData { get; private set; }

    /// <summary>
    /// 关系类型
    /// </summary>
    private ERelationType m_RelationType;

    /// <summary>
    /// 心愿item 缓存池
    /// </summary>
    private List<PersonalBoardItem> m_ItemList = new List<PersonalBoardItem>();

    /// <summary>
    /// 是否是自己
    /// </summary>
    private bool m_IsSelf;

    /// <summary>
    /// 刷新Buff
    /// </summary>
    public void RefreshBuff()
    {
        // GetSortedBuffs takes no role id, so its list is only shown when the board belongs to the
        // main player; on any other board the container is hidden.
        if (AttrData.RoleId == GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId)
        {
            m_BuffContainer.gameObject.SetActive(true);
            // The sorted list replaces m_ShowBuffDatas before CheckCreateBuffItem runs. That
            // method sizes the pool to the list and binds each active item to the buff at the same
            // index.
            m_ShowBuffDatas = BuffLogic.Instance.GetSortedBuffs();
            CheckCreateBuffItem();
        }
        else
            m_BuffContainer.gameObject.SetActive(false);
    }

    /// <summary>
    /// 更新view
    /// </summary>
    /// <param name="attrData"></param>
    public void RefreshView(PlayerAttrData attrData)
    {
        // AttrData is assigned before the null check, so a null argument also leaves AttrData
        // null. RefreshFace, ResetLevelExpBar and ResetAddFriendBtn read AttrData rather than the
        // parameter, so this assignment must come first.
        AttrData = attrData;

        if (AttrData == null)
        {
            ClearView();
            return;
        }

        RefreshFace();

        // SetNativeSize resizes the Image to the new sprite's own pixel size, so sprites of
        // different sizes are not stretched to the previous one.
        m_SexImg.sprite = CommonUI.Instance.GetSexSmallSprite(attrData.Sex);
        m_SexImg.SetNativeSize();

        m_VIP.sprite = CommonUI.Instance.GetVipBigSprite(attrData.IsVip, attrData.VipLevel);
        // The VIP sprite is assigned even for non-VIP players, but the icon is only shown when
        // IsVip is true.
        m_VIP.gameObject.SetActive(attrData.IsVip);

        m_PlayerIdText.text = string.Format("{0}", attrData.RoleId);
        m_PlayerNameText.text = attrData.Name;
        m_LevelText.text = string.Format("LV.{0}", attrData.Level);

        m_BirthdayText.text = attrData.Birthday.ToString("yyyy-MM-dd");
        // The birthday goes through CalcConstellation and GetConstellationSprite to give a sprite
        // name, which is then looked up in m_ConstellationSpriteArr. If no sprite has that name,
        // the icon is hidden so it does not keep showing a previous player's sign.
        Sprite spirit = GetConstellationSpriteByName((GlobalFunc.GetConstellationSprite(GlobalFunc.CalcConstellation(attrData.Birthday))));
        if (spirit != null)
        {
            m_ConstellationIcon.sprite = spirit;
            m_ConstellationIcon.gameObject.SetActive(true);
        }
        else
        {
            m_ConstellationIcon.gameObject.SetActive(false);
        }

        m_LocationText.text = GetLocationById(attrData.Location);

        // Exactly one of the two relation labels is active: m_QinglvLabel when IsMarried is false,
        // m_BanlvLabel when it is true.
        m_QinglvLabel.SetActive(!attrData.IsMarried);
        m_BanlvLabel.SetActive(attrData.IsMarried);

        // A null or empty lover name falls back to the All_HasNot tip text.
        m_LoverText.text = !string.IsNullOrEmpty(attrData.LoverName) ? attrData.LoverName : SystemTips.GetTipsContent("All_HasNot");
        m_SignatureText.text = attrData.Sign;

        m_WutuanNameText.text = attrData.DanceGroupName;

        m_PopularityValueText.text = attrData.Popularity.ToString();

        // The parent of the account text is toggled, so the whole row, label included, hides when
        // IsMomoIdVisible is false. The Puid is only written when the row is shown.
        if (attrData.IsMomoIdVisible)
        {
            m_MomoNameText.transform.parent.gameObject.SetActive(true);
            m_MomoNameText.text = attrData.Puid.ToString();
        }
        else
        {
            m_MomoNameText.transform.parent.gameObject.SetActive(false);
        }

        ResetLevelExpBar();

        // m_IsSelf is cached here and read later by ResetAddFriendBtn, so it must be set before
        // that call below.
        m_IsSelf = m_PersonalBoardControl.IsSelf();

        // The name, location and birthday edit buttons and signature editing are only available on
        // the player's own board.
        m_ChangeNameBtn.gameObject.SetActive(m_IsSelf);

        m_ChangeLocationBtn.gameObject.SetActive(m_IsSelf);
        m_ChangeBirthdayBtn.gameObject.SetActive(m_IsSelf);

        m_SignatureText.interactable = m_IsSelf;

        ResetAddFriendBtn();

        // The dress-up button is shown again on every refresh because SetViewVisible(false) and
        // ClearView hide it.
        m_ClothBtn.gameObject.SetActive(true);

        // The wish switch from ServerSetting controls both the wish button and the wish list. When
        // the switch is off, the wish items keep whatever state they already had.
        m_WishBtn.gameObject.SetActive(ServerSetting.SwitchSetting.wishSetting);

        if (ServerSetting.SwitchSetting.wishSetting)
        {
            RefreshWishDisplayItem(attrData.WishItemList);
        }
        // RefreshBuff runs last and needs AttrData to be set already. It shows or hides the buff
        // container itself.
        RefreshBuff();
    }

    /// <summary>
    /// 删除心愿单指定的item
    /// </summary>
    /// <param name="id"></param>
    public void RemoveWishItem(int id)
    {
        // Every active item with a matching wish id is hidden, not only the first one. Hidden
        // items stay in m_ItemList, so the next RefreshWishDisplayItem can reuse them and show
        // them again.
        for (int i = 0; i < m_ItemList.Count; i++)
        {
            if (m_ItemList[i].WishItemId == id && m_ItemList[i].gameObject.activeSelf)
            {
                m_ItemList[i].gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// 设置view 可见
    /// </summary>
    /// <param name="flag"></param>
    public void SetViewVisible(bool flag)
    {
        // Hiding the panel also turns off the add-friend and dress-up buttons, and showing it does
        // not bring them back; RefreshView does that. Deactivating the object also triggers
        // OnDisable, which clears the view.
        this.gameObject.SetActive(flag);

        if (!flag)
        {
            m_AddFriendBtn.gameObject.SetActive(false);
            m_ClothBtn.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 刷新头像
    /// </summary>
    public void RefreshFace()
    {
        // With no AttrData the face is left unchanged; ClearView is where it gets released.
        if (AttrData != null)
            m_FaceItem.InitImageItem(AttrData.RoleId, AttrData.Sex);
    }

    /// <summary>
    /// 更新view为空
    /// </summary>
    public void ClearView()
    {
        m_FaceItem.RelaseImage();
        m_PlayerIdText.text = string.Empty;
        m_PlayerNameText.text = string.Empty;
        m_MomoNameText.text = string.Empty;
        m_LevelText.text = string.Empty;
        m_BirthdayText.text = string.Empty;
        m_LocationText.text = string.Empty;
        m_WutuanNameText.text = string.Empty;
        m_LoverText.text = string.Empty;
        m_SignatureText.text = string.Empty;
        m_PopularityValueText.text = string.Empty;

        // Every edit and action button is hidden, so an empty panel offers nothing to click;
        // RefreshView turns the right ones back on.
        m_AddFriendBtn.gameObject.SetActive(false);
        m_ClothBtn.gameObject.SetActive(false);
        m_ChangeLocationBtn.gameObject.SetActive(false);
        m_ChangeBirthdayBtn.gameObject.SetActive(false);
        m_ChangeNameBtn.gameObject.SetActive(false);
        m_ExpText.text = string.Empty;
        m_ExpBarSlider.gameObject.SetActive(false);
        // With AttrData set to null, RefreshFace does nothing until the next RefreshView.
        AttrData = null;
        // Wish items are hidden through their own SetViewVisible but kept in the pool for reuse.
        for (int i = 0; i < m_ItemList.Count; i++)
        {
            m_ItemList[i].SetViewVisible(false);
        }
    }

    /// <summary>
    /// 点击心愿单模板按钮
    /// </summary>
    /// <param name="data"></param>
    public void OnWishClick(BaseEventData data)
    {
        // For the main player whose wish data is already loaded, the wish view opens at once from
        // WishLogic's cached data. In every other case a PlayerGetWishReq for the displayed role
        // is sent, and nothing is opened here.
        if (AttrData.RoleId == GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId)
        {
            if (WishLogic.wishLogic.HasInitOwnWishData == true)
            {
                CommonUI.Instance.WishView.ShowView(WishLogic.wishLogic.OwnWishData, AttrData.RoleId);
            }
            else
            {
                PlayerGetWishReq req = new PlayerGetWishReq();
                req.targetId = AttrData.RoleId;
                ClientNet.SendMessage(req);
            }
        }
        else
        {
            PlayerGetWishReq req = new PlayerGetWishReq();
            req.targetId = AttrData.RoleId;
            ClientNet.SendMessage(req);
        }
    }

    /// <summary>
    /// 点击更改名字按钮事件
    /// </summary>
    public void OnChangeNameBtnClick()
    {
        // The rename item id comes from ServerSetting. If no static item data matches it, the
        // click does nothing.
        var itemInfo = GlobalFunc.GetStaticDataById<ItemStaticData>(ServerSetting.ItemSetting.renameItemId);
        if (itemInfo != null)
        {
            // Owning the item only means GetItem returns an entry for that type and id; the count
            // is not checked here.
            var hasItem = ItemBagLogic.Instance.GetItem((EItemType)itemInfo.Type, itemInfo.Id) != null;

            if (hasItem)
            {
                var name = AttrData.Name;
                m_PersonalBoardControl.GetModifyNameView().ShowView(name, itemInfo.Name,
                    (s) =>
                    {
                        Dictionary<string, string> dict = new Dictionary<string, string>();
                        dict.Add("Name", s);
                        PlayerChangeAttrReq req = new PlayerChangeAttrReq();
                        req.dictAttrs = dict;
                        ClientNet.SendMessage(req);
                    }
                );
            }
            else
            {
                // Without the item, the player is told it must be bought, and confirming starts a
                // quick buy of that item id.
                var tips = SystemTips.GetTipsContent("Item_NeedBuyItem", itemInfo.Name);
                CommonUI.Instance.TipsBox.ShowYesNoTipsBox(
                  new TipsBoxContent(tips),
                  SystemTips.GetTipsContent("Item_BuyNowTip"),
                () =>
                {
                    ShoppingCartLogic.Instance.OnQuickBuyItem(itemInfo.Id);
                });
            }
        }
    }

    /// <summary>
    /// 点击更改基本信息按钮事件
    /// </summary>
    public void OnModifyBasicInfoBtnClick()
    {
        var itemInfo = GlobalFunc.GetStaticDataById<ItemStaticData>(ServerSetting.ItemSetting.changeAttrItemId);
        if (itemInfo != null)
        {
            var hasItem = ItemBagLogic.Instance.GetItem((EItemType)itemInfo.Type, itemInfo.Id) != null;

            if (hasItem)
            {
                // Birthday and location are edited together and sent in one PlayerChangeAttrReq
                // with both a Birthday and a Location key.
                m_PersonalBoardControl.GetModifyBasicInfoView().ShowView(AttrData.Birthday, AttrData.Location, itemInfo.Name,
                    (birthday, location) =>
                    {
                        Dictionary<string, string> dict = new Dictionary<string, string>();
                        dict.Add("Birthday", birthday);
                        dict.Add("Location", location);

                        PlayerChangeAttrReq req = new PlayerChangeAttrReq();
                        req.dictAttrs = dict;
                        ClientNet.SendMessage(req);
                    }
                );
            }
            else
            {
                var tips = SystemTips.GetTipsContent("Item_NeedBuyItem", itemInfo.Name);
                CommonUI.Instance.TipsBox.ShowYesNoTipsBox(
                  new TipsBoxContent(tips),
                  SystemTips.GetTipsContent("Item_BuyNowTip"),
                () => { ShoppingCartLogic.Instance.OnQuickBuyItem(itemInfo.Id); });
            }
        }
    }

    /// <summary>
    /// 点击编辑签名按钮事件
    /// </summary>
    public void OnEditSignatureBtnClick()
    {
        // The first callback ignores its text. The second writes the text into the signature
        // InputField; sending it to the server happens in OnSignatureEndEdit.
        m_PersonalBoardControl.ShowInputView(
            (text) =>
            {
            },
            (text) =>
            {
                m_SignatureText.text = text;
            }
        );
    }

    /// <summary>
    /// 当签名结束编辑时
    /// </summary>
    public void OnSignatureEndEdit()
    {
        string signature = m_SignatureText.text;

        // An empty signature sends no request.
        if (!string.IsNullOrEmpty(signature))
        {
            Dictionary<string, string> dict = new Dictionary<string, string>();
            dict.Add("Sign", signature);
            PlayerChangeAttrReq req = new PlayerChangeAttrReq();
            req.dictAttrs = dict;
            ClientNet.SendMessage(req);
        }
    }

    /// <summary>
    /// 点击人气值按钮
    /// </summary>
    public void OnPopularityBtnClick()
    {
        // A player cannot add popularity to themselves, so their own board only shows a tip.
        if (m_PersonalBoardControl.IsSelf())
        {
            CommonUI.Instance.TipsBox.ShowOKTipsBox(
                 new TipsBoxContent(SystemTips.GetTipsContent("PersonalBoard_CannotAddPopularityToSelf")));
        }
        else
        {
            // The popularity item id from ServerSetting is used for the ownership check, for the
            // request and for the quick buy. The count chosen in ShowUseItemView becomes
            // itemCount.
            var item = GlobalFunc.GetStaticDataById<ItemStaticData>(ServerSetting.ItemSetting.popularityItemId);
            var hasItem = ItemBagLogic.Instance.GetItem((EItemType)item.Type, item.Id) != null;
            if (hasItem)
            {
                m_PersonalBoardControl.ShowUseItemView(item, SystemTips.GetTipsContent("PersonalBoard_AddPopularityTitle"),
                    (count) =>
                    {
                        PlayerAddPopularityForSomeoneReq req = new PlayerAddPopularityForSomeoneReq();
                        req.targetPlayerId = AttrData.RoleId;
                        req.itemId = ServerSetting.ItemSetting.popularityItemId;
                        req.itemCount = count;
                        ClientNet.SendMessage(req);
                    });
            }
            else
            {
                var tips = SystemTips.GetTipsContent("Item_NeedBuyItem", item.Name);
                CommonUI.Instance.TipsBox.ShowYesNoTipsBox(
                  new TipsBoxContent(tips),
                  SystemTips.GetTipsContent("Item_BuyNowTip"),
              () => { ShoppingCartLogic.Instance.OnQuickBuyItem(ServerSetting.ItemSetting.popularityItemId); });
            }
        }
    }

    /// <summary>
    /// 点击装扮按钮
    /// </summary>
    public void OnClothBtnClick()
    {
        m_PersonalBoardControl.ShowClothView();
    }

    /// <summary>
    /// 点击添加好友按钮
    /// </summary>
    public void OnAddFriendBtnClick()
    {
        // m_RelationType was cached by ResetAddFriendBtn. Strangers get the friend-request box
        // filled from AttrData, and blacklisted players get a tip. Any other relation does nothing
        // here; for friends the button is not interactable anyway.
        if (m_RelationType == ERelationType.Stranger)
        {
            //显示添加好友界面
            CommonUI.Instance.ApplyFriendTipsBox.gameObject.SetActive(true);
            FriendInfo friendInfo = new FriendInfo()
            {
                id = AttrData.RoleId,
                sex = AttrData.Sex,
                name = AttrData.Name,
                headIcon = AttrData.Avatar,
                level = AttrData.Level,
                isVIP = AttrData.IsVip,
                vipLevel = AttrData.VipLevel
            };
            CommonUI.Instance.ApplyFriendTipsBox.RefreshUI(friendInfo);
        }
        else if (m_RelationType == ERelationType.Black)
        {
            CommonUI.Instance.TipsBox.ShowOKTipsBox(
                  new TipsBoxContent(SystemTips.GetTipsContent("PersonalBoard_TargetInBlacklist")),
                  () => { });
        }
    }

    /// <summary>
    /// 点击wish
    /// </summary>
    public void OnWishClick()
    {

        // Same logic as the BaseEventData overload, for callers that pass no event data.
        if (AttrData.RoleId == GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId)
        {
            if (WishLogic.wishLogic.HasInitOwnWishData == true)
            {
                CommonUI.Instance.WishView.ShowView(WishLogic.wishLogic.OwnWishData, AttrData.RoleId);
            }
            else
            {
                PlayerGetWishReq req = new PlayerGetWishReq();
                req.targetId = AttrData.RoleId;
                ClientNet.SendMessage(req);
            }
        }
        else
        {
            PlayerGetWishReq req = new PlayerGetWishReq();
            req.targetId = AttrData.RoleId;
            ClientNet.SendMessage(req);
        }
    }

    /// <summary>
    /// 获取到玩家增加的人气值
    /// </summary>
    /// <param name="targetPlayerId"></param>
    /// <param name="popularityValue"></param>
    public void OnGetPlayerAddPopularityRsp(ulong targetPlayerId, uint popularityValue)
    {
        // Only a response for the player on display updates the label. A value of 0 shows an empty
        // label, whereas RefreshView would show "0".
        if (targetPlayerId == AttrData.RoleId)
            m_PopularityValueText.text = popularityValue == 0 ? string.Empty : popularityValue.ToString();
    }

    /// <summary>
    /// 当收到添加好友通知
    /// </summary>
    public void OnAddFriendNtf()
    {
        // Reads the relation again, so the button stops being interactable once the player is a
        // friend. It relies on m_IsSelf and AttrData from the last RefreshView.
        ResetAddFriendBtn();
    }

    /// <summary>
    /// 当失活时
    /// </summary>
    private void OnDisable()
    {
        // Any deactivation clears the panel, so showing it again needs a fresh RefreshView.
        ClearView();
    }

    /// <summary>
    /// 通过地区Id获取地区
    /// </summary>
    /// <param name="locationId"></param>
    /// <returns></returns>
    private string GetLocationById(int locationId)
    {
        // Unknown location ids fall back to the All_NotConfig tip text.
        var locationData = GlobalFunc.GetStaticDataById<LocationStaticData>(locationId);
        if (locationData != null)
        {
            return locationData.Name;
        }

        return SystemTips.GetTipsContent("All_NotConfig");
    }

    /// <summary>
    /// 重置等级经验条
    /// </summary>
    private void ResetLevelExpBar()
    {
        // No data, or a level of 0 or below, hides both the bar and the text.
        if (AttrData != null && AttrData.Level > 0)
        {
            // Current Exp is measured against the Exp stored on the row for Level + 1.
            var nextLevelData = StaticDataVisitor.Instance.GetDataById<LevelStaticData>(AttrData.Level + 1);       ///下一个等级的数据
            // A missing next-level row or a zero Exp hides the bar; the zero check also keeps the
            // ratio below from dividing by zero.
            if (nextLevelData != null && nextLevelData.Exp != 0)
            {
                // The slider width is the fill ratio times the background width, capped at 1, and
                // the height is kept. For example, Exp 300 of 1200 on a 400-wide background gives
                // 0.25 * 400 = 100, while Exp 1500 of 1200 fills the full 400.
                m_ExpBarSlider.rectTransform.sizeDelta = new Vector2((AttrData.Exp <= nextLevelData.Exp ? (float)AttrData.Exp / (float)nextLevelData.Exp : 1) * m_ExpBarBkg.rectTransform.sizeDelta.x, m_ExpBarSlider.rectTransform.sizeDelta.y);
                m_ExpText.text = AttrData.Exp + " / " + nextLevelData.Exp;
                m_ExpText.gameObject.SetActive(true);
                m_ExpBarSlider.gameObject.SetActive(true);
            }
            else
            {
                m_ExpText.gameObject.SetActive(false);
                m_ExpBarSlider.gameObject.SetActive(false);
            }
        }
        else
        {
            m_ExpText.gameObject.SetActive(false);
            m_ExpBarSlider.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 重置添加好友按钮
    /// </summary>
    private void ResetAddFriendBtn()
    {
        // The button is shown only for other players. For friends it stays visible but cannot be
        // clicked.
        m_AddFriendBtn.gameObject.SetActive(!m_IsSelf);
        if (!m_IsSelf)
        {
            m_RelationType = FriendLogic.Instance.GetRelationById(AttrData.RoleId);
            m_AddFriendBtn.interactable = (m_RelationType != ERelationType.Friend);
        }
    }

    /// <summary>
    /// 获取星座精灵图
    /// </summary>
    /// <param name="spriteName"></param>
    /// <returns></returns>
    private Sprite GetConstellationSpriteByName(string spriteName)
    {
        // Linear search by exact sprite name. It returns null when nothing matches, and
        // RefreshView then hides the icon.
        for (int i = 0; i < m_ConstellationSpriteArr.Length; i++)
        {
            Sprite spirit = m_ConstellationSpriteArr[i];
            if (spirit.name.Equals(spriteName))
            {
                return spirit;
            }
        }
        return null;
    }

    /// <summary>
    /// 刷新心愿显示item
    /// </summary>
    /// <param name="list"></param>
    private void RefreshWishDisplayItem(Dictionary<int, Protocols.WishItem> list)
    {
        // A null dictionary is treated as empty, so all pooled items are hidden.
        if (list == null)
        {
            list = new Dictionary<int, WishItem>();
        }
        // With 5 pooled items and 3 wishes, items 0-2 are refilled and 3-4 are hidden. With 7
        // wishes, the 5 are reused and 2 more are instantiated under m_WishItemParent.
        int listCount = list.Count;
        for (int i = 0; i < listCount; i++)
        {
            PersonalBoardItem pt;
            if (i < m_ItemList.Count)
            {
                pt = m_ItemList[i];

            }
            else
            {
                GameObject itemObj = GameObject.Instantiate(m_WishItemPre) as GameObject;
                Transform ct = itemObj.GetComponent<Transform>();
                ct.SetParent(m_WishItemParent);
                ct.localPosition = Vector3.zero;
                ct.localScale = Vector3.one;
                PersonalBoardItem pc = itemObj.GetComponent<PersonalBoardItem>();
                m_ItemList.Add(pc);
                pt = pc;
            }
            // The i-th wish is taken in the dictionary's key enumeration order, so the display
            // follows that order.
            List<int> keyList = new List<int>(list.Keys);
            CommonItemInfo info = new CommonItemInfo();
            info.ItemId = list[keyList[i]].itemId;
            info.Count = list[keyList[i]].count;
            info.LeftTime = list[keyList[i]].duration;
            // The wish id is stored on the item so RemoveWishItem can find it later.
            pt.Init(info, list[keyList[i]].wishId);
            pt.SetViewVisible(true);
        }
        for (int i = listCount; i < m_ItemList.Count; i++)
        {
            m_ItemList[i].SetViewVisible(false);
        }
    }

    /// <summary>
    /// 检查创建buff  item
    /// </summary>
    private void CheckCreateBuffItem()
    {
        // With 4 items and 2 buffs, the first branch activates items 0-1 and hides 2-3. With 2
        // items and 4 buffs, the second branch activates 0-1 and instantiates 2 more.
        if (m_BuffItems.Count > m_ShowBuffDatas.Count)
        {
            for (int i = 0; i < m_ShowBuffDatas.Count; i++)
            {
                m_BuffItems[i].gameObject.SetActive(true);
            }
            for (int i = m_ShowBuffDatas.Count; i < m_BuffItems.Count; i++)
            {
                m_BuffItems[i].gameObject.SetActive(false);
            }
        }
        else
        {
            int itemCount = m_BuffItems.Count;
            for (int i = 0; i < m_ShowBuffDatas.Count; i++)
            {
                if (i < itemCount)
                {
                    m_BuffItems[i].gameObject.SetActive(true);
                }
                else
                {
                    // New items keep the prefab's own active state, which decides whether the loop
                    // below binds them.
                    var itemObj = GameObject.Instantiate(m_BuffItemPrefab.gameObject) as GameObject;
                    m_BuffItems.Add(itemObj.GetComponent<BuffItem>());
                }
            }
        }
        // Every active item is parented to m_BuffContainer, reset in position and scale, and given
        // the buff at its own index. Inactive items keep their old data.
        for (int i = 0; i < m_BuffItems.Count; i++)
        {
            if (m_BuffItems[i].gameObject.activeSelf)
            {
                BuffItem bi = m_BuffItems[i];
                Transform ct = bi.gameObject.transform;
                ct.SetParent(m_BuffContainer);
                ct.localPosition = Vector3.zero;
                ct.localScale = Vector3.one;
                bi.BuffData = m_ShowBuffDatas[i];
            }
        }
    }
}
