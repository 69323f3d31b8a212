/*
 * Window for choosing the waiting-room song, difficulty, dance mode and scene, with the player's
 * rank shown for the chosen song and mode. PrepareShowMusicWnd sends the server requests and, the
 * first time only, reads the room's current settings and wires the page scrolls. Paging and
 * selection handlers update the cur fields and redraw only their own part of the UI.
 * OnClickConfirm sends the chosen settings to the server, while Cancel only hides the window. Song
 * items are pooled and reused across filter changes.
 */
using Protocols;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MusicListWnd : MonoBehaviour
{
    [SerializeField]
    private Image[] m_StarList;

    [SerializeField]
    private PageScrollRect m_ModeScroll;
    [SerializeField]
    private Image[] m_ModeList;

    [SerializeField]
    private PageScrollRect m_SceneScroll;
    [SerializeField]
    private Image[] m_SceneList;

    [SerializeField]
    private ToggleGroup m_MusicGroupLayout;
    [SerializeField]
    private WaitRoomMusicItem m_PreMusicItem;

    [SerializeField]
    private WaitRoomMusicItem m_RandomMusicItem;

    [SerializeField]
    private RectTransform m_MusicInfo;

    [SerializeField]
    private RectTransform m_SceneGroupArea;
    [SerializeField]
    private RectTransform m_ModeGroupArea;
    [SerializeField]
    private RectTransform m_ConfirmBtnArea;

    /// <summary>
    /// Pool of instantiated song items; it grows as needed and surplus items are hidden rather than
    /// destroyed.
    /// </summary>
    private List<WaitRoomMusicItem> m_MusicItemList = new List<WaitRoomMusicItem>();

    /// <summary>
    /// Modes the mode pager may stop on; the pager skips any other value.
    /// </summary>
    private List<EDanceMode> m_ActiveModeList = new List<EDanceMode>();

    [SerializeField]
    private GameObject m_MyRank;

    [SerializeField]
    private Text m_TxtRankIndex;

    private bool m_IsInited = false;
    /// <summary>
    /// Screen rectangles of the info, scene and mode areas, for the guide to highlight.
    /// </summary>
    public GuidePosData[] GetSelectDescRectTransforms()
    {
        return new GuidePosData[]{new GuidePosData((m_MusicInfo).position,m_MusicInfo.rect), 
            new GuidePosData(m_SceneGroupArea.position,m_SceneGroupArea.rect),new GuidePosData(m_ModeGroupArea.position,m_ModeGroupArea.rect)};
    }
    public RectTransform ConfirmBtnArea
    {
        get { return m_ConfirmBtnArea; }
    }

    private EDifficulty m_CurDiffLevel;
    private EDanceMode m_CurDanceMode;
    private EDanceScene m_CurDanceScene;

    /// <summary>
    /// 0 stands for the random-song choice: the random item carries id 0 and the rank panel hides
    /// for it.
    /// </summary>
    private int m_CurMusicId;
    private EFilterMusicType m_CurFilterType;

    /// <summary>
    /// Steps the difficulty up by one and wraps from Hard back to Easy.
    /// </summary>
    public void OnChangeDiffLevel()
    {
        if (m_CurDiffLevel == EDifficulty.Hard)
        {
            m_CurDiffLevel = EDifficulty.Easy;
        }
        else
        {
            m_CurDiffLevel = (EDifficulty)(((int)m_CurDiffLevel) + 1);
        }
        SetDiffLevel(m_CurDiffLevel);
    }

    public void OnGOPreModePage()
    {
        // Values at or below 0 wrap to Beatup. A value not in the active list is skipped by
        // recursing, which only stops once it reaches a listed mode.
        m_CurDanceMode = (EDanceMode)(((int)m_CurDanceMode) - 1);
        if ((int)m_CurDanceMode <= 0)
        {
            m_CurDanceMode = EDanceMode.Beatup;
        }
        if (m_ActiveModeList.Contains(m_CurDanceMode))
        {
            RefreshModeUI(m_CurDanceMode);
        }
        else if (m_ActiveModeList.Count > 0)
        {
            OnGOPreModePage();
        }
    }

    public void OnGONextModePage()
    {
        // Reaching Max wraps to Karaoke; inactive modes are skipped by recursion, as in the
        // previous-page handler.
        m_CurDanceMode = (EDanceMode)(((int)m_CurDanceMode) + 1);
        if (m_CurDanceMode >= EDanceMode.Max)
        {
            m_CurDanceMode = EDanceMode.Karaoke;
        }
        if (m_ActiveModeList.Contains(m_CurDanceMode))
        {
            RefreshModeUI(m_CurDanceMode);
        }
        else if (m_ActiveModeList.Count > 0)
        {
            OnGONextModePage();
        }
    }

    public void OnGOPreScenePage()
    {
        // Scenes wrap from Circus to Subway going back, and from Subway to Circus going forward.
        if (m_CurDanceScene == EDanceScene.Circus)
        {
            m_CurDanceScene = EDanceScene.Subway;
        }
        else
        {
            m_CurDanceScene = (EDanceScene)(((int)m_CurDanceScene) - 1);
        }
        RefreshSceneUI(m_CurDanceScene);
    }

    public void OnGONextScenePage()
    {
        if (m_CurDanceScene == EDanceScene.Subway)
        {
            m_CurDanceScene = EDanceScene.Circus;
        }
        else
        {
            m_CurDanceScene = (EDanceScene)(((int)m_CurDanceScene) + 1);
        }
        RefreshSceneUI(m_CurDanceScene);
    }

    public void RefreshMyRankInfo()
    {
        RefreshMyRankInfo(m_CurMusicId,m_CurDanceMode);
    }

    public void OnClickCancel()
    {
        // Unless quest template 151 is completed, the guide is sent back to the start-button step
        // of the waiting room.
        if (QuestLogic.Instance.GetStatusByTemplateId(151) !=  AcceptedQuestStatus.Completed)
        {
            GuideData.Instance.ResetNextStep(EGuideStep.SetWaitRoom_ClickStart);
            GuideData.Instance.Trigger(EGuideStep.SetWaitRoom_ClickStart);
        }
        gameObject.SetActive(false);
        // Turns back on the guide that PrepareShowMusicWnd turned off.
        EventManager.BroadcastU2UEvent<bool>("U2U_GuideEnabled", true, MessengerMode.DONT_REQUIRE_LISTENER);
    }

    public void OnClickConfirm()
    {
        
        PlayerChangeMusicReq req = new PlayerChangeMusicReq();
        DanceSceneMutableInfo mutableInfo = new DanceSceneMutableInfo();
        // The scene is sent as its enum value; playCheckCode and playWay are taken unchanged from
        // the room's current info.
        mutableInfo.backgroundId = (int)m_CurDanceScene;
        mutableInfo.difficulty = m_CurDiffLevel;
        mutableInfo.mode = m_CurDanceMode;
        mutableInfo.musicId = m_CurMusicId;
        mutableInfo.playCheckCode = WaitRoomLogic.waitRoomlogic.BriefInfo.info.playCheckCode;
        mutableInfo.playWay = WaitRoomLogic.waitRoomlogic.BriefInfo.info.playWay;
        req.info = mutableInfo;

        ClientNet.SendMessage(req);
        // Waits for either the failure response or the change notification, so either one ends the
        // wait.
        NetWaitControl.StartWaiting(new ProtoID[]{ ProtoID.CMD_DANCESCENE_CHANGE_MUSIC_FAIL_RSP, 
            ProtoID.CMD_DANCESCENE_CHANGE_MUSIC_NTF }, false);
        gameObject.SetActive(false);
    }

    public void PrepareShowMusicWnd()
    {
        //get music collect info
        if (!MusicData.s_HasGetCollectedMusic)
        {
            GetCollectedSongListReq req = new GetCollectedSongListReq();
            ClientNet.SendMessage(req);
            NetWaitControl.StartWaiting(ProtoID.CMD_MUSIC_GET_COLLECTED_SONG_LIST_RSP);
        }
        
        GetMySongScoreRankListReq musicRankMsg = new GetMySongScoreRankListReq();
        ClientNet.SendMessage(musicRankMsg);

        //init music list
        if (!m_IsInited)
        {
            // The first-time setup runs once per window instance; later openings keep the
            // selections made earlier.
            m_IsInited = true;
            //init random music info
            RoomMusicInfo randomItem = new RoomMusicInfo();
            // The random item has id 0, matching m_CurMusicId's meaning of random.
            randomItem.MusicID = 0;
            m_RandomMusicItem.MusicInfo = randomItem;
            //init dance mode
            m_ActiveModeList.Add(EDanceMode.Audition);
            m_ActiveModeList.Add(EDanceMode.Bubble);
            m_ActiveModeList.Add(EDanceMode.Karaoke);

            m_CurDanceMode = WaitRoomLogic.waitRoomlogic.BriefInfo.info.mode;
            m_ModeScroll.OnGoPrePageAction = OnGOPreModePage;
            m_ModeScroll.OnGoNextPageAction = OnGONextModePage;
            // At this point m_CurMusicId is not yet read from the room, so the rank shown here is
            // redrawn once the song id is set further down.
            RefreshModeUI(m_CurDanceMode);

            //init dance scene
            m_CurDanceScene = (EDanceScene)(WaitRoomLogic.waitRoomlogic.BriefInfo.info.backgroundId);
            m_SceneScroll.OnGoPrePageAction = OnGOPreScenePage;
            m_SceneScroll.OnGoNextPageAction = OnGONextScenePage;
            RefreshSceneUI(m_CurDanceScene);

            //init dance difficlty
            m_CurDiffLevel = WaitRoomLogic.waitRoomlogic.BriefInfo.info.difficulty;
            SetDiffLevel(m_CurDiffLevel);

            gameObject.SetActive(true);

            m_CurMusicId = WaitRoomLogic.waitRoomlogic.BriefInfo.info.musicId;
            //init music toggle
            m_CurFilterType = EFilterMusicType.AllArea;
            RefreshMusicList(m_CurFilterType);

            //my rank
            RefreshMyRankInfo(m_CurMusicId, m_CurDanceMode);
        }

        gameObject.transform.SetAsLastSibling();
        gameObject.SetActive(true);
        EventManager.BroadcastU2UEvent<bool>("U2U_GuideEnabled", false, MessengerMode.DONT_REQUIRE_LISTENER);
    }

    /// <summary>
    /// 点击选中某个曲目。
    /// </summary>
    /// <param name="musicItem">Music item.</param>
    public void OnSelectMusic(WaitRoomMusicItem musicItem)
    {
        int songId = 0;
        // Selecting the random item maps to id 0, whatever info it holds.
        if (m_RandomMusicItem == musicItem)
        {
            songId = 0;
        }
        else
        {
            songId = musicItem.MusicInfo.MusicID;
        }

        // Clicking the song that is already selected does nothing; a new choice redraws the list's
        // check marks, the rank panel and the preview music.
        if (songId != m_CurMusicId)
        {
            m_CurMusicId = songId;
            RefreshMusicList(m_CurFilterType);
            RefreshMyRankInfo(m_CurMusicId,m_CurDanceMode);
            BgMusicManager.Instance.PlayBgMusic(EBgMusicType.Audition, m_CurMusicId);
        }
    }

    public void OnToggleFilterMusic(GameObject toggleGO)
    {
        if (toggleGO.GetComponent<Toggle>().isOn)
        {
            // The toggle's GameObject name must be exactly an EFilterMusicType name. Any other
            // name logs an error and the list is redrawn with the previous filter.
            if (Enum.IsDefined(typeof(EFilterMusicType), toggleGO.name))
            {
                m_CurFilterType = (EFilterMusicType)(Enum.Parse(typeof(EFilterMusicType), toggleGO.name));
            }
            else
            {
                Debug.LogError("toggle error:" + toggleGO.name);
            }
            RefreshMusicList(m_CurFilterType);
            RectTransform musicRT = m_MusicGroupLayout.GetComponent<RectTransform>();
            Vector3 pos = musicRT.anchoredPosition3D;
            // Scrolls the song list back to the top after the filter changes.
            pos.y = 0;
            musicRT.anchoredPosition3D = pos;
        }
    }

    public void RefreshMusicCollectionInfo()
    {
        RefreshMusicList(m_CurFilterType);
    }

    /// <summary>
    /// 刷新曲目到用户界面
    /// </summary>
    /// <param name="filterType">Filter type.</param>
    private void RefreshMusicList(EFilterMusicType filterType)
    {
        // Example: a filter giving 5 songs with 8 pooled items reuses items 0 to 4 and hides 5 to
        // 7; a filter giving 10 songs reuses all 8 and instantiates 2 more.
        List<RoomMusicInfo> listRuntimeMusicItem = MusicData.GetMusicItemListByFilter(filterType);
        for (int i = 0; i < listRuntimeMusicItem.Count; i++)
        {
            WaitRoomMusicItem item;
            if (i < m_MusicItemList.Count)
            {
                item = m_MusicItemList[i];
            }
            else
            {
                GameObject obj = Instantiate(m_PreMusicItem.gameObject) as GameObject;
                // New items are parented under the toggle group's layout and their local transform
                // is reset so the layout places them.
                obj.transform.SetParent(m_MusicGroupLayout.transform);
                obj.transform.localPosition = Vector3.zero;
                obj.transform.localRotation = Quaternion.identity;
                obj.transform.localScale = Vector3.one;
                item = obj.GetComponent<WaitRoomMusicItem>();
                m_MusicItemList.Add(item);
            }
            item.gameObject.SetActive(true);
            item.InitUI(this, listRuntimeMusicItem[i]);
            item.RefreshMusicItem(m_CurMusicId);
        }
        if (listRuntimeMusicItem.Count < m_MusicItemList.Count)
        {
            for (int i = listRuntimeMusicItem.Count; i < m_MusicItemList.Count; i++)
            {
                m_MusicItemList[i].gameObject.SetActive(false);
            }
        }

        // The random choice exists only in the all-songs filter.
        if (m_CurFilterType == EFilterMusicType.AllArea)
        {
            m_RandomMusicItem.gameObject.SetActive(true);
            m_RandomMusicItem.ChangeCheckState(m_CurMusicId);
        }
        else
        {
            m_RandomMusicItem.gameObject.SetActive(false);
        }
    }

    private void RefreshModeUI(EDanceMode emode)
    {
        for (int i = 0; i < m_ModeList.Length; i++)
        {
            // Enum values start at 1 for the first image: mode value 2 shows m_ModeList[1] and
            // hides the others.
            if (i == ((int)emode - 1))
            {
                m_ModeList[i].gameObject.SetActive(true);
            }
            else
            {
                m_ModeList[i].gameObject.SetActive(false);
            }
        }
        // Rank depends on the mode, so each mode page change refreshes it.
        RefreshMyRankInfo(m_CurMusicId,emode);
    }

    private void RefreshSceneUI(EDanceScene danceScene)
    {
        for (int i = 0; i < m_SceneList.Length; i++)
        {
            // Same 1-based mapping as the mode pages: scene value 1 shows m_SceneList[0].
            if (i == ((int)danceScene - 1))
            {
                m_SceneList[i].gameObject.SetActive(true);
            }
            else
            {
                m_SceneList[i].gameObject.SetActive(false);
            }
        }
    }

    private void SetDiffLevel(EDifficulty diffLevel)
    {
        for (int i = 0; i < m_StarList.Length; i++)
        {
            // Shows as many stars as the difficulty's numeric value: value 3 lights stars 0, 1 and
            // 2.
            if (i < (int)diffLevel)
            {
                m_StarList[i].gameObject.SetActive(true);
            }
            else
            {
                m_StarList[i].gameObject.SetActive(false);
            }
        }
    }

    private void RefreshMyRankInfo(int songId, EDanceMode mode)
    {
        if (songId == 0)
        {
            m_MyRank.gameObject.SetActive(false);
        }
        else
        {
            m_MyRank.gameObject.SetActive(true);
            int rank =  WaitRoomLogic.waitRoomlogic.GetSelfRank(songId, mode);
            // GetSelfRank returning -1 is shown as unranked; any other value is shown as "NO."
            // followed by the rank.
            if (rank == -1)
            {
                m_TxtRankIndex.text = "Unranked";
            }
            else
            {
                m_TxtRankIndex.text = "NO." + rank;
            }
        }
    }
}
