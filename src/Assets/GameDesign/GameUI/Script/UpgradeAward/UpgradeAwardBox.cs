/*
 * Shows the level-up reward panel. Each frame, Update looks for a level between the last rewarded
 * level and the current one that has rewards, and sends one reward request for it.
 * HandlePlayerAttrLevelUpRewardRsp then opens the panel, or sets ForceDisplay so that a later
 * Update opens it once the player is in an allowed place. Show resets the canvas layer, fills four
 * pooled reward lists (current and next, common and VIP) and the level digit sprites, and pushes a
 * stage message whose check action calls ShowStageView. Stage elements call back into
 * HandleOpenUI, which opens the matching window and lowers this canvas.
 */
using Protocols;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UpgradeAwardBox : MonoBehaviour
{
    [SerializeField]
    private GameObject m_ItemPrefab;
    [SerializeField]
    private GameObject m_VipItemPrefab;
    [SerializeField]
    private Button[] m_VipOpenButtons;
    [SerializeField]
    private Transform m_ItemGroup;
    [SerializeField]
    private Transform m_NextItemGroup;
    [SerializeField]
    private Transform m_VipItemGroup;
    [SerializeField]
    private Transform m_VipNextItemGroup;
    [SerializeField]
    private GameObject m_Next;
    [SerializeField]
    private GameObject m_NextVip;
    [SerializeField]
    private GameObject m_ViewObject;
    [SerializeField]
    private GameObject m_CurVIp;
    [SerializeField]
    private Image m_TitleLevelUnit;
    [SerializeField]
    private Image m_TitleLevelTens;
    [SerializeField]
    private Image m_TitleLevelHundreds;
    [SerializeField]
    private Image m_CurLevelUnit;
    [SerializeField]
    private Image m_CurLevelTens;
    [SerializeField]
    private Image m_CurLevelHundreds;
    [SerializeField]
    private Image m_NextLevelUnit;
    [SerializeField]
    private Image m_NextLevelTens;
    [SerializeField]
    private Image m_NextLevelHundreds;
    [SerializeField]
    private Sprite[] m_TitleSprites;
    [SerializeField]
    private Sprite[] m_BodySprites;
    [SerializeField]
    private UpgradeStageBox m_UpgradeStageBox;
    [SerializeField]
    private GameObject m_MainUI;
    [SerializeField]
    private GameObject m_RingGroup;
    [SerializeField]
    private Canvas m_MyCanvas;
    /// <summary>
    /// Pools of reward item views for current common, next common, current VIP and next VIP
    /// rewards. SetRewardItem only ever adds to them, and ClearAll hides every entry before each
    /// refill.
    /// </summary>
    private List<CommonItemBrief> m_ItemList = new List<CommonItemBrief>();
    private List<CommonItemBrief> m_NextItemList = new List<CommonItemBrief>();
    private List<CommonItemBrief> m_VipItemList = new List<CommonItemBrief>();
    private List<CommonItemBrief> m_VipNextItemList = new List<CommonItemBrief>();
    /// <summary>
    /// Level whose reward Update requested and which Show displays. It is the first level with
    /// rewards above the player's last rewarded level.
    /// </summary>
    private int m_RewardLevel;

    /// <summary>
    /// True between Show and Hide. While it is set, Update and the response handler do not try to
    /// open the panel again.
    /// </summary>
    private bool m_IsShow = false;
    /// <summary>
    /// Set when a reward request is sent and cleared by the response, so Update has at most one
    /// request in flight.
    /// </summary>
    private bool m_hasSendMes = false;
    /// <summary>
    /// Hides the panel first, then tells the server it was closed, using a request whose only field
    /// is zeroed.
    /// </summary>
    public void OnClickClose()
    {
        Hide();
        PlayerAttrLevelUpRewardCloseUIReq req = new PlayerAttrLevelUpRewardCloseUIReq();
        req.reserved = 0;
        ClientNet.SendMessage(req);
    }
    /// <summary>
    /// On Success the panel opens at once only if it is closed and CanShowView allows it. Otherwise
    /// ForceDisplay is set, and Update opens the panel on a later frame once those conditions hold.
    /// On any error a tips box shows the error text and NetError is set, which stops Update from
    /// sending further requests. In both cases the pending flag is cleared, so a new request can
    /// follow.
    /// </summary>
    public void HandlePlayerAttrLevelUpRewardRsp(Protocols.Error.ErrorID id)
    {
        switch (id)
        { 
            case global::Protocols.Error.ErrorID.Success:
                if (!m_IsShow && CanShowView())
                {
                    Show();
                }
                else
                {
                    UpgradeAwardsData.Instance.ForceDisplay = true;
                }
                break;
            default:
                CommonUI.Instance.TipsBox.ShowOKTipsBox(new TipsBoxContent(SystemTips.GetTipsContent(id.ToString())), null, false);
                UpgradeAwardsData.Instance.NetError = true;
                break;              
        }
        m_hasSendMes = false;
    }

    /// <summary>
    /// In the world, the panel may show only while the UI_World window is showing. In the dance
    /// lobby, dance wait room, wedding hall, wedding room or GBSCENE it may show regardless of
    /// which windows are open.
    /// </summary>
    private bool CanShowView()
    {
        return ((GlobalDefine.s_CurPlayerLocation == EPlayerLocation.WORLD && UIManager.uimanager.IsUIShowing(EWndID.UI_World)) ||
           (GlobalDefine.s_CurPlayerLocation == EPlayerLocation.DANCELOBBY || GlobalDefine.s_CurPlayerLocation == EPlayerLocation.DANCEWAITROOM || GlobalDefine.s_CurPlayerLocation == EPlayerLocation.WEDDINGHALL || GlobalDefine.s_CurPlayerLocation == EPlayerLocation.WEDDINGROOM) || GlobalDefine.s_CurPlayerLocation == EPlayerLocation.GBSCENE);
    }

    /// <summary>
    /// Opens the shared VIP view parented under this panel's view object.
    /// </summary>
    public void OnClickOpenVip()
    {
        CommonUI.Instance.VipControl.ShowUI(m_ViewObject.transform);
    }
    /// <summary>
    /// Shows only the stage box for the given level and hides the main reward UI and the ring
    /// group. It does nothing when the level has no description list. It is reached through the
    /// message box entry that Show pushes.
    /// </summary>
    public void ShowStageView(int Level)
    {
        if (UpgradeAwardsData.Instance.GetDescInfoListByLevel(Level) != null)
        {
            m_ViewObject.SetActive(true);
            m_MainUI.SetActive(false);
            m_RingGroup.SetActive(false);
            m_UpgradeStageBox.Refresh(Level.ToString(), UpgradeAwardsData.Instance.GetDescInfoListByLevel(Level));
            m_UpgradeStageBox.SetVisible(true);
        }
    }
    private void Show()
    {
        // Restores the top sorting layer before anything is shown, undoing any lowering done by
        // HandleOpenUI.
        ResetLayer();
        m_MainUI.SetActive(true);
        // These shared common views are parented under this panel while it is open; Hide frees
        // them again.
        CommonUI.Instance.VipControl.AttachTo(m_ViewObject.transform);
        CommonUI.Instance.ItemDetailView.AttachTo(m_ViewObject.transform, true);
        CommonUI.Instance.WishView.RegisterAttach(m_ViewObject.transform);
        m_IsShow = true;
        m_ViewObject.SetActive(true);

        // Open-VIP buttons appear only for players who are not VIP.
        if (GamePlayer.MainPlayer.PlayerAttr.AttrData.IsVip)
        {
            for (int i = 0; i < m_VipOpenButtons.Length; i++)
            {
                m_VipOpenButtons[i].gameObject.SetActive(false);
            }
        }
        else
        {
            for (int i = 0; i < m_VipOpenButtons.Length; i++)
            {
                m_VipOpenButtons[i].gameObject.SetActive(true);
            }
        }
        // Pooled items and digit images from an earlier level are hidden before the refill, so a
        // level with fewer rewards or fewer digits leaves nothing stale behind.
        ClearAll();
        ESex sex = GamePlayer.MainPlayer.PlayerAttr.AttrData.IsBoy() ? ESex.Male : ESex.Female;
        RefreshTargetCommonItems(m_RewardLevel, sex);
        RefreshNextCommonItems(m_RewardLevel, sex);
        RefreshTargetVipItems(m_RewardLevel, sex);
        RefreshNextVipItems(m_RewardLevel, sex);
        // A stage message is pushed only when the reward level has at least one description.
        List<UpgradeLevelDescInfo> infoList = UpgradeAwardsData.Instance.GetDescInfoListByLevel(m_RewardLevel);
        if (infoList != null && infoList.Count > 0)
        {
            m_UpgradeStageBox.Refresh(m_RewardLevel.ToString(), UpgradeAwardsData.Instance.GetDescInfoListByLevel(m_RewardLevel));
            m_UpgradeStageBox.SetVisible(true);
            MsgBoxItemModel data = new MsgBoxItemModel();
            data.IconType = EMsgBoxItemIconType.Level;
            data.MsgType = EMsgBoxItemMsgType.MissingInfo;
            data.MsgText = SystemTips.GetTipsContent("Level_StageIntro", m_RewardLevel.ToString());
            data.ReceivedTime = ServerTime.Instance.CurServerTime;
            // Copied into a local so the callback keeps this level even if m_RewardLevel changes
            // before the message is checked.
            int msgLevel = m_RewardLevel;
            data.OnCheckAction =() =>
            {
                 ShowStageView(msgLevel); 
            };
            CommonUI.Instance.MsgBox.Push(data);
        }
        // The current-VIP block follows the server's VIP switch.
        m_CurVIp.SetActive(ServerSetting.SwitchSetting.VIPSetting);
    }
    /// <summary>
    /// Frees the shared views that Show attached and unregisters the wish view. It also hides every
    /// part of the panel, including the stage box and ring group that ShowStageView may have left
    /// open. Awake calls it, so the panel starts closed.
    /// </summary>
    public void Hide()
    {
        CommonUI.Instance.ItemDetailView.Free();
        CommonUI.Instance.VipControl.Free();
        CommonUI.Instance.WishView.UnRegisterAttach(m_ViewObject.transform);
        m_IsShow = false;
        m_ViewObject.SetActive(false);
        m_UpgradeStageBox.SetVisible(false);
        m_MainUI.SetActive(false);
        m_RingGroup.SetActive(false);

    }
    /// <summary>
    /// Hides pooled entries without destroying them, and hides all nine digit images. The Refresh
    /// methods turn back on only the images they use.
    /// </summary>
    private void ClearAll()
    {
        for (int i = 0; i < m_ItemList.Count; i++)
        {
            m_ItemList[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < m_NextItemList.Count; i++)
        {
            m_NextItemList[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < m_VipItemList.Count; i++)
        {
            m_VipItemList[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < m_VipNextItemList.Count; i++)
        {
            m_VipNextItemList[i].gameObject.SetActive(false);
        }
        m_TitleLevelUnit.gameObject.SetActive(false);
        m_TitleLevelTens.gameObject.SetActive(false);
        m_TitleLevelHundreds.gameObject.SetActive(false);
        m_CurLevelUnit.gameObject.SetActive(false);
        m_CurLevelTens.gameObject.SetActive(false);
        m_CurLevelHundreds.gameObject.SetActive(false);

        m_NextLevelUnit.gameObject.SetActive(false);
        m_NextLevelTens.gameObject.SetActive(false);
        m_NextLevelHundreds.gameObject.SetActive(false);
    }
    /// <summary>
    /// Fills the current common rewards and draws the level as digits. The title uses
    /// m_TitleSprites and the body uses m_BodySprites, each indexed by one decimal digit. Example:
    /// level 45 gives GetCount 2, so the tens sprite is index 4 and the unit sprite is index 5. A
    /// level of 0 or of four or more digits shows no digits. When the reward list is null, neither
    /// items nor digits are shown.
    /// </summary>
    private void RefreshTargetCommonItems(int level, ESex sex)
    {
        List<GameItemBase> itemList = UpgradeAwardsData.Instance.GetCommonRewards(level, sex);
        if (itemList != null)
        {
            SetRewardItem(m_ItemList, itemList, m_ItemGroup);

            int count = GetCount(level);
            if (count == 1)
            {
                m_TitleLevelUnit.gameObject.SetActive(true);
                // A one-digit level is its own sprite index, 1 to 9.
                m_TitleLevelUnit.sprite = m_TitleSprites[level];
                m_CurLevelUnit.gameObject.SetActive(true);
                m_CurLevelUnit.sprite = m_BodySprites[level];
            }
            else if (count == 2)
            {
                m_TitleLevelTens.gameObject.SetActive(true);
                // Integer division drops the units and modulo 10 keeps one digit; for 45 this
                // yields 4.
                m_TitleLevelTens.sprite = m_TitleSprites[(level / 10) % 10];
                m_TitleLevelUnit.gameObject.SetActive(true);
                m_TitleLevelUnit.sprite = m_TitleSprites[level % 10];

                m_CurLevelTens.gameObject.SetActive(true);
                m_CurLevelTens.sprite = m_BodySprites[(level / 10) % 10];
                m_CurLevelUnit.gameObject.SetActive(true);
                m_CurLevelUnit.sprite = m_BodySprites[level % 10];
            }
            else if (count == 3)
            {
                m_TitleLevelHundreds.gameObject.SetActive(true);
                m_TitleLevelHundreds.sprite = m_TitleSprites[(level / 100) % 10];
                m_TitleLevelTens.gameObject.SetActive(true);
                m_TitleLevelTens.sprite = m_TitleSprites[(level / 10) % 10];
                m_TitleLevelUnit.gameObject.SetActive(true);
                m_TitleLevelUnit.sprite = m_TitleSprites[level % 10];

                m_CurLevelHundreds.gameObject.SetActive(true);
                m_CurLevelHundreds.sprite = m_BodySprites[(level / 100) % 10];
                m_CurLevelTens.gameObject.SetActive(true);
                m_CurLevelTens.sprite = m_BodySprites[(level / 10) % 10];
                m_CurLevelUnit.gameObject.SetActive(true);
                m_CurLevelUnit.sprite = m_BodySprites[level % 10];
            }
        }
    }

    /// <summary>
    /// Draws the level returned by GetNextLevel with the same digit scheme, using body sprites
    /// only. Example: next level 100 gives hundreds 1, tens 0 and unit 0. The whole next block is
    /// hidden when there are no next rewards, and no digits are drawn then.
    /// </summary>
    private void RefreshNextCommonItems(int level, ESex sex)
    {
        List<GameItemBase> itemList = UpgradeAwardsData.Instance.GetNextCommonRewards(level, sex);
        int nextLevel = UpgradeAwardsData.Instance.GetNextLevel(level);
        if (itemList == null)
        {
            m_Next.SetActive(false);
        }
        else
        {
            m_Next.SetActive(true);
            SetRewardItem(m_NextItemList, itemList, m_NextItemGroup);
            int count = GetCount(nextLevel);
            if (count == 1)
            {
                m_NextLevelUnit.gameObject.SetActive(true);
                m_NextLevelUnit.sprite = m_BodySprites[nextLevel];
            }
            else if (count == 2)
            {
                m_NextLevelTens.gameObject.SetActive(true);
                m_NextLevelTens.sprite = m_BodySprites[(nextLevel / 10) % 10];
                m_NextLevelUnit.gameObject.SetActive(true);
                m_NextLevelUnit.sprite = m_BodySprites[nextLevel % 10];
            }
            else if (count == 3)
            {
                m_NextLevelHundreds.gameObject.SetActive(true);
                m_NextLevelHundreds.sprite = m_BodySprites[(nextLevel / 100) % 10];
                m_NextLevelTens.gameObject.SetActive(true);
                m_NextLevelTens.sprite = m_BodySprites[(nextLevel / 10) % 10];
                m_NextLevelUnit.gameObject.SetActive(true);
                m_NextLevelUnit.sprite = m_BodySprites[nextLevel % 10];
            }
        }
    }
    /// <summary>
    /// VIP rewards are built from the VIP prefab; no container object is toggled here.
    /// </summary>
    private void RefreshTargetVipItems(int level, ESex sex)
    {
        List<GameItemBase> itemList = UpgradeAwardsData.Instance.GetVipRewards(level, sex);
        if (itemList != null)
        {
            SetRewardItem(m_VipItemList, itemList, m_VipItemGroup, true);
        }
    }
    /// <summary>
    /// The next-VIP block is shown only when next VIP rewards exist and the server VIP switch is
    /// on. The items are still filled while the switch is off.
    /// </summary>
    private void RefreshNextVipItems(int level, ESex sex)
    {
        List<GameItemBase> itemList = UpgradeAwardsData.Instance.GetNextVipRewards(level, sex);
        if (itemList != null)
        {
            m_NextVip.SetActive(ServerSetting.SwitchSetting.VIPSetting);
            SetRewardItem(m_VipNextItemList, itemList, m_VipNextItemGroup, true);
        }
        else
        {
            m_NextVip.SetActive(false);
        }
    }

    /// <summary>
    /// Kept alive across scene loads, so Update keeps watching for level-ups in every scene.
    /// </summary>
    private void Awake()
    {
        DontDestroyOnLoad(this);
        Hide();
    }
    /// <summary>
    /// Runs only once a main player exists, the main game is initialised, the panel is closed and
    /// CanShowView allows it. A pending ForceDisplay opens the panel without a new request.
    /// Otherwise it checks that no request is in flight, no network error has occurred and the
    /// level exceeds the last rewarded level. It then scans upward for the first level with rewards
    /// and requests it. Example: last rewarded 4 and level 7, where level 5 has no rewards and 6
    /// has some, so m_RewardLevel becomes 6 and one request is sent.
    /// </summary>
    private void Update()
    {

        if (GamePlayer.MainPlayer != null && LoginLogic.loginLogic.InitMainGame && !m_IsShow && CanShowView())
        {
            if (UpgradeAwardsData.Instance.ForceDisplay)
            {
                Show();
                return;
            }
            else if (!m_hasSendMes && GamePlayer.MainPlayer.PlayerAttr.AttrData.Level > GamePlayer.MainPlayer.PlayerAttr.AttrData.LevelUpRewardLevel && !UpgradeAwardsData.Instance.NetError)
            {
                // If no level in the range has rewards, nothing is sent and the scan repeats on
                // the next frame.
                for (int i = GamePlayer.MainPlayer.PlayerAttr.AttrData.LevelUpRewardLevel + 1; i <= GamePlayer.MainPlayer.PlayerAttr.AttrData.Level; i++)
                {
                    if (UpgradeAwardsData.Instance.IsExistLevel(i))
                    {
                        m_RewardLevel = i;
                        PlayerAttrLevelUpRewardReq req = new PlayerAttrLevelUpRewardReq();
                        req.reserved = 0;
                        ClientNet.SendMessage(req);
                        m_hasSendMes = true;
                        break;
                    }
                }

            }
        }
    }
    /// <summary>
    /// Counts decimal digits by dividing by 10 until the value reaches zero. 0 gives 0, 7 gives 1,
    /// 45 gives 2 and 120 gives 3.
    /// </summary>
    int GetCount(int level)
    {
        int count = 0;
        while (level != 0)
        {
            level = level / 10;
            count += 1;
        }

        return count;
    }
    /// <summary>
    /// Reuses pooled views by index. It instantiates from the VIP or normal prefab only when the
    /// pool is shorter than the reward list. The pool never shrinks, and entries past the list
    /// length stay as ClearAll left them.
    /// </summary>
    private void SetRewardItem(List<CommonItemBrief> itemList,List<GameItemBase> baseList,Transform parent,bool isVip = false)
    {
        CommonItemBrief itemBrief = null;
        for (int i = 0; i < baseList.Count; i++)
        {
            if (i < itemList.Count)
            {
                itemBrief = itemList[i];
            }
            else
            {
                GameObject comItemGo = null;
                if (isVip)
                {
                    comItemGo = Instantiate(m_VipItemPrefab) as GameObject;
                }
                else
                {
                    comItemGo = Instantiate(m_ItemPrefab) as GameObject;
                }
                itemBrief = comItemGo.GetComponent<CommonItemBrief>();
                itemList.Add(itemBrief);
                Transform tr = comItemGo.transform;
                // SetParent keeps the world position by default, so local position and scale are
                // reset right after.
                tr.SetParent(parent);
                tr.localPosition = Vector3.zero;
                tr.localScale = Vector3.one;
            }
            // This is an exact-type check. A GameNormalItem supplies id, quantity and duration.
            // Anything else is cast to GameResourceItem and supplies id and amount with no time
            // left, so each entry must be one of these two types or the cast throws.
            CommonItemInfo info = new CommonItemInfo
            {
                ItemId = baseList[i].GetType() == typeof(GameNormalItem) ? ((GameNormalItem)baseList[i]).itemId : ((GameResourceItem)baseList[i]).ItemId,
                Count = baseList[i].GetType() == typeof(GameNormalItem) ? ((GameNormalItem)baseList[i]).quantity : ((GameResourceItem)baseList[i]).amount,
                LeftTime = baseList[i].GetType() == typeof(GameNormalItem) ? ((GameNormalItem)baseList[i]).duration : 0,
            };
            itemBrief.InitItem(info, true);
            itemBrief.SetViewVisible(true);
        }
    }
    /// <summary>
    /// Registers HandleOpenUI with the stage box, so every element's Go button ends up here.
    /// </summary>
    private void Start()
    {
        m_UpgradeStageBox.InitAction(HandleOpenUI);
    }
    /// <summary>
    /// Opens the window that a stage element points to. It then drops this canvas to the Default
    /// layer for every type except Vip, whose view opens under this panel's own view object.
    /// </summary>
    private void HandleOpenUI(EUpgradeDescType type)
    {
        switch (type)
        {
            case EUpgradeDescType.Couple:
                UIManager.ShowUISync(EWndID.UI_MomoMall);
                // Couple: when the player holds none of the couple-apply item, a coroutine waits
                // for the mall to load and puts that item's goods in the cart.
                if (ItemBagLogic.Instance.GetItemCount(ServerSetting.CoupleSetting.applyCoupleItemId) <= 0)
                {
                    // Started on GameMain, so the coroutine does not depend on this panel's object
                    // staying active.
                    GameMain.maingame.StartCoroutine(OnLoadShoppingCart());
                }
                break;
            case EUpgradeDescType.Quest:
               UIManager.ShowUISync(EWndID.UI_Quest, EQuestFIlterType.Daily);
                break;
            case EUpgradeDescType.Guild:
                // Guild: members are sent into their own group; others get the guild lobby.
                if(GamePlayer.MainPlayer.PlayerAttr.AttrData.HasDanceGroup())
                {
                    EnterRoleDanceGroupReq req = new EnterRoleDanceGroupReq();
                    req.GroupId = GamePlayer.MainPlayer.PlayerAttr.AttrData.DanceGroupId;
                    ClientNet.SendMessage(req);
                } 
                else
                {
                    UIManager.ShowUISync(EWndID.UI_GuildLobby);
                }
                break;
            case EUpgradeDescType.Vip:
                CommonUI.Instance.VipControl.ShowUI(m_ViewObject.transform);
                break;
            case EUpgradeDescType.MallDiscount:
                // The mall gets a two-entry argument list; the discount and recommend cases differ
                // only in the second value.
                List<int> discountArgs = new List<int>();
                discountArgs.Add(0);
                discountArgs.Add(2);
                UIManager.ShowUISync(EWndID.UI_MomoMall, discountArgs);
                break;
            case EUpgradeDescType.MallRecommand:
                List<int> recommandArgs = new List<int>();
                recommandArgs.Add(0);
                recommandArgs.Add(0);
                UIManager.ShowUISync(EWndID.UI_MomoMall, recommandArgs);
                break;
            case EUpgradeDescType.Friend:
                UIManager.ShowUISync(EWndID.UI_Friend);
                break;
            case EUpgradeDescType.Roulette:
                UIManager.ShowUISync(EWndID.UI_Roulette);
                break;
            case EUpgradeDescType.SecretZone:
                UIManager.ShowUISync(EWndID.UI_SecretZone);
                break;
            case EUpgradeDescType.FirstRecharge:
                UIManager.ShowUISync(EWndID.UI_ActivityFirstRecharge);
                break;
            case EUpgradeDescType.Activity:
                UIManager.ShowUISync(EWndID.UI_ActivityCenter);
                break;
            case EUpgradeDescType.GuildActivity:
                if (GamePlayer.MainPlayer.PlayerAttr.AttrData.HasDanceGroup())
                {
                    var req = new EnterRoleDanceGroupReq();
                    req.GroupId = GamePlayer.MainPlayer.PlayerAttr.AttrData.DanceGroupId;
                    ClientNet.SendMessage(req);
                    // After the enter request, the coroutine waits for group membership data
                    // before asking for activity info.
                    GameMain.maingame.StartCoroutine(OnLoadGuildActivity());
                }
                else
                {
                    UIManager.ShowUISync(EWndID.UI_GuildLobby);
                }
                break;
            case EUpgradeDescType.Intimacy:
                // Setting the location to the wedding hall also makes CanShowView true there.
                SceneLogic.Instance.JoinLobbyReq(ESceneTypeDef.WeddingLobby, false);
                GlobalDefine.s_CurPlayerLocation = EPlayerLocation.WEDDINGHALL;
                UIManager.ShowUISync(EWndID.UI_WeddingHall);
                break;
        }
        // Enum.Parse of a value's own name returns an object rather than null, so this lowers the
        // canvas for every type other than Vip.
        if (Enum.Parse(typeof(EUpgradeDescType), type.ToString()) != null && (type != EUpgradeDescType.Vip))
        {
            ReduceLayer();
        }
    }

    /// <summary>
    /// Waits frame by frame while the mall window exists but is not yet Ready; if the window is not
    /// found, the wait ends at once. It then adds the couple-apply item's goods to the cart and
    /// opens the mall cart.
    /// </summary>
    private System.Collections.IEnumerator OnLoadShoppingCart()
    {
        while (UIManager.uimanager.GetUIWnd(EWndID.UI_MomoMall) != null && UIManager.uimanager.GetUIWnd(EWndID.UI_MomoMall).UIState != UIWindow.EUIState.Ready)
        {
            yield return null;
        }
        MomoGoods good = MomoMallData.Instance.GetMomoGoodByItemId(ServerSetting.CoupleSetting.applyCoupleItemId);
        ShoppingCartData.Instance.AddCartGood(good.Id);
        UIManager.ShowUISync(EWndID.UI_ShoppingCart, EShoppingCartType.MallCart);
    }
    /// <summary>
    /// Waits for the world window to be Ready, then requests the player's own attributes and starts
    /// the network wait for the attribute response. It then waits until the personal board is
    /// active in the hierarchy before pressing its couple button.
    /// </summary>
    private System.Collections.IEnumerator OnLoadPersonal()
    {
        while (UIManager.uimanager.GetUIWnd(EWndID.UI_World) != null && UIManager.uimanager.GetUIWnd(EWndID.UI_World).UIState != UIWindow.EUIState.Ready)
        {
            yield return null;
        }
        var req = new GetPlayerAttrReq() { playerId = GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId };
        ClientNet.SendMessage(req);
        NetWaitControl.StartWaiting(ProtoID.CMD_PLAYER_GET_ATTR_RSP);
        while (!CommonUI.Instance.PersonalBoard.gameObject.activeInHierarchy)
        {
            yield return null;
        }
        CommonUI.Instance.PersonalBoard.OnCoupleBtnClick();
    }
    /// <summary>
    /// Polls each frame until the client marks the player as in a dance group, then requests that
    /// group's activity info.
    /// </summary>
    private System.Collections.IEnumerator OnLoadGuildActivity()
    {
        while (!MyDanceGroupData.s_MyDanceGroupData.m_IsInDanceGroup)
        {
            yield return null;
        }
        var msg = new GetDanceGroupActivityInfoReq();
        msg.GroupId = GamePlayer.MainPlayer.PlayerAttr.AttrData.DanceGroupId;
        ClientNet.SendMessage(msg);
    }
    //解决Canvas层级遮挡问题
    private void ReduceLayer()
    {
        m_MyCanvas.sortingLayerName = "Default";
        m_MyCanvas.sortingOrder = 1;
    }
    /// <summary>
    /// These are the sorting layer and order that ReduceLayer replaces with Default and 1.
    /// </summary>
    private void ResetLayer()
    {
        m_MyCanvas.sortingLayerName = "TopLayer";
        m_MyCanvas.sortingOrder = 35;
    }
}
