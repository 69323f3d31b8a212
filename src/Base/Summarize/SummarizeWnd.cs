/*
 * Shows the end-of-stage results window for a dance room. PrepareToShow reads the end-stage
 * notice, or a guild-battle result wrapping one, into m_StagePlayerInfo, which holds only players
 * still in the room who are not audience. It then builds either per-player score rows (freedom
 * mode) or per-team rows, and fills song name, BPM and difficulty. ReadyToShow attaches the shared
 * CommonUI panels, selects an initial player, builds the main player's reward list or team models,
 * and AlreadyHide detaches them. While enabled, a countdown in Update leaves the room unless the
 * camera button stops it, and player-leave events prune the shown rows.
 */
using Protocols;
using StaticData;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class SummarizeWnd : UIWindow
{
    [SerializeField]
    private Text m_SecondsText;
    [SerializeField]
    private Text m_SongNameTxt;
    [SerializeField]
    private Text m_BPMText;
    [SerializeField]
    private RectTransform m_ItemContainer;
    [SerializeField]
    private GameObject m_RewardItemPrefab;
    [SerializeField]
    private MyScoresInfo m_MyScoreInfo;
    [SerializeField]
    private ScoreRankItem m_ScoreRankItemPrefab;
    [SerializeField]
    private RectTransform m_ScoreRankItemContainer;
    [SerializeField]
    private RankModelView m_RankModelView;
    [SerializeField]
    private RectTransform m_TeamRankItemContainer;
    [SerializeField]
    private TeamRankItem m_TeamRankItemPrefab;
    [SerializeField]
    private GameObject m_TitleDesc;
    [SerializeField]
    private GameObject m_TeamTitleDesc;
    [SerializeField]
    private UnityEngine.UI.Image[] m_SongDifArray = new UnityEngine.UI.Image[3];

    private bool autoClose = true;
    /// <summary>
    /// Time the countdown started; float.MaxValue means the countdown has already fired and should
    /// not fire again.
    /// </summary>
    private float m_fAutoTime = float.MaxValue;
    /// <summary>
    /// Countdown length in seconds before the window leaves the room on its own.
    /// </summary>
    private float m_fStrTime = 10;

    private CaptureScreenShotElem m_CaptureScreenShotToShareElem;
    [SerializeField]
    private GameObject m_ScreenShotPrefab;
    private ulong m_CurPlayerId;
    /// <summary>
    /// Keyed by role id; filled in PrepareToShow with dancers still present in the wait room, and
    /// shrunk by RemoveItemByPlayerId.
    /// </summary>
    private Dictionary<ulong, EndStagePlayerInfo> m_StagePlayerInfo; 
    /// <summary>
    /// Pooled reward views, reused across shows; the first m_UpgradeRewards.Count entries are
    /// active and index-aligned with that list.
    /// </summary>
    private List<CommonItemBrief> m_VipRewardItems = new List<CommonItemBrief>();        
    /// <summary>
    /// Pooled score rows, reused by rank index rather than by player.
    /// </summary>
    private List<ScoreRankItem> m_ScoreRankItems = new List<ScoreRankItem>();
    /// <summary>
    /// Team rows reused by team id, so a team keeps the same row between shows.
    /// </summary>
    private Dictionary<TeamId, TeamRankItem> m_TeamRankItems = new Dictionary<TeamId, TeamRankItem>();           
    private List<GameItemBase> m_UpgradeRewards;
    /// <summary>
    /// Team whose dancers are shown as models; the main player's team, or the winning team if the
    /// main player has none.
    /// </summary>
    private TeamId m_ShowTeamId;
    private eStageKind m_StageKind;
    private DanceGroupWarChallengeResultNtf m_GuildBattleResult;
    /// <summary>
    /// Taken from the first team in the notice's team list, which the code treats as the winner.
    /// </summary>
    private TeamId m_WinTeamId;

    /// <summary>
    /// On the first activation Start runs after OnEnable, so the countdown start is set again here.
    /// </summary>
    void Start()
    {
        m_fAutoTime = Time.time;
        // Moving to the last sibling draws this window above the other windows under the same
        // parent.
        transform.SetAsLastSibling();

        List<WaitRoomPlayerInfo> PlayerList= WaitRoomLogic.waitRoomlogic.GetPlayerByStatus(EDanceScenePlayerStatus.Dancer);
        for (int i = 0; i < PlayerList.Count; i++)
        {
            PlayerList[i].PlayerBody.RoleAni.PlayerJustStand();
        }
    }

    void Update()
    {
        if (!autoClose)
        {
            return;
        }

        // Example: with m_fAutoTime 100 and m_fStrTime 10, this fires on the first frame after
        // Time.time passes 110.
        if (Time.time > m_fStrTime + m_fAutoTime)
        {
            OnLeaveDanceRoom();
            // Pushing the start time to MaxValue keeps the leave call from repeating on later
            // frames.
            m_fAutoTime = float.MaxValue;
        }
        // The remaining seconds are truncated, e.g. 3.4 s elapsed gives (int)6.6 = 6.
        m_SecondsText.text = ((int)(m_fStrTime - (Time.time - m_fAutoTime))) + " sec(s) before closing";
    }

    /// <summary>
    /// Guild-battle stages first send a leave request, then go to the guild battle scene with the
    /// stored result. Other stages re-enter the waiting room through a coroutine run on
    /// GameMain.maingame, so it does not depend on this window's active state.
    /// </summary>
    public void OnLeaveDanceRoom()
    {
        if (m_StageKind == eStageKind.StageKindGroupWar)
        {
            PlayerLeaveSceneReq req = new PlayerLeaveSceneReq();
            ClientNet.SendMessage(req);
            GuildBattleLogic.Instance.EnterGBScene(m_GuildBattleResult);
        }
        else
        {
            GameMain.maingame.StartCoroutine(WaitRoomLogic.waitRoomlogic.EnterWaitingRoom(GlobalDefine.s_CurPlayerLocation));
        }
    }

    /// <summary>
    /// uiData may be an EndStageNtf or a DanceGroupWarChallengeResultNtf; for the latter its
    /// stageInfo is used and the result is kept for OnLeaveDanceRoom. Resetting m_CurPlayerId to 0
    /// lets the first OnClickScoreRankItem in ReadyToShow refresh the view.
    /// </summary>
    protected override void PrepareToShow(object uiData)
    {
        m_StagePlayerInfo = new Dictionary<ulong, EndStagePlayerInfo>();
        m_CurPlayerId = 0;
        EndStageNtf info = uiData as EndStageNtf;
        if (info == null)
        {
            DanceGroupWarChallengeResultNtf ntf = uiData as DanceGroupWarChallengeResultNtf;
            if (ntf != null)
            {
                m_GuildBattleResult = ntf;
                info = m_GuildBattleResult.stageInfo;
            }
        }
        if (info != null)
        {
            m_StageKind = info.stageKind;
            List<EndStagePlayerInfo> list = info.listPlayer;
            for (int i = 0; i < list.Count; i++)
            {
                WaitRoomPlayerInfo roomInfo = WaitRoomLogic.waitRoomlogic.GetPlayerById(list[i].id);
                // Players no longer in the room, or watching as audience, are skipped.
                // Dictionary.Add throws if the notice lists the same id twice.
                if (roomInfo != null && !roomInfo.IsStatus(EDanceScenePlayerStatus.Audiance))
                {
                    m_StagePlayerInfo.Add(list[i].id, list[i]);
                }
            }

            if (WaitRoomLogic.waitRoomlogic.IsFreedom)
            {
                CreateScoreRankItems(new List<EndStagePlayerInfo>(m_StagePlayerInfo.Values));
            }
            else
            {
                if (info.listTeam != null)
                {
                    CreateTeamRankItems(info.listTeam, m_StagePlayerInfo);
                    // Must run after CreateTeamRankItems only for display order; the team lookup
                    // itself comes from the wait room, not the notice.
                    m_ShowTeamId = WaitRoomLogic.waitRoomlogic.GetTeamIdById(GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId);
                    m_WinTeamId = info.listTeam[0].teamId;
                    // A main player with no team, such as a spectator, sees the winning team's
                    // models instead.
                    if (m_ShowTeamId == TeamId.None)
                    {
                        m_ShowTeamId = m_WinTeamId;
                    }
                }
            }
        }

        // When the main player is not among the stage players, null is passed so the own-score
        // panel is initialized empty.
        if (m_StagePlayerInfo.ContainsKey(GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId))
        {
            m_MyScoreInfo.InitMyScoreInfo(m_StagePlayerInfo[GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId]);
        }
        else
        {
            m_MyScoreInfo.InitMyScoreInfo(null);
        }

        DanceSceneMutableInfo baseInfo = WaitRoomLogic.waitRoomlogic.BriefInfo.info;
        RoomMusicInfo musicInfo = MatchLogic.matchlogic.MatchMusicInfo;
        if (musicInfo != null)
        {
            m_SongNameTxt.text = musicInfo.MusicName;
            m_BPMText.text = musicInfo.MusicBpm.ToString();
        }
        // 难易度
        for (int j = 0; j < m_SongDifArray.Length; j++)
        {
            // Only the first difficulty images are switched on, e.g. difficulty 2 activates
            // indices 0 and 1; images beyond that are not touched here.
            if (j < (int)baseInfo.difficulty)
            {
                m_SongDifArray[j].gameObject.SetActive(true);
            }
        }
        m_TitleDesc.SetActive(WaitRoomLogic.waitRoomlogic.IsFreedom);
        m_TeamTitleDesc.SetActive(!WaitRoomLogic.waitRoomlogic.IsFreedom);
    }

    /// <summary>
    /// The shared panels attached here are released in AlreadyHide, and the two lists of calls are
    /// meant to stay paired.
    /// </summary>
    protected override void ReadyToShow(object uiData)
    {
        CommonUI.Instance.ItemDetailView.AttachTo(UICanvas.transform);
        CommonUI.Instance.BuffTips.AttachTo(UICanvas.transform);
        CommonUI.Instance.OperatePanel.RegisterAttach(UICanvas.transform);
        CommonUI.Instance.ClothView.AttachTo(UICanvas.transform, false);
        CommonUI.Instance.PersonalBoard.RegisterAttach(UICanvas.transform);
        CommonUI.Instance.WishView.RegisterAttach(UICanvas.transform);
        CommonUI.Instance.ChangeRemarkName.AttachTo(UICanvas.transform, false);
        //显示第一名
        Dictionary<ulong, EndStagePlayerInfo>.KeyCollection keyCol = m_StagePlayerInfo.Keys;
        List<ulong> keyList = new List<ulong>(keyCol);
        // Picks the first player in the dictionary's enumeration order, skipping the main player
        // when someone else exists. Keys [me, A] select A, [A, me] select A, and [me] alone
        // selects me. With no stage players at all, keyList[0] throws.
        if (keyList.IndexOf(GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId) == 0)
        {
            if (keyList.Count > 1)
            {
                OnClickScoreRankItem(keyList[1]);
            }
            else
            {
                OnClickScoreRankItem(keyList[0]);
            }
        }
        else
        {
            OnClickScoreRankItem(keyList[0]);
        }
        if (WaitRoomLogic.waitRoomlogic.IsFreedom)
        {
            ulong roleId = GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId;
            PlayerAttrData mainData = GamePlayer.MainPlayer.PlayerAttr.AttrData;
            EndStagePlayerInfo info = null;

            // The reward list starts with the experience gained, followed by the notice's items
            // converted for the main player's sex. It stays empty if the main player is not a
            // stage player, which hides all pooled reward views.
            m_UpgradeRewards = new List<GameItemBase>();
            if (m_StagePlayerInfo.TryGetValue(roleId, out info))
            {
                GameResourceItem expItem = new GameResourceItem();
                expItem.amount = info.exp;
                expItem.type = GameResourceTypes.RoleExp;

                m_UpgradeRewards.Add(expItem);
                if (info.listItem != null)
                {
                    m_UpgradeRewards.AddRange(RewardItem.CreateAndFill(info.listItem.Cast<ICommonGameItem>().ToList()).GetRewardItems(mainData.Sex));
                }
            }

            CheckCreateUpgradeRewardItem();
            m_RankModelView.ShowModels(mainData, null);
        }
        else
        {
            if (m_ShowTeamId != TeamId.None)
            {
                // Attributes for each teammate are decoded from the wait room's stored notice, so
                // a stage player who has left the room would fail the GetPlayerById lookup here.
                List<PlayerAttrData> modelDatas = new List<PlayerAttrData>();
                foreach (var kvp in m_StagePlayerInfo)
                {
                    if (WaitRoomLogic.waitRoomlogic.GetTeamIdById(kvp.Key) == m_ShowTeamId)
                    {
                        PlayerAttrData attr = new PlayerAttrData();
                        PlayerAttrClientNtf clientNtf = WaitRoomLogic.waitRoomlogic.GetPlayerById(kvp.Key).PlayerInfo.attrs;
                        clientNtf.Decode();
                        attr.Merge(clientNtf.AttrsDict);
                        modelDatas.Add(attr);
                    }
                }
                // The second argument tells the view whether the shown team is the winning one.
                m_RankModelView.ShowTeamModels(modelDatas, m_ShowTeamId == m_WinTeamId);
            }
        }
    }

    protected override void AlreadyHide()
    {
        CommonUI.Instance.ItemDetailView.Free();
        CommonUI.Instance.BuffTips.Free();
        CommonUI.Instance.OperatePanel.UnRegisterAttach(UICanvas.transform);
        CommonUI.Instance.ClothView.Free();
        CommonUI.Instance.PersonalBoard.UnRegisterAttach(UICanvas.transform);
        CommonUI.Instance.WishView.UnRegisterAttach(UICanvas.transform);
        CommonUI.Instance.ChangeRemarkName.Free();
        m_RankModelView.RemoveModels();
    }

    /// <summary>
    /// Repeated clicks on the already selected player do nothing. Otherwise every score row's check
    /// mark is updated and the detail panel shows that player's score. The id must be a key of
    /// m_StagePlayerInfo, or the lookup throws.
    /// </summary>
    private void OnClickScoreRankItem(ulong playerId)
    {
        if (m_CurPlayerId != playerId)
        {
            m_CurPlayerId = playerId;
            for (int i = 0; i < m_ScoreRankItems.Count; i++)
            {
                m_ScoreRankItems[i].Checked = m_ScoreRankItems[i].PlayerId == m_CurPlayerId;
            }
            EndStagePlayerInfo info = m_StagePlayerInfo[m_CurPlayerId];
            m_MyScoreInfo.RefreshOthersScoreInfo(info);
        }
    }

    /// <summary>
    /// Listener for the player-leave event. The loop breaks right after Remove, because continuing
    /// to enumerate a modified Dictionary throws.
    /// </summary>
    private void RemoveItemByPlayerId(ulong playerId)
    {
        foreach (var kvp in m_StagePlayerInfo)
        {
            if (kvp.Value.id == playerId)
            {
                m_StagePlayerInfo.Remove(playerId);
                break;
            }
        }

        if (WaitRoomLogic.waitRoomlogic.IsFreedom)
        {
            List<EndStagePlayerInfo> modelDatas = new List<EndStagePlayerInfo>(m_StagePlayerInfo.Values);
            // In freedom mode the score rows are rebuilt from the remaining players, so ranks
            // shift up to close the gap.
            CreateScoreRankItems(modelDatas);
        }
        else
        {
            // The team is looked up from the wait room rather than from m_StagePlayerInfo, which
            // no longer holds the player at this point.
            TeamId teamId = WaitRoomLogic.waitRoomlogic.GetTeamIdById(playerId);
            if (m_TeamRankItems.ContainsKey(teamId))
            {
                m_TeamRankItems[teamId].RemovePlayer(playerId);
            }
        }
    }

    /// <summary>
    /// Sizes the reward view pool to m_UpgradeRewards and fills each active view. With 5 pooled
    /// views and 3 rewards, views 0–2 are shown and 3–4 hidden. With 2 pooled and 4 rewards, both
    /// are shown and 2 more are instantiated.
    /// </summary>
    void CheckCreateUpgradeRewardItem()
    {
        if (m_VipRewardItems.Count > m_UpgradeRewards.Count)
        {
            for (int i = 0; i < m_VipRewardItems.Count; i++)
            {
                m_VipRewardItems[i].gameObject.SetActive(i < m_UpgradeRewards.Count);
            }
        }
        else
        {
            int count = m_VipRewardItems.Count;
            for (int i = 0; i < m_UpgradeRewards.Count; i++)
            {
                if (i < count)
                {
                    m_VipRewardItems[i].gameObject.SetActive(true);
                }
                else
                {
                    // New instances keep the prefab's active state, which the activeSelf check
                    // below relies on to treat them as in use.
                    GameObject go = Instantiate(m_RewardItemPrefab.gameObject) as GameObject;
                    m_VipRewardItems.Add(go.GetComponent<CommonItemBrief>());
                }
            }
        }
        // Active views are exactly the first m_UpgradeRewards.Count entries, so index i also
        // addresses the matching reward. Each is reparented and reset so pooled and new views lay
        // out the same way.
        for (int i = 0; i < m_VipRewardItems.Count; i++)
        {
            if (m_VipRewardItems[i].gameObject.activeSelf)
            {
                CommonItemBrief item = m_VipRewardItems[i];
                Transform tr = item.gameObject.transform;
                tr.SetParent(m_ItemContainer);
                tr.localPosition = Vector3.zero;
                tr.localScale = Vector3.one;

                if (m_UpgradeRewards[i].catalog == EItemCatalogues.Normal)
                {
                    GameNormalItem rewardItem = (GameNormalItem)m_UpgradeRewards[i];
                        item.InitItem(new CommonItemInfo()
                        {
                            ItemId = rewardItem.ItemId,
                            Count = rewardItem.ItemCount,
                            LeftTime = rewardItem.ItemDuration,
                        }, false, true);
                    item.SetViewVisible(true);
                }
                else if (m_UpgradeRewards[i].catalog == EItemCatalogues.Resource)
                {
                    GameResourceItem rewardItem = (GameResourceItem)m_UpgradeRewards[i];
                        item.InitItem(new CommonItemInfo()
                        {
                            ItemId = rewardItem.ItemId,
                            Count = rewardItem.ItemCount,
                            LeftTime = rewardItem.ItemDuration,
                        }, false, true);
                    item.SetViewVisible(true);
                }
            }
        }
    }

    /// <summary>
    /// Each team in the notice gets its row, created once and then reused by team id. The row is
    /// filled with the stage players whose wait-room team matches. Index 0 is flagged as first
    /// place, so the list's order decides the ranking shown.
    /// </summary>
    private void CreateTeamRankItems(List<EndStageTeamInfo> teamInfos, Dictionary<ulong, EndStagePlayerInfo> playerInfos)
    {
        for (int i = 0; i < teamInfos.Count; i++)
        {
            TeamRankItem item;
            if (m_TeamRankItems.ContainsKey(teamInfos[i].teamId))
            {
                item = m_TeamRankItems[teamInfos[i].teamId];
            }
            else
            {
                GameObject instance = Instantiate(m_TeamRankItemPrefab.gameObject, Vector3.zero, Quaternion.identity) as GameObject;
                instance.transform.SetParent(m_TeamRankItemContainer);
                instance.transform.localPosition = Vector3.zero;
                instance.transform.localScale = Vector3.one;
                item = instance.GetComponent<TeamRankItem>();
                m_TeamRankItems.Add(teamInfos[i].teamId, item);
            }

            List<EndStagePlayerInfo> l = new List<EndStagePlayerInfo>();
            foreach (var kvp in playerInfos)
            {
                if (WaitRoomLogic.waitRoomlogic.GetTeamIdById(kvp.Key) == teamInfos[i].teamId)
                {
                    l.Add(kvp.Value);
                }
            }
            item.RefreshUI(teamInfos[i], l, i == 0);
            item.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Row j shows the dancer at position j of the list, so the list order is the displayed rank
    /// order.
    /// </summary>
    private void CreateScoreRankItems(List<EndStagePlayerInfo> dancerList)
    {
        //将创建过的实例给赋值，否则再创建新的

        for (int j = 0; j < dancerList.Count; j++)
        {
            var item = dancerList[j];
            WaitRoomPlayerInfo info = WaitRoomLogic.waitRoomlogic.GetPlayerById(item.id);
            ScoreRankItem rankItem;
            if (j < m_ScoreRankItems.Count)
            {
                rankItem = m_ScoreRankItems[j];
            }
            else
            {
                GameObject instance = Instantiate(m_ScoreRankItemPrefab.gameObject, Vector3.zero, Quaternion.identity) as GameObject;
                instance.transform.SetParent(m_ScoreRankItemContainer);
                instance.transform.localPosition = Vector3.zero;
                instance.transform.localScale = Vector3.one;
                rankItem = instance.GetComponent<ScoreRankItem>();
                m_ScoreRankItems.Add(rankItem);
            }
            // info can be null when the dancer is no longer in the wait room; it is passed on
            // unchanged.
            rankItem.RefreshUI(j, dancerList[j], info, false);
            rankItem.gameObject.SetActive(true);
        }

        //隐藏多余的积分条目
        for (int i = dancerList.Count; i < m_ScoreRankItems.Count; i++)
        {
            //隐藏那些多余的条目
            m_ScoreRankItems[i].gameObject.SetActive(false);
        }
    }

    private void OnEnable()
    {
        // Registered on every enable and removed in OnDisable, so leave events are handled only
        // while the window is active.
        EventManager.AddU2UEventListener<ulong>("U2U_DanceScene_PlayerLeave", RemoveItemByPlayerId);
        autoClose = true;
        m_fAutoTime = Time.time;
        // Restores the countdown text that OnClickCamera hides by scaling it to zero.
        m_SecondsText.transform.localScale = Vector3.one;

        // The share element is created once per window and kept for later enables, with its
        // offsets zeroed against this window's transform.
        if (m_CaptureScreenShotToShareElem == null)
        {
            GameObject objShare = Instantiate(m_ScreenShotPrefab) as GameObject;
            m_CaptureScreenShotToShareElem = objShare.GetComponent<CaptureScreenShotElem>();
            RectTransform rt = m_CaptureScreenShotToShareElem.GetComponent<RectTransform>();
            rt.transform.SetParent(transform);
            rt.localScale = Vector3.one;
            rt.anchoredPosition3D = Vector3.zero;
            rt.offsetMin = Vector2.zero;
            rt.offsetMax = Vector2.zero;
            m_CaptureScreenShotToShareElem.m_Btn.onClick.AddListener(OnClickCamera);
        }
        // The share button is shown only when the server's share switch is on.
        m_CaptureScreenShotToShareElem.gameObject.SetActive(ServerSetting.SwitchSetting.shareSetting);
        m_CaptureScreenShotToShareElem.InitType(EPlayerShareType.DanceEnd);
    }

    /// <summary>
    /// Taking a screenshot cancels the auto-close for the rest of this showing, until OnEnable
    /// restarts the countdown. Scaling the text to zero hides it without deactivating its object.
    /// </summary>
    private void OnClickCamera()
    {
        autoClose = false;
        m_SecondsText.transform.localScale = Vector3.zero;
    }

    private void OnDisable()
    {
        EventManager.RemoveU2UEventListener<ulong>("U2U_DanceScene_PlayerLeave", RemoveItemByPlayerId);

        // Pooled reward views stay alive, so only their atlases are released.
        for (int i = 0; i < m_VipRewardItems.Count; i++)
        {
            m_VipRewardItems[i].ReleaseAtlas();
        }
    }
}
