using UnityEngine;

// The background music of each place and the match song's pause and resume. The engine stand-in plays no sound,
// so the place music calls do nothing; the match song keeps its time for the resume.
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

    public AudioSource MatchAudioSource { get; set; }

    public bool EnableBgMusic
    {
        get { return m_EnableBgMusic; }
        set { m_EnableBgMusic = value; }
    }

    public void PlayBgMusic(EBgMusicType musicType, int musicId = 0)
    {
    }

    public void PauseCurMusic()
    {
    }

    public void ResumeCurMusic()
    {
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
