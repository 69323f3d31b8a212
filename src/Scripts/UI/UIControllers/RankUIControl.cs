/*
 * Drives the ranking window. Each period or category toggle records the chosen period and rank
 * type and sends a rank-list request, and the response handler redraws only if that request still
 * matches the current choice. A redraw reads the list from RankLogic, reuses row items from three
 * pools keyed by row type, fills in the player's own rank digits and trend arrow, and selects the
 * first entry. Selecting an entry shows its character models, either from local player or couple
 * data or through a multi-attribute request whose reply is matched against m_CurPlayerId and
 * m_CurFemalePlayerId. ReadyToShow attaches handlers and loads animations, and AlreadyHide undoes
 * all of it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Protocols;
using System;

public class RankUIControl : UIWindow
{
    //排行列表View
    [SerializeField]
    RankListView m_RankListView = null;
    //排行Item的父容器
    [SerializeField]
    RectTransform m_RankItemParent = null;
    //排行Item的预设
    [SerializeField]
    GameObject m_PreRankItem = null;
    //情侣排行Item的预设
    [SerializeField]
    GameObject m_PreRankCoupleItem = null;
    //贡献榜Item的预设
    [SerializeField]
    GameObject m_PreRankContributeItem = null;
    //自己排行没有上榜的图片提示
    [SerializeField]
    Image m_ImgRankSelfTips = null;
    //粉色小提示框
    [SerializeField]
    Text m_TxtTips = null;
    //数值表述
    [SerializeField]
    Text m_TxtValueDes = null;
    //名次的图片资源
    [SerializeField]
    Sprite[] m_SprRanks = null;
    //数值数字图片资源
    [SerializeField]
    Sprite[] m_SprNums = null;
    //自己的排名容器
    [SerializeField]
    GameObject m_SelfRankGO = null;
    //自己的排名数字
    [SerializeField]
    Image[] m_ImgTxtRank = null;
    //自己排名的升降情况
    [SerializeField]
    Image m_ImgRankChange = null;
    /// <summary>
    /// Trend sprites, picked by the sign of RankInfoGroup.m_MyTrend in ShowRankData: index 2 for a
    /// positive trend, 0 for a negative one and 1 for no change.
    /// </summary>
    [SerializeField]
    Sprite[] m_RankChangeSprs = null;
    //自己的数值
    [SerializeField]
    Text m_TxtSelfKeyValue = null;
    //自己的数值表述
    [SerializeField]
    Text m_TxtSelfValueDes = null;
    //数值小于最低限制时提示
    [SerializeField]
    Text m_TxtSelfRankMin = null;
    //本周Toggle
    [SerializeField]
    Toggle m_ToggleThisWeek = null;
    //累计消费的Toggle
    [SerializeField]
    Toggle m_ToggleConsume = null;
    //角色展示界面
    [SerializeField]
    RankModelView m_RankModelView = null;
    //冠军图标
    [SerializeField]
    Image m_ImgRankFirst = null;
    //查看服装按钮
    [SerializeField]
    GameObject m_BtnShowCloth = null;

    //截图分享控件
    [SerializeField]
    GameObject m_ScreenShotPrefab = null;
    /// <summary>
    /// Created from m_ScreenShotPrefab on the first OnDoEnable and reused on later enables; it is
    /// null until then.
    /// </summary>
    CaptureScreenShotElem m_CaptureScreenShotToShareElem = null;

    //排行列表
    List<RankBaseItem> m_RankItemList = new List<RankBaseItem>();
    //排行列表池
    List<RankBaseItem> m_RankItemPool = new List<RankBaseItem>();
    //情侣排行榜列表池
    List<RankCoupleItem> m_RankCoupleItemPool = new List<RankCoupleItem>();
    //贡献排行榜列表池
    List<RankContributeItem> m_RankContributeItemPool = new List<RankContributeItem>();
    //当前排行类型
    RANK_TYPE m_CurRankType = RANK_TYPE.EXP;
    //当前排行的时间段
    RANK_PERIOD_TYPE m_CurRankTimeType = RANK_PERIOD_TYPE.CURRWEEK;
    //是否初始化了
    bool m_Inited = false;
    //当前请求排行显示的角色Id
    ulong m_CurPlayerId = 0;
    //情侣排行数据中，女性的角色Id
    ulong m_CurFemalePlayerId = 0;

    /// <summary>
    /// 返回排名图片
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public Sprite GetRankSprite(int index)
    {
        // Ranks are 1-based: rank 1 maps to m_SprRanks[0] and rank 3 to m_SprRanks[2]. Ranks above
        // 3 have no medal sprite, so the caller gets null and an error is logged.
        if (index <= 3)
        {
            return m_SprRanks[index - 1];
        }

        Debug.LogError("index is not available: " + index);
        return null;
    }

    /// <summary>
    /// 获得排名数字
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public Sprite GetRankNumSpr(int index)
    {
        // The index is a single decimal digit used directly as the sprite slot, e.g. digit 7
        // returns m_SprNums[7]. ShowRankData passes in the tens and ones digits of the player's
        // rank.
        if (index < 10)
        {
            return m_SprNums[index];
        }
        Debug.LogError("index is not available: " + index);
        return null;
    }

    /// <summary>
    /// Runs when the window closes and reverses ReadyToShow: it detaches the same two network
    /// responses and the model-view event, unregisters or frees the shared CommonUI panels,
    /// releases the animations, and destroys every rank row, live or pooled.
    /// </summary>
    protected override void AlreadyHide()
    {
        //Free resources, detach events
        DetachUIMsgProcessor((ushort)ProtoID.CMD_GET_RANK_RSP);
        DetachUIMsgProcessor((ushort)ProtoID.CMD_PLAYER_GET_MULTI_ATTR_RSP);
        EventManager.RemoveU2UEventListener<bool>("U2U_Rank_ChangeModelViewState", SetRawImageState);
		CommonUI.Instance.PersonalBoard.UnRegisterAttach(transform);
		CommonUI.Instance.WishView.UnRegisterAttach(transform);
        CommonUI.Instance.OperatePanel.UnRegisterAttach(transform);
        CommonUI.Instance.ItemDetailView.Free();
        CommonUI.Instance.ClothView.Free();
        CommonUI.Instance.ChangeRemarkName.Free();
        // With m_Inited false, the OnToggle handlers ignore the toggle changes that the next
        // ReadyToShow makes before it sends its own request.
        m_Inited = false;

        AnimationLoader.ReleasePersonalBoardAni();
        AnimationLoader.ReleasePersonlAllStandAni();

        m_RankModelView.RemoveModels();
        ReleaseRankItems();
    }

    /// <summary>
    /// 将列表中的Item都清空
    /// </summary>
    private void ReleaseRankItems()
    {
        // Items are destroyed here rather than pooled because the window is closing. The pools are
        // emptied too, so a reopened window instantiates fresh rows.
        while (m_RankItemList.Count > 0)
        {
            RankBaseItem temp = m_RankItemList[0];
            m_RankItemList.RemoveAt(0);
            Destroy(temp.gameObject);
        }

        while (m_RankItemPool.Count > 0)
        {
            RankBaseItem temp = m_RankItemPool[0];
            m_RankItemPool.RemoveAt(0);
            Destroy(temp.gameObject);
        }
        while (m_RankCoupleItemPool.Count > 0)
        {
            RankBaseItem temp = m_RankCoupleItemPool[0];
            m_RankCoupleItemPool.RemoveAt(0);
            Destroy(temp.gameObject);
        }
        while (m_RankContributeItemPool.Count > 0)
        {
            RankBaseItem temp = m_RankContributeItemPool[0];
            m_RankContributeItemPool.RemoveAt(0);
            Destroy(temp.gameObject);
        }
    }
    protected override void ReadyToShow(object uiData)
    {
        // The window stays in Waiting until HandleGetRankRSP receives the first rank response and
        // switches it to Ready.
        ChangeUIState(EUIState.Waiting);
        //Attach events
		AttachUIMsgProcessor((ushort)ProtoID.CMD_GET_RANK_RSP, HandleGetRankRSP);
        AttachUIMsgProcessor((ushort)ProtoID.CMD_PLAYER_GET_MULTI_ATTR_RSP, HandleGetMultiAttrRSP);
        EventManager.AddU2UEventListener<bool>("U2U_Rank_ChangeModelViewState", SetRawImageState);
		CommonUI.Instance.PersonalBoard.RegisterAttach(transform);
		CommonUI.Instance.WishView.RegisterAttach(transform);
        CommonUI.Instance.OperatePanel.RegisterAttach(transform);
        CommonUI.Instance.ItemDetailView.AttachTo(UICanvas.transform, true);
        CommonUI.Instance.ClothView.AttachTo(UICanvas.transform, false);
        CommonUI.Instance.ChangeRemarkName.AttachTo(UICanvas.transform, false);

        //针对切换排行信息时，显示本周排行时，这些内容仍然在显示
        m_SelfRankGO.gameObject.SetActive(false);
        // These toggles are set while m_Inited is still false, so the OnToggle handlers' guard
        // sends no request for them. The single explicit request below then asks for this week's
        // consumption ranking, which matches the toggles.
        m_ToggleThisWeek.isOn = true;
        m_ToggleConsume.isOn = true;
        GetRankListFromServer(RANK_PERIOD_TYPE.CURRWEEK, RANK_TYPE.CONSUME);
        m_Inited = true;
        // This loading overlay is hidden at the end of PrepareAniResource, after both animation
        // sets have loaded.
        LoadingControl.ShowLoading(true);
        StartCoroutine(PrepareAniResource());
    }

    /// <summary>
    /// Builds character models from a multi-attribute reply to a request sent by
    /// OnClickShowModelView. useType 1 means a single player and useType 2 a couple. The request
    /// echoed in the reply is compared with m_CurPlayerId (and m_CurFemalePlayerId), so a reply for
    /// an entry the user has since clicked away from is dropped.
    /// </summary>
    private void HandleGetMultiAttrRSP(Protocol netMsg)
    {
        GetMultiPlayerAttrRsp rsp = netMsg.GetBody() as GetMultiPlayerAttrRsp;
        if (rsp == null)
        {
            return;
        }

        if (rsp.errorCode == Protocols.Error.ErrorID.Success)
        {
            if (rsp.req.useType == 1)
            {
                if (rsp.req.listPlayerId != null && rsp.req.listPlayerId.Count == 1)
                {
                    if (rsp.req.listPlayerId[0] == m_CurPlayerId)
                    {
                        PlayerAttrData tData = new PlayerAttrData();
                        PlayerAttrClientNtf tAttrNty = null;
                        if (rsp.dictPlayerAttr.TryGetValue(m_CurPlayerId, out tAttrNty))
                        {
                            tAttrNty.Decode();
                            tData.Merge(tAttrNty.AttrsDict);

                            tData.SetRoleId(m_CurPlayerId);
                            m_RankModelView.ShowModels(tData, null);
                        }
                    }
                }
            }
            else if (rsp.req.useType == 2)
            {
                if (rsp.req.listPlayerId != null && rsp.req.listPlayerId.Count == 2)
                {
                    // OnClickShowModelView lists the male id first and the female id second, so
                    // the ids are compared in that order.
                    if (rsp.req.listPlayerId[0] == m_CurPlayerId && rsp.req.listPlayerId[1] == m_CurFemalePlayerId)
                    {
                        PlayerAttrData tData = new PlayerAttrData();
                        PlayerAttrData tDataFemale = new PlayerAttrData();
                        PlayerAttrClientNtf tAttrNty = null;
                        if (rsp.dictPlayerAttr.TryGetValue(m_CurPlayerId, out tAttrNty))
                        {
                            tAttrNty.Decode();
                            tData.Merge(tAttrNty.AttrsDict);

                            tData.SetRoleId(m_CurPlayerId);
                        }
                        PlayerAttrClientNtf tAttrNtyFemale = null;
                        if (rsp.dictPlayerAttr.TryGetValue(m_CurFemalePlayerId, out tAttrNtyFemale))
                        {

                            tAttrNtyFemale.Decode();
                            tDataFemale.Merge(tAttrNtyFemale.AttrsDict);

                            tDataFemale.SetRoleId(m_CurFemalePlayerId);
                        }
                        // Models appear only when both partners' attributes were found. If either
                        // id is absent from dictPlayerAttr, nothing is shown.
                        if (tAttrNty != null && tAttrNtyFemale != null)
                        {
                            m_RankModelView.ShowModels(tData, tDataFemale);
                        }
                    }
                }
            }            
        }
        else
        {
            // On any error code, the matching system tip appears in an OK box and no model is
            // shown.
            TipsBoxContent tips_content = new TipsBoxContent(SystemTips.GetTipsContent(rsp.errorCode.ToString()), string.Empty, null);
            CommonUI.Instance.TipsBox.ShowOKTipsBox(tips_content, null, false);
        }
    }

    private void HandleGetRankRSP(Protocol netMsg) 
    {
        GetRankListRsp rsp = netMsg.GetBody() as GetRankListRsp;
        if (rsp != null)
        {
            // Any rank response, an error included, ends the Waiting state entered in ReadyToShow.
            if (UIState != EUIState.Ready)
            {
                ChangeUIState(EUIState.Ready);
            }

            if (rsp.errorCode != Protocols.Error.ErrorID.Success)
            {
                TipsBoxContent tips_content = new TipsBoxContent(SystemTips.GetTipsContent(rsp.errorCode.ToString()), string.Empty, null);
                CommonUI.Instance.TipsBox.ShowOKTipsBox(tips_content, null, false);
                return;
            }

            // ShowRankData reads the data from RankLogic, not from this response. The period and
            // type check skips redraws for requests that have been superseded, e.g. a late
            // this-week reply that arrives after the user switched to last week.
            if (m_CurRankTimeType == ((RANK_PERIOD_TYPE)rsp.req.period) && m_CurRankType == ((RANK_TYPE)rsp.req.type))
            {
                ShowRankData(m_CurRankTimeType, m_CurRankType);
            }
        }
    }

    /// <summary>
    /// 设置模型的管理器是否活跃
    /// </summary>
    /// <param name="isActive"></param>
    private void SetRawImageState(bool isActive)
    {
        m_RankModelView.SetRawImageState(isActive);
    }
    /// <summary>
    ///  从服务器获得排行信息
    /// </summary>
    /// <param name="periodType"></param>
    /// <param name="type"></param>
    public void GetRankListFromServer(RANK_PERIOD_TYPE periodType, RANK_TYPE type)
    {
        // The choice is recorded before sending so that HandleGetRankRSP can tell whether a reply
        // is for the current selection.
        m_CurRankType = type;
        m_CurRankTimeType = periodType;
        GetRankListReq req = new GetRankListReq();
        req.type = (int)type;
        req.period = (int)periodType;
        ClientNet.SendMessage(req);
    }

    /// <summary>
    /// Each MoveNext runs the loader one step, and this coroutine then waits one frame. The values
    /// the loaders yield are not handed to Unity, so no step waits on them.
    /// </summary>
    private IEnumerator PrepareAniResource()
    {
        IEnumerator itor = AnimationLoader.LoadPersonalBoardAni();
        while (itor.MoveNext())
        {
            yield return null;
        }

        itor = AnimationLoader.LoadPersonlAllStandAni();
        while (itor.MoveNext())
        {
            yield return null;
        }

        LoadingControl.ShowLoading(false);
    }

    /// <summary>
    /// 获得结果数据
    /// </summary>
    /// <param name="timeType"></param>
    /// <param name="rankType"></param>
    private void ShowRankData(RANK_PERIOD_TYPE timeType, RANK_TYPE rankType)
    {
        // The choice is recorded again so that later toggle requests keep this period and type.
        m_CurRankType = rankType;
        m_CurRankTimeType = timeType;
        // Previous rows go back into their pools before new ones are taken, so switching
        // categories reuses row objects instead of instantiating new ones.
        HideRankItems();

        //先清空模型
        m_RankModelView.RemoveModels();
        // Returns null when no data is held for this period and type; the final else branch below
        // handles that case.
        RankInfoGroup group = RankLogic.Instance.GetRankList(timeType,rankType);
        //排行项创建时给予角色列表
        if (group != null)
        {
            //创建排行项列表
            List<RankBaseItem> rankItems = new List<RankBaseItem>();
            //创建排行项
            for (int i = 0; i < group.m_RankList.Count; i++)
            {
                // Creates one row per rank entry, from the prefab that matches rankType.
                // m_RankItemList keeps them so HideRankItems and the selection highlighting can
                // reach them later.
                var item = CreateRankItem(rankType);
                m_RankItemList.Add(item);
                rankItems.Add(item);
            }
            //将角色信息列表给角色列表进行刷新
            m_RankListView.RefreshData(group.m_RankList, rankItems);

            //排行第一的角色的数据用于展示
            if (group.m_RankList.Count > 0)
            {
                // Selecting the first entry loads its models and highlights its row. The champion
                // icon is shown only if that entry's RankID is 1.
                OnClickShowModelView(group.m_RankList[0]);
                m_BtnShowCloth.gameObject.SetActive(true);
            }
            else
            {
                // An empty list has no entry to show, so the champion icon and the clothing button
                // are hidden.
                m_ImgRankFirst.gameObject.SetActive(false);
                m_BtnShowCloth.gameObject.SetActive(false);
            }
            m_TxtSelfRankMin.gameObject.SetActive(false);
            // An m_SelfRankId of 0 or less means the player is not on the list, and only the
            // not-ranked image is shown.
            if (group.m_SelfRankId > 0)
            {
                // The rank is drawn as two digit images. For rank 37, tenNum is 3 and singleNum is
                // 7. For rank 5, tenNum is 0, so the tens image is hidden and only 5 appears.
                int tenNum = ((int)group.m_SelfRankId / 10) % 10;
                m_ImgTxtRank[0].gameObject.SetActive(tenNum == 0 ? false : true);
                m_ImgTxtRank[0].sprite = GetRankNumSpr(tenNum);
                int singleNum = group.m_SelfRankId % 10;
                m_ImgTxtRank[1].gameObject.SetActive(true);
                m_ImgTxtRank[1].sprite = GetRankNumSpr(singleNum);

                //箭头情况
                if (group.m_MyTrend > 0)
                {
                    // A positive trend uses sprite 2 and a negative one uses sprite 0, both white
                    // at 18 by 21.
                    m_ImgRankChange.sprite = m_RankChangeSprs[2];
                    m_ImgRankChange.color = Color.white;
                    m_ImgRankChange.type = Image.Type.Simple;
                    m_ImgRankChange.GetComponent<LayoutElement>().preferredWidth = 18;
                    m_ImgRankChange.GetComponent<LayoutElement>().preferredHeight = 21;
                }
                else if(group.m_MyTrend < 0)
                {
                    m_ImgRankChange.sprite = m_RankChangeSprs[0];
                    m_ImgRankChange.color = Color.white;
                    m_ImgRankChange.type = Image.Type.Simple;
                    m_ImgRankChange.GetComponent<LayoutElement>().preferredWidth = 18;
                    m_ImgRankChange.GetComponent<LayoutElement>().preferredHeight = 21;
                }
                else
                {
                    // No change uses sprite 1, grey and sliced, drawn as an 18 by 5 bar.
                    m_ImgRankChange.sprite = m_RankChangeSprs[1];
                    m_ImgRankChange.color = new Color32(201, 201, 201, 255);
                    m_ImgRankChange.type = Image.Type.Sliced;
                    m_ImgRankChange.GetComponent<LayoutElement>().preferredWidth = 18;
                    m_ImgRankChange.GetComponent<LayoutElement>().preferredHeight = 5;
                }

                m_TxtSelfKeyValue.text = group.m_SelfValue.ToString();
                m_ImgRankSelfTips.gameObject.SetActive(group.m_SelfRankId > 0 ? false : true);
                m_SelfRankGO.gameObject.SetActive(true);
            }
            else
            {
                m_SelfRankGO.gameObject.SetActive(false);
                m_ImgRankSelfTips.gameObject.SetActive(true);
            }
        }
        else
        {
            // When there is no group for this period and type, both the self-rank block and the
            // not-ranked image are hidden.
            m_SelfRankGO.gameObject.SetActive(false);
            m_ImgRankSelfTips.gameObject.SetActive(false);
        }

        // The description key is built from the enum name, e.g. RANK_TYPE.CONSUME looks up
        // Rank_SlefDes_CONSUME.
        string tip = SystemTips.GetTipsContent("Rank_SlefDes_" + rankType.ToString());
        m_TxtSelfValueDes.text = tip;
        // The column header uses the same text without its last character, so a tip of length n
        // gives its first n-1 characters.
        m_TxtValueDes.text = tip.Substring(0, tip.Length - 1);

        // The pink tip and the trend arrow are shown only for the current week; the last-week and
        // total views hide them.
        m_TxtTips.gameObject.SetActive(timeType == RANK_PERIOD_TYPE.CURRWEEK);
        m_ImgRankChange.gameObject.SetActive(timeType == RANK_PERIOD_TYPE.CURRWEEK);
    }

    /// <summary>
    /// 隐藏排行列表
    /// </summary>
    private void HideRankItems()
    {
        // Each row goes back to the pool that matches its runtime type, so CreateRankItem can
        // reuse it for the same kind of ranking. Null entries are removed from the list and not
        // pooled.
        while (m_RankItemList.Count > 0)
        {
            RankBaseItem preItem = m_RankItemList[0];
            m_RankItemList.RemoveAt(0);
            if (preItem != null)
            {
                if (preItem is RankCoupleItem)
                {
                    m_RankCoupleItemPool.Add(preItem as RankCoupleItem);
                }
                else if (preItem is RankContributeItem)
                {
                    m_RankContributeItemPool.Add(preItem as RankContributeItem);
                }
                else
                {
                    m_RankItemPool.Add(preItem);
                }

                // Pooled rows are only hidden, not destroyed; ReleaseRankItems destroys them when
                // the window closes.
                preItem.HideSelf();
            }
        }
    }

    /// <summary>
    /// 创建一个RankItem
    /// </summary>
    /// <returns></returns>
    private RankBaseItem CreateRankItem(RANK_TYPE type)
    {
        RankBaseItem rankItem = null;
        // Couple and contribution rankings have their own prefabs and pools. Every other rank type
        // shares m_PreRankItem and m_RankItemPool.
        if (type == RANK_TYPE.COUPLE)
        {
            if (m_RankCoupleItemPool.Count > 0)
            {
                rankItem = m_RankCoupleItemPool[0];
                m_RankCoupleItemPool.RemoveAt(0);
            }
            else
            {
                // A new row is instantiated only when the matching pool is empty. InitTemplate is
                // called once per new row, with m_RankItemParent and this controller.
                GameObject tempObj = Instantiate(m_PreRankCoupleItem) as GameObject;
                rankItem = tempObj.GetComponent<RankCoupleItem>();
                rankItem.InitTemplate(m_RankItemParent, this);
            }
        }
        else if (type == RANK_TYPE.CONTRIBUTE)
        {
            if (m_RankContributeItemPool.Count > 0)
            {
                rankItem = m_RankContributeItemPool[0];
                m_RankContributeItemPool.RemoveAt(0);
            }
            else
            {
                GameObject tempObj = Instantiate(m_PreRankContributeItem) as GameObject;
                rankItem = tempObj.GetComponent<RankContributeItem>();
                rankItem.InitTemplate(m_RankItemParent, this);
            }
        }
        else
        {
            if (m_RankItemPool.Count > 0)
            {
                rankItem = m_RankItemPool[0];
                m_RankItemPool.RemoveAt(0);
            }
            else
            {
                GameObject tempObj = Instantiate(m_PreRankItem) as GameObject;
                rankItem = tempObj.GetComponent<RankBaseItem>();
                rankItem.InitTemplate(m_RankItemParent, this);
            }
        }

        return rankItem;
    }

    #region 显示主角的个人元素
    protected override void OnDoEnable()
    {
        // The screenshot element is created only on the first enable; later enables reuse it.
        if (m_CaptureScreenShotToShareElem == null)
        {
            m_CaptureScreenShotToShareElem = (Instantiate(m_ScreenShotPrefab) as GameObject).GetComponent<CaptureScreenShotElem>();

            RectTransform shotTransform = m_CaptureScreenShotToShareElem.GetComponent<RectTransform>();
            // Parented to the window and stretched to fill it: zero offsets on both corners make
            // its rect match the parent's.
            shotTransform.transform.SetParent(transform);
            shotTransform.localScale = Vector3.one;
            shotTransform.anchoredPosition3D = Vector3.zero;
            shotTransform.offsetMin = Vector2.zero;
            shotTransform.offsetMax = Vector2.zero;
        }

        // Visibility follows the server's share switch on every enable, so a changed setting takes
        // effect the next time the window is enabled.
        m_CaptureScreenShotToShareElem.gameObject.SetActive(ServerSetting.SwitchSetting.shareSetting);
        m_CaptureScreenShotToShareElem.InitType(EPlayerShareType.Rank);
    }
    protected override void OnDoDisable()
    {
        // Models are cleared whenever the window is disabled; the next selection loads them again.
        m_RankModelView.RemoveModels();
    }
    #endregion

    #region 按钮点击事件
    /// <summary>
    /// 排行数值模型数据
    /// </summary>
    /// <param name="info"></param>
    public void OnClickShowModelView(RankBaseInfo info)
    {
        // Shows the models for a clicked entry and marks it as selected, both in RankLogic's list
        // and on the live rows.
        if (info.RankType == RANK_TYPE.COUPLE)
        {
            RankCoupleInfo rankCouple = info as RankCoupleInfo;
            m_RankModelView.RemoveModels();
            // Both ids are stored before any request is sent, so HandleGetMultiAttrRSP can match
            // the reply.
            m_CurFemalePlayerId = rankCouple.FemalePlayerID;
            m_CurPlayerId = rankCouple.PlayerID;

            // If the entry is the player's own couple, the locally held couple data is shown at
            // once and no request is sent.
            if (CoupleLogic.Instance.MyCoupleData != null && CoupleLogic.Instance.MyCoupleData.GetCoupleData() != null
                && rankCouple.CoupleId == CoupleLogic.Instance.MyCoupleData.GetCoupleData().CoupleId)
            {
                m_RankModelView.ShowModels(CoupleLogic.Instance.MyCoupleData.GetCoupleData().MaleAttrData, CoupleLogic.Instance.MyCoupleData.GetCoupleData().FemaleAttrData);
            }
            else
            {
                var rankCoupleReq = new GetMultiPlayerAttrReq();
                List<ulong> listPlayerId = new List<ulong>();
                listPlayerId.Add(rankCouple.PlayerID);
                listPlayerId.Add(rankCouple.FemalePlayerID);
                rankCoupleReq.listPlayerId = listPlayerId;
                // useType 2 tells HandleGetMultiAttrRSP to expect the male id and then the female
                // id, and to show both models.
                rankCoupleReq.useType = 2;
                ClientNet.SendMessage(rankCoupleReq);
            }
        }
        else
        {
            m_RankModelView.RemoveModels();
            m_CurPlayerId = info.PlayerID;

            // The player's own entry uses the local attribute data; any other player is fetched
            // with a useType 1 request.
            if (info.PlayerID == GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId)
            {
                m_RankModelView.ShowModels(GamePlayer.MainPlayer.PlayerAttr.AttrData, null);
            }
            else
            {
                var rankPlayerReq = new GetMultiPlayerAttrReq();
                List<ulong> listPlayerId = new List<ulong>();
                listPlayerId.Add(info.PlayerID);
                rankPlayerReq.listPlayerId = listPlayerId;
                rankPlayerReq.useType = 1;
                ClientNet.SendMessage(rankPlayerReq);
            }            
        }

        // Sets HasSelected on every entry of the cached list, so only entries whose RankID equals
        // the clicked one are true.
        RankInfoGroup group = RankLogic.Instance.GetRankList(info.RankPeriodType, info.RankType);
        if (group != null)
        {
            for (int i = 0; i < group.m_RankList.Count; i++)
            {
                group.m_RankList[i].HasSelected = info.RankID == group.m_RankList[i].RankID;
            }
        }
        // Only rows whose RankId equals the clicked RankID show the selection image; all other
        // rows have it cleared.
        for (int i = 0; i < m_RankItemList.Count; i++)
        {
            if (info.RankID == m_RankItemList[i].RankId)
            {
                m_RankItemList[i].ChangeSelectImgState(true);
            }
            else
            {
                m_RankItemList[i].ChangeSelectImgState(false);
            }
        }

        m_ImgRankFirst.gameObject.SetActive(info.RankID == 1);
    }
    /// <summary>
    /// 点击关闭
    /// </summary>
    public void OnCloseRank()
    {
        // The world camera is reset only when the current scene has a WorldScene component; the
        // ranking window is hidden either way.
        WorldScene tempWorld = MSceneBehaviour.Current.GetComponent<WorldScene>();
        if (tempWorld != null)
        {
            tempWorld.ResetCamera(EWndID.UI_World, true);
        }
        UIManager.HideUI(EWndID.UI_Rank);
    }
    /// <summary>
    /// 查看本周
    /// </summary>
    /// <param name="isOn"></param>
    public void OnToggleThisWeek(bool isOn)
    {
        // A toggle's handler also runs when it turns off. Only isOn true sends a request, and no
        // request is sent before ReadyToShow sets m_Inited.
        if (isOn && m_Inited)
        {
            //Req ThisWeek
            m_CurRankTimeType = RANK_PERIOD_TYPE.CURRWEEK;
            GetRankListFromServer(m_CurRankTimeType, m_CurRankType);
        }
    }
    /// <summary>
    /// 点击了上周排行
    /// </summary>
    /// <param name="isOn"></param>
    public void OnToggleLastWeek(bool isOn)
    {
        // Period toggles change the period and keep the current rank type, e.g. switching to last
        // week while viewing couples requests last week's couple list.
        if (isOn && m_Inited)
        {
            //Req LastWeek
            m_CurRankTimeType = RANK_PERIOD_TYPE.LASTWEEK; 
            GetRankListFromServer(m_CurRankTimeType, m_CurRankType);
        }
    }
    /// <summary>
    /// 点击了累计排行
    /// </summary>
    /// <param name="isOn"></param>
    public void OnToggleTotal(bool isOn)
    {
        // TOTAL is another period, so ShowRankData keeps the trend arrow and the pink tip hidden
        // for it.
        if (isOn && m_Inited)
        {
            //Req Total
            m_CurRankTimeType = RANK_PERIOD_TYPE.TOTAL;
            GetRankListFromServer(m_CurRankTimeType, m_CurRankType);
        }
    }
    /// <summary>
    /// 点击了 累计消费
    /// </summary>
    /// <param name="isOn"></param>
    public void OnToggleConsume(bool isOn)
    {
        if (isOn && m_Inited)
        {
            // Category toggles change the rank type and keep the current period.
            m_CurRankType = RANK_TYPE.CONSUME;
            GetRankListFromServer(m_CurRankTimeType, m_CurRankType);
        }
    }

    /// <summary>
    /// 情侣组队度榜
    /// </summary>
    /// <param name="isOn"></param>
    public void OnToggleCoupleExp(bool isOn)
    {
        if (isOn && m_Inited)
        {
            // The couple type makes CreateRankItem use couple rows and OnClickShowModelView
            // request both partners.
            m_CurRankType = RANK_TYPE.COUPLE;
            GetRankListFromServer(m_CurRankTimeType, m_CurRankType);
        }
    }
    /// <summary>
    /// 喇叭消耗排行榜
    /// </summary>
    /// <param name="isOn"></param>
    public void OnToggleHornConsume(bool isOn)
    {
        if (isOn && m_Inited)
        {
            m_CurRankType = RANK_TYPE.HORN;
            GetRankListFromServer(m_CurRankTimeType, m_CurRankType);
        }
    }
    /// <summary>
    /// 加好友人气排名
    /// </summary>
    /// <param name="isOn"></param>
    public void OnTogglePopularity(bool isOn)
    {
        if (isOn && m_Inited)
        {
            m_CurRankType = RANK_TYPE.POPULARITY;
            GetRankListFromServer(m_CurRankTimeType, m_CurRankType);
        }
    }
    /// <summary>
    /// 贡献榜排名
    /// </summary>
    /// <param name="isOn"></param>
    public void OnToggleContribution(bool isOn)
    {
        if (isOn && m_Inited)
        {
            // The contribution type switches the rows to the contribution prefab and its pool.
            m_CurRankType = RANK_TYPE.CONTRIBUTE;
            GetRankListFromServer(m_CurRankTimeType, m_CurRankType);
        }
    }
    /// <summary>
    /// 升级等级
    /// </summary>
    /// <param name="isOn"></param>
    public void OnToggleLevel(bool isOn)
    {
        if (isOn && m_Inited)
        {
            m_CurRankType = RANK_TYPE.EXP;
            GetRankListFromServer(m_CurRankTimeType, m_CurRankType);
        }
    }

    /// <summary>
    /// 红包排行榜
    /// </summary>
    /// <param name="isOn"></param>
    public void OnToggleEnvelope(bool isOn)
    {
        if (isOn && m_Inited)
        {
            m_CurRankType = RANK_TYPE.ENVELOPE;
            GetRankListFromServer(m_CurRankTimeType, m_CurRankType);
        }
    }
    #endregion
}
