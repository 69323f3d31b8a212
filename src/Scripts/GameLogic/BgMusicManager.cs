using System.Collections;
using StaticData;
using UnityEngine;

// The background music, played by the one AudioSource that the manager keeps: a place's own (the world, the dance
// lobby, the wedding, before the first tutorial: its EBgMusicType's music in Res/Music) or a song's (the wait room's
// song, a song's preview in the song list: its MusicResource), loaded as the match loads its song. With the music
// switch off nothing plays. Voice chat, video, the tutorial and scene loading pause it and resume it; the match
// song's own pause and resume keep its time.
public class BgMusicManager
{
    private static BgMusicManager s_Instance = null;
    public static BgMusicManager Instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = new BgMusicManager();
            }
            return s_Instance;
        }
    }

    private bool m_EnableBgMusic = true;
    private float m_MatchMusicTime = -1f;
    private float m_CurMusicTime = -1f;
    private EBgMusicType m_CurMusicType = EBgMusicType.World;
    private int m_CurMusicId = 0;
    private AudioSource m_BgAudioSource = null;
    private MusicLoader m_BgMusicLoader = null;

    public AudioSource MatchAudioSource { get; set; }

    public bool EnableBgMusic
    {
        get { return m_EnableBgMusic; }
        set
        {
            if (m_EnableBgMusic != value)
            {
                m_EnableBgMusic = value;
                PlayBgMusic(m_CurMusicType, m_CurMusicId);
            }
        }
    }

    public void PlayBgMusic(EBgMusicType musicType, int musicId = 0)
    {
        m_CurMusicType = musicType;
        m_CurMusicId = musicId;
        m_CurMusicTime = -1f;
        if (m_BgAudioSource == null)
        {
            GameObject musicObject = new GameObject("BgMusicManager");
            Object.DontDestroyOnLoad(musicObject);
            m_BgAudioSource = musicObject.AddComponent<AudioSource>();
            m_BgAudioSource.loop = true;
        }
        m_BgAudioSource.Stop();
        m_BgAudioSource.clip = null;
        if (m_BgMusicLoader != null)
        {
            m_BgMusicLoader.ReleaseMusic();
            m_BgMusicLoader = null;
        }

        string musicName = musicType.ToString();
        if (musicType == EBgMusicType.Match || musicType == EBgMusicType.Audition)
        {
            MusicStaticData song = StaticDataVisitor.Instance.GetDataById<MusicStaticData>(musicId);
            musicName = song != null ? song.MusicResource : null;
        }
        if (m_EnableBgMusic && musicName != null)
        {
            m_BgMusicLoader = MusicLoader.LoadMusic(musicName);
            GameMain.maingame.StartCoroutine(PlayLoadedMusic(m_BgMusicLoader));
        }
    }

    private IEnumerator PlayLoadedMusic(MusicLoader loader)
    {
        while (loader == m_BgMusicLoader && !loader.AssetReady)
        {
            yield return null;
        }
        if (loader == m_BgMusicLoader)
        {
            m_BgAudioSource.clip = loader.GetMusic();
            m_BgAudioSource.Play();
        }
    }

    public void PauseCurMusic()
    {
        if (m_BgAudioSource != null && m_BgAudioSource.isPlaying)
        {
            m_CurMusicTime = m_BgAudioSource.time;
            m_BgAudioSource.Stop();
        }
    }

    public void ResumeCurMusic()
    {
        if (m_BgAudioSource != null && m_CurMusicTime >= 0f && m_EnableBgMusic)
        {
            m_BgAudioSource.time = m_CurMusicTime;
            m_BgAudioSource.Play();
        }
        m_CurMusicTime = -1f;
    }

    public void PauseMatchMusic()
    {
        if (MatchAudioSource != null && MatchAudioSource.isPlaying)
        {
            m_MatchMusicTime = MatchAudioSource.time;
            MatchAudioSource.Stop();
        }
    }

    public void ResumeMatchMusic()
    {
        if (MatchAudioSource != null && m_MatchMusicTime >= 0f)
        {
            MatchAudioSource.time = m_MatchMusicTime;
            MatchAudioSource.Play();
        }
        m_MatchMusicTime = -1f;
    }
}
