/*
 * MatchLogic holds the music info and stage data that callers set for a match. Its OnPrepareMatch
 * coroutine loads score config, then the song, then dance-room animations, one after another.
 * MatchMusicClip stays null until the song loader reports its asset ready. MatchMarkLogic forwards
 * round-mark notifications unchanged to the UI messenger.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using Protocols;
using StaticData;
/// <summary>
/// 比赛逻辑部分
/// </summary>
public class MatchLogic : LogicModule
{
    #region 静态实例

    private static MatchLogic s_MatchLogic = null;

    public static MatchLogic matchlogic
    {
        get
        {
            if (s_MatchLogic == null)
            {
                s_MatchLogic = new MatchLogic();
            }
            return s_MatchLogic;
        }
    }
    #endregion

    #region 字段、属性

    /// <summary>
    /// 比赛将使用的音乐信息
    /// </summary>
    private RoomMusicInfo m_MatchMusicInfo;
    public RoomMusicInfo MatchMusicInfo
    {
        get { return m_MatchMusicInfo; }
        set { m_MatchMusicInfo = value; }
    }

    /// <summary>
    /// 比赛模式将展示的舞台数据
    /// </summary>
    private byte[] m_szMatchStageData;
    public byte[] MatchStageData
    {
        get { return m_szMatchStageData; }
        set { m_szMatchStageData = value; }
    }

    //比赛将使用的音乐，由匹配时得到的音乐信息加载得到
    private MusicLoader m_MatchMusicLoader;
    /// <summary>
    /// Returns null while no loader exists or its asset is not ready yet.
    /// </summary>
    public AudioClip MatchMusicClip
    {
        get
        {
            AudioClip audioclip = null;
            if (m_MatchMusicLoader != null && m_MatchMusicLoader.AssetReady)
            {
                audioclip = m_MatchMusicLoader.GetMusic();
            }
            return audioclip;
        }
    }

    #endregion
    #region 方法
    
    /// <summary>
    /// 准备比赛资源
    /// </summary>
    public IEnumerator OnPrepareMatch()
    {
        // Config loading is synchronous, so it is done before the first yield.
        PrepareMatchConfig();

        // The nested enumerator is driven by hand: each of its steps becomes one yield null of
        // this coroutine, so the song is fully loaded before the animations start.
        IEnumerator itor = PrepareMatchMusic();
        while (itor.MoveNext()) yield return null;

        itor = PlayerAni.LoadDanceRoomAni();
        while (itor.MoveNext())
        {
            yield return null;
        }
    }

    /// <summary>
    /// 加载比赛将使用的音乐部分
    /// </summary>
    /// <returns></returns>
    public IEnumerator PrepareMatchMusic()
    {
        // Any earlier song is released first. If m_MatchMusicInfo is null the coroutine ends with
        // no loader, and MatchMusicClip stays null.
        ReleaseMatchMusic();
        if (m_MatchMusicInfo != null)
        {
            m_MatchMusicLoader = MusicLoader.LoadMusic(m_MatchMusicInfo.SongResName);
            // Polls once per step until the loader reports AssetReady.
            while (!m_MatchMusicLoader.AssetReady)
            {
                yield return null;
            }
        }
    }

    /// <summary>
    /// 加载比赛相关的配置信息
    /// </summary>
    public void PrepareMatchConfig()
    {
        GlobalFunc.LoadStaticBytes("score.bytes", typeof(AuditionModeConfig)
            , typeof(BubbleModeConfig), typeof(KaraokeModeConfig)
            , typeof(BeatupModeConfig));
    }

    public void ReleaseMatchMusic()
    {
        if (m_MatchMusicLoader != null)
        {
            m_MatchMusicLoader.ReleaseMusic();
            m_MatchMusicLoader = null;
        }
    }
	
	/// <summary>
	/// Releases the loaded song and drops all match data and the singleton, so the next matchlogic
	/// access starts empty.
	/// </summary>
	public override void ClearLogicData()
    {
        m_MatchMusicInfo = null;
        m_szMatchStageData = null;
        ReleaseMatchMusic();
        s_MatchLogic = null;
    }
    #endregion
}

class MatchMarkLogic : LogicModule
{
    #region 静态实例
    private static MatchMarkLogic s_MatchMarkLogic=null;
    public static MatchMarkLogic matchMarkLogic
    {
        get
        {
            if (s_MatchMarkLogic == null)
            {
                s_MatchMarkLogic = new MatchMarkLogic();
            }
            return s_MatchMarkLogic;
        }
    }
    #endregion
    #region 
    public override void RegisterLogicEvent()
    {
        AttachLogicEventProcesser("N2L_SyncRoundMarkNtf", OnHandleSyncRoundMark);
    }
    #endregion
    #region 方法
    private void OnHandleSyncRoundMark(Protocol protocol)
    {
        Protocols.SyncRoundMarkNtf ntf = protocol.GetBody() as Protocols.SyncRoundMarkNtf;
        // The notification body is passed on as-is, and the broadcast does not need a listener.
        Messenger<Protocols.SyncRoundMarkNtf>.Broadcast("L2U_MatchMark_SyncRoundMarkNtf", ntf, MessengerMode.DONT_REQUIRE_LISTENER);
    }
    public override void ClearLogicData()
    {
        s_MatchMarkLogic = null;
    }
    #endregion
}
