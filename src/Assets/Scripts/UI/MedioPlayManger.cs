/*
 * Resumes or pauses the current background music through BgMusicManager and swaps the two buttons,
 * so only the one for the opposite action is visible.
 */
using UnityEngine;
using UnityEngine.UI;

public class MedioPlayManger : MonoBehaviour {

    [SerializeField]
    private GameObject m_MusicPlayButton;
    [SerializeField]
    private GameObject m_MusicPauseButton;
    [SerializeField]
    private Text m_MusicNameText;

    public void PlayMusic()
    {
        BgMusicManager.Instance.ResumeCurMusic();
        RefreshMusicBtn(true);
    }

    public void PauseMusic()
    {
        BgMusicManager.Instance.PauseCurMusic();
        RefreshMusicBtn(false);
    }

    public void RefreshMusicBtn(bool isPlaying)
    {
        m_MusicPlayButton.SetActive(!isPlaying);
        m_MusicPauseButton.SetActive(isPlaying);
    }
}
