/*
 * Drives the scratch-card puzzle window. When shown, it asks the server for the activity's pages,
 * and when the open-UI response event arrives it draws the first page. Refresh redraws a page from
 * the data held in PuzzleActivityData, laying out one clickable piece per rank and hiding pieces
 * already scraped. Clicking a piece or the use-all button checks the cost item count in the bag,
 * then either shows a shortage tip or sends a scrape request. The action response event redraws
 * the current page and opens the reward box when a reward is flagged.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using StaticData;
using Protocols;

public class PuzzleControl : UIWindow
{
    [SerializeField]
    private RectTransform m_ParentIcon;
    [SerializeField]
    private Text m_Title;
    [SerializeField]
    private Button m_OpenAllButton;
    [SerializeField]
    private Text m_ButtonText;
    [SerializeField]
    private Text m_ConsumeGoodsQuantity;
    [SerializeField]
    private Text m_ConsumeGoodsName;
    [SerializeField]
    private PuzzleRewardBox m_RewardBox;
    [SerializeField]
    private GameObject m_LeftButton;
    [SerializeField]
    private GameObject m_RightButton;
    [SerializeField]
    private GameObject m_PiecePre;
    [SerializeField]
    private CommonItemBase m_ItemBase;
    [SerializeField]
    private Button m_UseAllButton;
    [SerializeField]
    private GameObject m_SystemDescriptionPre;
    [SerializeField]
    private Sprite[] m_BigSprites;
    [SerializeField]
    private Image m_BigIcon;

    /// <summary>
    /// Page index passed to GetDataByPage and sent in each scrape request; it is set from FirstPage
    /// on open and moved by NextData and PreData.
    /// </summary>
    private int m_CurPage;
    private List<PuzzlePiece> m_PieceList = new List<PuzzlePiece>();
    /// <summary>
    /// Page data last given to Refresh; the click handlers read the cost item and counts from it,
    /// so Refresh must have run before any click.
    /// </summary>
    private ScrapePageData m_Infor;
    /// <summary>
    /// Id of the piece the player last clicked, or -1; ReFreshPieces plays the erase animation for
    /// that piece instead of hiding it at once, then resets this to -1.
    /// </summary>
    private int m_EraseIconId = -1;
    /// <summary>
    /// Display name of the cost item, filled by Refresh and reused in the shortage and confirmation
    /// tips.
    /// </summary>
    private string m_ConsumeGoodsString = string.Empty;

    private SystemIntro m_SystemDescription;
    /// <summary>
    /// Created lazily from the prefab on first access and parented to this window at zero position,
    /// unit scale and zero sizeDelta; later calls return the same instance.
    /// </summary>
    private SystemIntro SystemDescription
    {
        get
        {
            if (m_SystemDescription == null)
            {
                GameObject go = Instantiate(m_SystemDescriptionPre) as GameObject;
                go.transform.SetParent(transform);
                go.transform.localPosition = Vector3.zero;
                go.transform.localScale = Vector3.one;
                RectTransform rect = go.GetComponent<RectTransform>();
                rect.anchoredPosition3D = Vector3.zero;
                rect.sizeDelta = Vector2.zero;
                m_SystemDescription = go.GetComponent<SystemIntro>();
            }
            return m_SystemDescription;
        }
    }

    #region UI event

    public void OnClickNextPage()
    {
        // PuzzleActivityData chooses the page after m_CurPage, and that page is then redrawn.
        m_CurPage = ActivityLogic.Instance.GetActivityData().PuzzleActivityData.NextData(m_CurPage);
        Refresh(ActivityLogic.Instance.GetActivityData().PuzzleActivityData.GetDataByPage(m_CurPage));
    }

    public void OnClickPrePage()
    {
        m_CurPage = ActivityLogic.Instance.GetActivityData().PuzzleActivityData.PreData(m_CurPage);
        Refresh(ActivityLogic.Instance.GetActivityData().PuzzleActivityData.GetDataByPage(m_CurPage));
    }

    public void OnCloseBtnClick()
    {
        UIManager.ShowUISync(GlobalFunc.GetCurSceneWndID(), null, EWndID.UI_Puzzle);
    }

    /// <summary>
    /// Shows the help text under the Activity_ScrapeLottery intro key, creating the panel on first
    /// use.
    /// </summary>
    public void OnManualClick()
    {
        SystemDescription.ShowView(SystemTips.GetIntroContent("Activity_ScrapeLottery"));
    }

    /// <summary>
    /// Asks to scrape every remaining rank at once. If the bag holds less than one scrape's cost,
    /// it only shows a tip with the missing amount; otherwise it asks for confirmation, and UseAll
    /// sends the request on yes.
    /// </summary>
    public void ClickAllButton()
    {
        CommonItemInfo commonItemInfo = new CommonItemInfo();
        commonItemInfo.ItemId = m_Infor.CostItemId;

        int costCount = ItemBagLogic.Instance.GetItemCount(m_Infor.CostItemId);
        // Number of ranks on this page not yet scraped.
        int totalCount = m_Infor.RankNum - m_Infor.alreadyScrapeRankeIndex.Count;

        if (costCount < m_Infor.CostItemNum)
        {
            int needCount = m_Infor.CostItemNum - costCount;
            CommonUI.Instance.TipsBox.ShowOKTipsBox(new TipsBoxContent(
                                                            SystemTips.GetTipsContent("Activity_PuzzleNotEnoughTip", needCount.ToString(), m_ConsumeGoodsString),
                                                            string.Empty,
                                                            new List<CommonItemInfo>() { commonItemInfo })
                                                        , null);
        }
        else
        {
            int needCount = 0;
            int times = 0;
            // When the bag can't pay for every remaining rank, the offer is cut to the whole
            // scrapes it can afford. With 7 items, a cost of 2 and 5 ranks left, 10 > 7 gives
            // needCount 6 and times 3; with 20 items it gives needCount 10 and times 5.
            if (totalCount * m_Infor.CostItemNum > costCount)
            {
                needCount = costCount / m_Infor.CostItemNum * m_Infor.CostItemNum;
                times = costCount / m_Infor.CostItemNum;
            }
            else
            {
                needCount = totalCount * m_Infor.CostItemNum;
                times = totalCount;
            }
            CommonUI.Instance.TipsBox.ShowYesNoTipsBox(new TipsBoxContent(
                                                            SystemTips.GetTipsContent("Activity_PuzzleNotEnoughAllTip", needCount.ToString(), m_ConsumeGoodsString, times.ToString()),
                                                            string.Empty,
                                                            new List<CommonItemInfo>() { commonItemInfo })
                                                    , UseAll, null);
        }

    }

    /// <summary>
    /// Sends a SCRAPE_OP_ALL request for the current page; the result returns through the action
    /// response event.
    /// </summary>
    private void UseAll()
    {
        PlayerActivityScrapeActionReq msg = new PlayerActivityScrapeActionReq();
        msg.activityId = ActivityLogic.Instance.GetActivityData().PuzzleActivityData.ActivityId;
        msg.pageIndex = m_CurPage;
        msg.opKind = EScrapeOp.SCRAPE_OP_ALL;
        ClientNet.SendMessage(msg);
    }
    #endregion

    protected override void PrepareToShow(object uiData)
    {
        base.PrepareToShow(uiData);
        // The shared item detail view is attached here while the window shows and freed in
        // AlreadyHide.
        CommonUI.Instance.ItemDetailView.AttachTo(this.transform);
    }

    protected override void ReadyToShow(object uiData)
    {
        base.ReadyToShow(uiData);
        // The page data arrives asynchronously: the request is sent here, NetWaitControl waits for
        // the open-UI response id, and drawing happens only when the open-UI event reaches
        // OnHandlePlayerActivityScrapeOpenUIRsp.
        PlayerActivityScrapeOpenUIReq msg = new PlayerActivityScrapeOpenUIReq();
        msg.activityId = ActivityLogic.Instance.GetActivityData().GetActivityIdByType(StaticData.ACTIVITY_TYPE.ScrapeLottery);
        ClientNet.SendMessage(msg);
        NetWaitControl.StartWaiting(ProtoID.CMD_PLAYER_ACTIVITY_SCRAPE_OPEN_UI_RSP);
        SystemDescription.HideView();
        // The big icon stays hidden until the first Refresh assigns its sprite.
        m_BigIcon.gameObject.SetActive(false);
    }

    protected override void OnDoEnable()
    {
        base.OnDoEnable();
        // Listeners are added on enable and removed on disable with the same names and handlers,
        // so responses are handled only while the window is enabled.
        EventManager.AddL2UEventListener("L2U_PlayerActivityScrapeOpenUIRsp", OnHandlePlayerActivityScrapeOpenUIRsp);
        EventManager.AddL2UEventListener<int, bool>("L2U_PlayerActivityScrapeActionRsp", OnHandlePlayerActivityScrapeActionRsp);
    }

    protected override void OnDoDisable()
    {
        base.OnDoDisable();
        EventManager.RemoveL2UEventListener("L2U_PlayerActivityScrapeOpenUIRsp", OnHandlePlayerActivityScrapeOpenUIRsp);
        EventManager.RemoveL2UEventListener<int, bool>("L2U_PlayerActivityScrapeActionRsp", OnHandlePlayerActivityScrapeActionRsp);
    }

    protected override void AlreadyHide()
    {
        base.AlreadyHide();
        CommonUI.Instance.ItemDetailView.Free();
    }

    private void OnHandlePlayerActivityScrapeOpenUIRsp()
    {
        PuzzleActivityData data = ActivityLogic.Instance.GetActivityData().PuzzleActivityData;
        m_CurPage = data.FirstPage;
        // The page arrows are shown only when more than one page exists.
        m_LeftButton.SetActive(data.GetCount() > 1);
        m_RightButton.SetActive(data.GetCount() > 1);
        Refresh(data.GetDataByPage(m_CurPage));
    }

    private void OnHandlePlayerActivityScrapeActionRsp(int page, bool reward)
    {
        // Responses for other pages are ignored; only the page on screen is redrawn and can open
        // the reward box.
        if (page == m_CurPage)
        {
            ScrapePageData data = ActivityLogic.Instance.GetActivityData().PuzzleActivityData.GetDataByPage(m_CurPage);
            Refresh(data);
            if (reward) GetReward();
        }
    }

    /// <summary>
    /// Stores the page as m_Infor, then updates the button state, cost colour and count, title,
    /// cost name, pieces, cost item icon and big icon in that order.
    /// </summary>
    private void Refresh(ScrapePageData infor)
    {
        string name = string.Empty;
        m_Infor = infor;
        // With every rank scraped, use-all is disabled and the count turns white. Otherwise the
        // count is green when the bag holds at least one scrape's cost and red when it does not.
        if (m_Infor.alreadyScrapeRankeIndex.Count >= m_Infor.RankNum)
        {
            m_UseAllButton.interactable = false;
            m_ConsumeGoodsQuantity.color = new Color(1, 1, 1);
        }
        else
        {
            m_UseAllButton.interactable = true;
            if (ItemBagLogic.Instance.GetItemCount(m_Infor.CostItemId) >= m_Infor.CostItemNum)
            {
                m_ConsumeGoodsQuantity.color = new Color(0, 1, 0);
            }
            else
            {
                m_ConsumeGoodsQuantity.color = new Color(1, 0, 0);
            }
        }

        // e.g. 3 in the bag against a cost of 2 per scrape shows "3/2".
        m_ConsumeGoodsQuantity.text = ItemBagLogic.Instance.GetItemCount(infor.CostItemId) + "/" + infor.CostItemNum;
        // The title names only the first reward. Its name comes from ItemStaticData, falls back to
        // the Res of SpecialItemResStaticData, or is left empty with an error log.
        ItemStaticData itemData = GlobalFunc.GetStaticDataById<ItemStaticData>(infor.reward[0].ItemId);
        if (itemData != null)
        {
            name = itemData.Name;
        }
        else
        {
            SpecialItemResStaticData rData = GlobalFunc.GetStaticDataById<SpecialItemResStaticData>(infor.reward[0].ItemId);
            if (rData == null)
            {
                Debug.LogError("Cannot find reward Item.Itemid = " + infor.reward[0].ItemId);
                name = string.Empty;
            }
            else
            {
                name = rData.Res;
            }
        }
        m_Title.text = SystemTips.GetTipsContent("Activity_PuzzleRewardLable")+" "+m_CurPage + ":" + name;

        // The cost item name uses the same lookup order as the reward name.
        ItemStaticData consumeData = GlobalFunc.GetStaticDataById<ItemStaticData>(infor.CostItemId);
        if (consumeData != null)
        {
            m_ConsumeGoodsString = consumeData.Name;
        }
        else
        {
            SpecialItemResStaticData gData = GlobalFunc.GetStaticDataById<SpecialItemResStaticData>(infor.CostItemId);
            if (gData == null)
            {
                Debug.LogError("Cannot find CostItem.CostItemId = " + infor.CostItemId);
                m_ConsumeGoodsString = string.Empty;
            }
            else
            {
                m_ConsumeGoodsString = gData.Res;
            }
        }
        m_ConsumeGoodsName.text = m_ConsumeGoodsString+"*"+ infor.CostItemNum;
        // Pieces are redrawn here, so a pending m_EraseIconId is used up by this call.
        ReFreshPieces(infor.alreadyScrapeRankeIndex, infor.RankNum);
        m_ItemBase.InitItem(m_Infor.CostItemId, true, true);
        m_ItemBase.SetViewVisible(true);

        // GetSpriteByName matches the name against m_BigSprites and returns null when none
        // matches.
        m_BigIcon.sprite = GetSpriteByName(m_Infor.BigIconName);
        if (!m_BigIcon.gameObject.activeSelf) m_BigIcon.gameObject.SetActive(true);
	}

    private Sprite GetSpriteByName(string spriteName)
    {
        if (m_BigSprites != null)
        {
            for (int i = 0; i < m_BigSprites.Length; i++)
            {
                if (spriteName == m_BigSprites[i].name)
                {
                    return m_BigSprites[i];
                }
            }
        }
        return null;
    }

    private void ReFreshPieces(HashSet<int> pieceSet, int totalCount)
    {
        // Example: totalCount 6 gives 6*2/3 = 4 in integer arithmetic, sqrt 2, so rankCount 2 and
        // heightCount 3; pieces are square, each one parent width divided by heightCount.
        int rankCount = Mathf.CeilToInt(Mathf.Sqrt(totalCount * 2 / 3)); //原图是2/3*3/2的，所以将拼图的宽高比矫正到和原图一样
        int heightCount = totalCount / rankCount;

        float width = m_ParentIcon.sizeDelta.x / heightCount;

        for (int i = 0; i < totalCount; i++)
        {
            PuzzlePiece piece;
            if (i < m_PieceList.Count)
            {
                piece = m_PieceList[i];
            }
            else
            {
                GameObject go = Instantiate(m_PiecePre) as GameObject;
                go.transform.SetParent(m_ParentIcon);
                PuzzlePiece pz = go.GetComponent<PuzzlePiece>();
                m_PieceList.Add(pz);
                piece = pz;
            }
            piece.Init(i, OnClickPiece);
            RectTransform rect = piece.GetComponent<RectTransform>();
            rect.localScale = Vector3.one;
            rect.sizeDelta = new Vector2(width, width);
            // heightCount acts as the number of pieces per row: i % heightCount is the column and
            // i / heightCount is the row, with rows going down through negative y. With
            // heightCount 3, piece 4 sits at column 1, row 1.
            int indexX = i % heightCount;
            float x = width * indexX;
            int indexY = i / heightCount;
            float y = -width * indexY;
            rect.anchoredPosition3D = new Vector3(x, y, 0);

            // Scraped pieces are hidden, while the piece just clicked plays its erase animation
            // and hides itself at the end. Unscraped pieces are shown, which re-enables reused
            // ones.
            if (pieceSet.Contains(i))
            {
                if (i == m_EraseIconId)
                {
                    piece.Erase();
                    m_EraseIconId = -1;
                }
                else
                {
                    piece.gameObject.SetActive(false);
                }
            }
            else
            {
                piece.gameObject.SetActive(true);
            }
        }

        // Pooled pieces beyond this page's count are hidden rather than destroyed, so a larger
        // page can reuse them.
        if (m_PieceList.Count > totalCount)
        {
            for (int i = totalCount; i < m_PieceList.Count; i++)
            {
                m_PieceList[i].gameObject.SetActive(false);
            }
        }
    }

    private void GetReward()
    {
        // Reads the page data again at m_CurPage and shows its full reward list.
        ScrapePageData task = ActivityLogic.Instance.GetActivityData().PuzzleActivityData.GetDataByPage(m_CurPage);
        m_RewardBox.ShowBox(task.reward);
    }

    private void OnClickPiece(int id)
    {
        CommonItemInfo commonItemInfo = new CommonItemInfo();
        commonItemInfo.ItemId = m_Infor.CostItemId;
        // The clicked id is recorded before the cost check, so it stays set until a later refresh
        // shows that piece as scraped.
        m_EraseIconId = id;
        if (ItemBagLogic.Instance.GetItemCount(m_Infor.CostItemId) < m_Infor.CostItemNum)
        {
            // The missing amount is the cost per scrape minus the bag count, e.g. a cost of 2 with
            // 1 in the bag gives 1.
            int needCount = m_Infor.CostItemNum - ItemBagLogic.Instance.GetItemCount(m_Infor.CostItemId);
            CommonUI.Instance.TipsBox.ShowOKTipsBox(
                new TipsBoxContent(
                                    SystemTips.GetTipsContent("Activity_PuzzleNotEnoughTip", needCount.ToString(), m_ConsumeGoodsString), string.Empty,
                                    new List<CommonItemInfo>() { commonItemInfo }
                                    )
                                  );
        }
        else
        {
            // Requests a single scrape at position id; the piece is erased only when the action
            // response arrives and Refresh finds it in the scraped set.
            PlayerActivityScrapeActionReq msg = new PlayerActivityScrapeActionReq();
            msg.activityId = ActivityLogic.Instance.GetActivityData().PuzzleActivityData.ActivityId;
            msg.pageIndex = m_CurPage;
            msg.opKind = EScrapeOp.SCRAPE_OP_ONE;
            msg.opPos = id;
            ClientNet.SendMessage(msg);
        }
    }
}
