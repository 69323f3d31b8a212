using UnityEngine;

// The background music of each place and the match song's pause and resume. The engine stand-in plays no sound,
// so the background music is the state of what would be playing.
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
    private bool m_Paused = false;
    private float m_MatchMusicTime = -1f;
    private EBgMusicType m_CurMusicType;
    private int m_CurMusicId;

    public AudioSource MatchAudioSource { get; set; }

    public bool EnableBgMusic
    {
        get { return m_EnableBgMusic; }
        set { m_EnableBgMusic = value; }
    }

    public void PlayBgMusic(EBgMusicType musicType, int musicId = 0)
    {
        m_CurMusicType = musicType;
        m_CurMusicId = musicId;
        m_Paused = false;
    }

    public void PauseCurMusic()
    {
        m_Paused = true;
    }

    public void ResumeCurMusic()
    {
        m_Paused = false;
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
