/*
 * Shows the details panel for one guild battle stage from a server notification: song data, mode,
 * type, difficulty, star bonuses, rewards, challenge records and remaining challenges, plus either
 * the stage icon or the current occupant with a rendered 3D model. ShowView fills everything in
 * one pass, except the song icon: ShowView only starts an atlas load, and Update assigns the
 * sprite once the loader reports it is ready. The occupant model is built by a coroutine run on
 * GameMain.maingame, rendered through its own camera into a render texture shown in a RawImage.
 * The clothing, record detail and challenge confirm panels are instantiated on first access and
 * reused. Closing sends a stage info request and stops the coroutine, and disabling the object
 * releases atlases and destroys the model.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Protocols;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 关卡信息UI
/// </summary>
public class GBStageInfoView : MonoBehaviour
{
    #region 歌曲关卡信息栏
    /// <summary>
    /// 歌曲图标
    /// </summary>
    [SerializeField]
    private Image m_SongIcon;

    /// <summary>
    /// 歌曲名
    /// </summary>
    [SerializeField]
    private Text m_SongNameTxt;

    /// <summary>
    /// 歌手
    /// </summary>
    [SerializeField]
    private Text m_SingerTxt;

    /// <summary>
    /// BPMLabel
    /// </summary>
    [SerializeField]
    private GameObject m_BpmLabel;

    /// <summary>
    /// Bpm
    /// </summary>
    [SerializeField]
    private Text m_BpmTxt;

    /// <summary>
    /// 模式
    /// </summary>
    [SerializeField]
    private Text m_ModeTxt;

    /// <summary>
    /// 关卡类型
    /// </summary>
    [SerializeField]
    private Text m_TypeTxt;

    /// <summary>
    /// 关卡难度
    /// </summary>
    [SerializeField]
    private GameObject[] m_DiffArr;

    /// <summary>
    /// 积分等级1
    /// </summary>
    [SerializeField]
    private Text m_ScoreLevel1;

    /// <summary>
    /// 积分等级2
    /// </summary>
    [SerializeField]
    private Text m_ScoreLevel2;

    /// <summary>
    /// 积分等级3
    /// </summary>
    [SerializeField]
    private Text m_ScoreLevel3;

    /// <summary>
    /// 奖品数组
    /// </summary>
    [SerializeField]
    private CommonItemBrief[] m_RewardItemArr;

    /// <summary>
    /// 记录实例
    /// </summary>
    [SerializeField]
    private GameObject m_RecordPreb;

    /// <summary>
    /// 记录父对象
    /// </summary>
    [SerializeField]
    private Transform m_RecordParent;

    /// <summary>
    /// 剩余次数
    /// </summary>
    [SerializeField]
    private Text m_TimesTxt;

    /// <summary>
    /// 记录详情实例
    /// </summary>
    [SerializeField]
    private GameObject m_RecordDetailPreb;

    /// <summary>
    /// 挑战确认实例
    /// </summary>
    [SerializeField]
    private GameObject m_ConfirmViewPreb;

    /// <summary>
    /// 占领者对象
    /// </summary>
    [SerializeField]
    private GameObject m_OccupantObj;

    /// <summary>
    /// 关卡图标
    /// </summary>
    [SerializeField]
    private Image m_StageIcon;

    /// <summary>
    /// 关卡名称
    /// </summary>
    [SerializeField]
    private Text m_StageNameTxt;

    /// <summary>
    /// 关卡图标数组
    /// </summary>
    [SerializeField]
    private Sprite[] m_StageIconArr;

    /// <summary>
    /// 积分值
    /// </summary>
    [SerializeField]
    private Text m_OccupantScoreTxt;

    /// <summary>
    /// 积分值音符数组
    /// </summary>
    [SerializeField]
    private GameObject[] m_OccupantNoteArr;

    /// <summary>
    /// 积分等级脚本
    /// </summary>
    [SerializeField]
    private ScoreLevel m_OccupantScoreLevel;

    /// <summary>
    /// 服装界面预设
    /// </summary>
    [SerializeField]
    private GameObject m_ClothViewPreb;

    /// <summary>
    /// 所有人
    /// </summary>
    [SerializeField]
    private Text m_OccupyName;

    /// <summary>
    /// 所有者信息组
    /// </summary>
    [SerializeField]
    private GameObject m_OccupyInfoGroup;
    #endregion

    #region 模型信息栏

    /// <summary>
    /// 左上角模型显示坐标
    /// </summary>
    [SerializeField]
    private Transform m_TopLeftShowModel;

    /// <summary>
    /// 右下角模型显示坐标
    /// </summary>
    [SerializeField]
    private Transform m_BottomRightShowModel;

    /// <summary>
    /// 模型缩放
    /// </summary>
    [SerializeField]
    private FittingZoom m_FittingZoom;
    
    /// <summary>
    /// 角色相机UI显示
    /// </summary>
    [SerializeField]
    private RawImage m_ModelView;

    /// <summary>
    /// 关卡图标名称
    /// </summary>
    private string m_StageIconName;

    /// <summary>
    /// 角色实例
    /// </summary>
    private GamePlayer m_Player;

    /// <summary>
    /// 渲染材质
    /// </summary>
    private RenderTexture m_RenderTexture;

    /// <summary>
    /// 当前关卡Id
    /// </summary>
    private int m_StageId;

    /// <summary>
    /// 协程实例
    /// </summary>
    private Coroutine m_MyCoroutine;

    /// <summary>
    /// 角色属性
    /// </summary>
    private PlayerAttrData m_PlayAttrData = new PlayerAttrData();

    /// <summary>
    /// Atlas加载类
    /// </summary>
    private AtlasLoader m_AtlasLoader;

    /// <summary>
    /// 图标名
    /// </summary>
    private string m_IconName;

    /// <summary>
    /// 图标是否设置过
    /// </summary>
    private bool m_IconSet;

    /// <summary>
    /// 换装界面对象
    /// </summary>
    private ClothView m_ClothView;

    /// <summary>
    /// 记录详解界面
    /// </summary>
    private GBRecordDetail m_RecordDetailView;

    /// <summary>
    /// 用于保存挑战记录
    /// </summary>
    private List<GBBattleRecordItem> m_RecordList = new List<GBBattleRecordItem>();

    /// <summary>
    /// 挑战确认界面
    /// </summary>
    private GBChallengeConfirmView m_ConfirmView;

    #endregion

    #region 属性
    /// <summary>
    /// 服装界面
    /// </summary>
    private ClothView ClothView
    {
        get
        {
            // Created only on first access and kept for reuse; it is parented to this view's
            // parent, so it is a sibling of this panel and stays active when this panel is
            // deactivated.
            if (m_ClothView == null)
            {
                GameObject go = (GameObject)Instantiate(m_ClothViewPreb);
                go.transform.SetParent(transform.parent);
                go.transform.localScale = Vector3.one;
                // Zero anchored position and size delta make the instance follow its anchors in
                // the new parent instead of keeping the prefab's offsets.
                go.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
                go.GetComponent<RectTransform>().sizeDelta = Vector2.zero;
                m_ClothView = go.GetComponent<ClothView>();
            }

            return m_ClothView;
        }
    }

    /// <summary>
    /// 记录详解界面对象
    /// </summary>
    private GBRecordDetail RecordDetailView
    {
        get
        {
            if (m_RecordDetailView == null)
            {
                // Unlike ClothView, the detail panel is parented under this view, so it is hidden
                // together with it.
                GameObject go = (GameObject)Instantiate(m_RecordDetailPreb);
                go.transform.SetParent(transform);
                go.transform.localScale = Vector3.one;
                go.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
                go.GetComponent<RectTransform>().sizeDelta = Vector2.zero;

                m_RecordDetailView = go.GetComponent<GBRecordDetail>();
            }

            return m_RecordDetailView;
        }
    }

    /// <summary>
    /// 挑战界面
    /// </summary>
    public GBChallengeConfirmView ConfirmView
    {
        get
        {
            if (m_ConfirmView == null)
            {
                // Same create-on-first-read pattern as RecordDetailView, also parented under this
                // view.
                GameObject go = (GameObject)Instantiate(m_ConfirmViewPreb);
                go.transform.SetParent(transform);
                go.transform.localScale = Vector3.one;
                go.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
                go.GetComponent<RectTransform>().sizeDelta = Vector2.zero;

                m_ConfirmView = go.GetComponent<GBChallengeConfirmView>();
            }

            return m_ConfirmView;
        }
    }
    #endregion

    /// <summary>
    /// 显示信息界面
    /// </summary>
    public void ShowView(DanceGroupWarStageInfoUIStateNtf ntf, string stageIconName)
    {
        // The stage id and icon name are kept for HideView, the challenge button and the record
        // detail panel, which all run after this call.
        m_StageId = ntf.stageId;
        m_StageIconName = stageIconName;

        RoomMusicInfo info = MusicData.GetMusicInfoByID(ntf.songId);
        if (info != null)
        {
            // The previous loader is released only after the new load has been started.
            AtlasLoader oldLoader = m_AtlasLoader;

            m_IconName = info.MusicIcon;
            // With both an atlas path and an icon name, a new load starts and m_IconSet false lets
            // Update assign the sprite once the atlas is ready; otherwise m_IconSet true keeps
            // Update from looking up a sprite.
            if (!string.IsNullOrEmpty(info.IconPath) && !string.IsNullOrEmpty(m_IconName))
            {
                m_AtlasLoader = AtlasLoader.LoadAtlas(info.IconPath);
                m_IconSet = false;
            }
            else
            {
                m_IconSet = true;
            }

            if (oldLoader != null)
            {
                oldLoader.ReleaseAtlas();
            }

            // The icon is hidden in both branches; only Update shows it, after a successful sprite
            // lookup.
            m_SongIcon.gameObject.SetActive(false);
            m_SongNameTxt.text = info.MusicName;
            m_SingerTxt.text = info.SongerName;
            // The BPM is truncated for display, e.g. 128.7 shows as 128.
            m_BpmTxt.text = ((int)info.MusicBpm).ToString();
            m_BpmLabel.SetActive(true);
        }
        else
        {
            m_SongIcon.gameObject.SetActive(false);
            m_SongNameTxt.text = string.Empty;
            m_SingerTxt.text = string.Empty;
            m_BpmTxt.text = string.Empty;
            m_BpmLabel.SetActive(false);
        }

        // Modes or stage types the switches do not list yield an empty label.
        m_ModeTxt.text = GetModeNameByType((EDanceMode)ntf.danceMode);
        m_TypeTxt.text = GetStageTypeName(ntf.stageType);

        // Lights the first difficuty entries of the fixed array; e.g. difficulty 3 with five
        // entries lights entries 0 to 2. A value above the array length lights all of them, and
        // zero or less lights none.
        for (int i = 0; i < m_DiffArr.Length; i++)
        {
            m_DiffArr[i].gameObject.SetActive(i < ntf.difficuty);
        }

        // Star levels 1 to 3 map to the three labels; a level missing from starBonuses shows 0.
        m_ScoreLevel1.text = ntf.starBonuses.ContainsKey(1) ? ntf.starBonuses[1].ToString() : "0";
        m_ScoreLevel2.text = ntf.starBonuses.ContainsKey(2) ? ntf.starBonuses[2].ToString() : "0";
        m_ScoreLevel3.text = ntf.starBonuses.ContainsKey(3) ? ntf.starBonuses[3].ToString() : "0";

        ShowRewards(ntf.rewards);
        ShowRecords(ntf.challengeRecords);

        // Shown as remaining over total, e.g. 2/5, read from the shared battle logic rather than
        // from the notification.
        m_TimesTxt.text = GuildBattleLogic.Instance.LeftChallengeTimes + "/" + GuildBattleLogic.Instance.TotalChallengeTimes;

        //判断当前关卡是否有占领者
        if (ntf.occupierInfos == null || ntf.occupierInfos.Count == 0)
        {
            // With no occupier, the stage icon and name replace the occupant block; the icon hides
            // if no sprite in m_StageIconArr has that name.
            m_OccupantObj.SetActive(false);
            Sprite sprite = GetStageSpriteByName(stageIconName);
            if (sprite != null)
            {
                m_StageIcon.sprite = sprite;
                m_StageIcon.gameObject.SetActive(true);
            }
            else
            {
                m_StageIcon.gameObject.SetActive(false);
            }

            m_StageNameTxt.text = ntf.stageName;

            m_OccupyInfoGroup.SetActive(false);
        }
        else
        {
            m_OccupyInfoGroup.SetActive(true);
            // Only the first occupier is used, and its attribute notification is read from index 0
            // of occupierPlayerAttrClientNtfs.
            m_OccupyName.text = ntf.occupierInfos[0].playerInfo.name;

            PlayerAttrClientNtf attrNtf = ntf.occupierPlayerAttrClientNtfs[0];
            // Decode fills AttrsDict, which is merged into the single m_PlayAttrData instance that
            // later calls and the clothing button also use.
            attrNtf.Decode();
            m_PlayAttrData.Merge(attrNtf.AttrsDict);

            m_OccupantObj.SetActive(true);
            m_StageIcon.gameObject.SetActive(false);
            m_StageNameTxt.text = string.Empty;
            m_OccupantScoreTxt.text = ntf.occupierInfos[0].mark.ToString();

            // Same rule as the difficulty row: 2 stars light the first two notes.
            for (int i = 0; i < m_OccupantNoteArr.Length; i++)
            {
                m_OccupantNoteArr[i].SetActive(i < ntf.occupierInfos[0].stars);
            }

            m_OccupantScoreLevel.RefreshUI(ntf.occupierInfos[0].grade);

            // The coroutine runs on GameMain.maingame, so deactivating this panel does not stop
            // it; HideView stops it through this stored handle.
            m_MyCoroutine = GameMain.maingame.StartCoroutine(CreateRole(m_PlayAttrData));
        }

        gameObject.SetActive(true);
        // Moved last among its siblings so it draws above the other children of the same parent.
        gameObject.transform.SetAsLastSibling();
    }

    /// <summary>
    /// 关闭按钮处理
    /// </summary>
    public void OnClickCloseBtn()
    {
        HideView();
    }

    /// <summary>
    /// 换装按钮处理
    /// </summary>
    public void OnClickClothBtn()
    {
        //保障当前有数据可进行换装操作
        if (m_PlayAttrData != null)
        {
            // Opens the clothing panel, created on first use, with the occupant's merged
            // attributes.
            ClothView.ShowView(m_PlayAttrData, null);
        }
    }

    /// <summary>
    /// 挑战按钮处理
    /// </summary>
    public void OnChallengeBtnClick()
    {
        // Passes the stage id stored by the latest ShowView call.
        ConfirmView.ShowView(m_StageId);
    }

    /// <summary>
    /// 记录详解按钮回调
    /// </summary>
    /// <param name="record">记录详情</param>
    private void OnDetailAction(ChallengeRecord record)
    {
        // Called by record items through the callback given in ShowRecords; the icon name comes
        // from the latest ShowView.
        RecordDetailView.ShowView(record, m_StageIconName);
    }

    /// <summary>
    /// 隐藏界面
    /// </summary>
    private void HideView()
    {
        DanceGroupWarOpenStageInfoUIReq req = new DanceGroupWarOpenStageInfoUIReq();
        req.stageId = m_StageId;

        // The request carries only the stage id; opCode is not set here, unlike the request sent
        // on stage click.
        ClientNet.SendMessage(req);

        // Stopping the model coroutine before hiding keeps it from continuing setup after the
        // panel closes.
        if (m_MyCoroutine != null)
        {
            GameMain.maingame.StopCoroutine(m_MyCoroutine);
            m_MyCoroutine = null;
        }

        // Deactivating triggers OnDisable, which releases atlases and destroys the model.
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 获取模式类型
    /// </summary>
    /// <param name="danceMode">模式</param>
    /// <returns>模式类型名称</returns>
    private string GetModeNameByType(EDanceMode danceMode)
    {
        // Each listed mode maps to a localized tip key.
        switch (danceMode)
        {
            case EDanceMode.Audition:
                return SystemTips.GetTipsContent("DanceMode_Audition");
            case EDanceMode.Beatup:
                return SystemTips.GetTipsContent("DanceMode_Beatup");
            case EDanceMode.Bubble:
                return SystemTips.GetTipsContent("DanceMode_Bubble");
            case EDanceMode.Karaoke:
                return SystemTips.GetTipsContent("DanceMode_Karaoke");
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// 获取关卡类型下的类型名称
    /// </summary>
    /// <param name="stageType">关卡类型</param>
    /// <returns>类型名称</returns>
    private string GetStageTypeName(int stageType)
    {
        switch (stageType)
        {
            case 1:
                return SystemTips.GetTipsContent("GuildBattle_StageType_One");
            case 2:
                return SystemTips.GetTipsContent("GuildBattle_StageType_Two");
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// 显示奖励
    /// </summary>
    /// <param name="itemList">奖励列表</param>
    private void ShowRewards(List<ItemAddInfo> itemList)
    {
        // Fills slots in list order; slots past the list's end, or every slot when the list is
        // null, are hidden, and items beyond the slot count are not shown.
        for (int i = 0; i < m_RewardItemArr.Length; i++)
        {
            if (itemList != null && i < itemList.Count)
            {
                m_RewardItemArr[i].InitItem(new CommonItemInfo() { ItemId = itemList[i].ItemId, Count = itemList[i].ItemCount, LeftTime = itemList[i].ItemDuration }, true, true);
                m_RewardItemArr[i].SetViewVisible(true);
            }
            else
            {
                m_RewardItemArr[i].SetViewVisible(false);
            }
        }
    }

    /// <summary>
    /// 显示记录列表
    /// </summary>
    private void ShowRecords(List<ChallengeRecord> recordList)
    {
        // Items are pooled: every existing one is hidden first, then reused in order, and new ones
        // are instantiated only when records outnumber pooled items. The pool never shrinks; e.g.
        // a pool of 3 and 5 records reinitializes 3 and creates 2, leaving 5 for later calls.
        for (int i = 0; i < m_RecordList.Count; i++)
        {
            m_RecordList[i].SetViewVisible(false);
        }

        // Sorts the caller's list in place by challengeTime descending, so the newest record comes
        // first.
        recordList.Sort((ChallengeRecord record1, ChallengeRecord record2) => { return record2.challengeTime.CompareTo(record1.challengeTime); });

        if (recordList.Count > 0)
        {
            for (int i = 0; i < recordList.Count; i++)
            {
                if (i < m_RecordList.Count)
                {
                    m_RecordList[i].InitItem(recordList[i], OnDetailAction);
                }
                else
                {
                    GameObject go = (GameObject)Instantiate(m_RecordPreb);
                    go.transform.SetParent(m_RecordParent);
                    // Reset after SetParent so the new item starts at its parent's origin with
                    // unit scale.
                    go.transform.localPosition = Vector3.zero;
                    go.transform.localScale = Vector3.one;

                    GBBattleRecordItem item = go.GetComponent<GBBattleRecordItem>();
                    item.InitItem(recordList[i], OnDetailAction);

                    m_RecordList.Add(item);
                }
            }
        }
    }

    /// <summary>
    /// 释放图集
    /// </summary>
    private void ReleaseAtlas()
    {
        // Releases the song icon atlas and clears the flag so Update stops reading from it, then
        // releases each reward slot's atlas.
        if (m_AtlasLoader != null)
        {
            m_AtlasLoader.ReleaseAtlas();
            m_AtlasLoader = null;
        }

        m_IconSet = false;
        m_SongIcon.gameObject.SetActive(false);
        for (int i = 0; i < m_RewardItemArr.Length; i++)
        {
            m_RewardItemArr[i].ReleaseAtlas();
        }
    }

    /// <summary>
    /// 根据名称获取关卡Icon
    /// </summary>
    /// <param name="stageIconName">关卡名称</param>
    /// <returns>关卡Icon</returns>
    private Sprite GetStageSpriteByName(string stageIconName)
    {
        // Linear search by exact sprite name; returns the first match, or null when none matches.
        for (int i = 0; i < m_StageIconArr.Length; i++)
        {
            if (m_StageIconArr[i].name.Equals(stageIconName))
            {
                return m_StageIconArr[i];
            }
        }

        return null;
    }

    /// <summary>
    /// 创建角色
    /// </summary>
    /// <param name="data">角色属性数据</param>
    /// <returns>协程</returns>
    private IEnumerator CreateRole(PlayerAttrData data)
    {
        // The player logic is created once and reused; data only matters on that first creation.
        if (m_Player == null)
        {
            m_Player = GamePlayer.CreatePlayerLogic(data);
        }

        // The model setup is stepped manually, one MoveNext per frame, so whatever the inner
        // iterator yields is ignored and each step simply waits one frame.
        IEnumerator itor = m_Player.CreatePlayerPhysic(EGameLayer.Player_UI, false);

        while (itor.MoveNext())
        {
            yield return null;
        }

        // The UI camera is built from the world positions of the top-left and bottom-right
        // markers.
        Camera roleCamera = m_Player.CreateUIRoleCamera(m_TopLeftShowModel.position, m_BottomRightShowModel.position, null, EGameLayer.Player_UI);

        //调整模型位置
        m_Player.transform.position = UiPlayerModelPos.GbStageInfoViewPos;

        //调整相机参数
        roleCamera.clearFlags = CameraClearFlags.Color;
        // A fully transparent clear colour leaves only the model visible in the RawImage.
        roleCamera.backgroundColor = new Color(0, 0, 0, 0);

        roleCamera.rect = new Rect(0, 0, 1, 1);

        //挂截Camera上的缩放
        m_FittingZoom.TargetPlayer = m_Player;

        m_Player.RoleAni.PlayerJustStand();

        // The texture size is taken from the RawImage's rect when first created and reused
        // afterwards, so a later resize keeps the old resolution; the last argument requests 4x
        // anti-aliasing.
        Vector2 areaSize = m_ModelView.transform.GetComponent<RectTransform>().rect.size;
        if (m_RenderTexture == null)
        {
            m_RenderTexture = RenderTexture.GetTemporary((int)areaSize.x, (int)areaSize.y, 2, RenderTextureFormat.ARGB32, RenderTextureReadWrite.Default, 4);
        }

        roleCamera.targetTexture = m_RenderTexture;

        m_ModelView.texture = m_RenderTexture;
        m_ModelView.gameObject.SetActive(true);
    }

    private void Update()
    {
        // Polls each frame until a pending load is ready, then runs once per load because
        // m_IconSet is set afterwards whether or not the sprite exists.
        if (m_IconSet == false && m_AtlasLoader != null && m_AtlasLoader.AssetReady)
        {
            Sprite iconSprite = m_AtlasLoader.GetSprite(m_IconName);
            if (iconSprite != null)
            {
                m_SongIcon.sprite = iconSprite;
                m_SongIcon.gameObject.SetActive(true);
            }
            else
            {
                m_SongIcon.gameObject.SetActive(false);
                // A missing sprite is logged and the icon stays hidden.
                Debug.LogError(m_IconName + " is not exist in " + m_AtlasLoader.AtlasName);
            }

            m_IconSet = true;
        }
    }

    private void OnDisable()
    {
        // Runs whenever the object is deactivated, including from HideView, undoing the atlas
        // loads and model creation done by ShowView.
        ReleaseAtlas();

        if (m_Player != null)
        {
            GamePlayer.DestoryGamePlayer(m_Player);
        }
    }
}
