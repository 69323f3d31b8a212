/*
 * Shows song details once (name, singer, BPM) and then match progress as it advances: the
 * remaining time, a progress bar and a section counter.
 */
using UnityEngine;
using UnityEngine.UI;

public class MatchBasicInfo : MonoBehaviour
{
    [SerializeField]
    private Text m_MusicNameText;
    [SerializeField]
    private Text m_SingerText;
    [SerializeField]
    private Text m_BPMText;
    [SerializeField]
    private Text m_TimeText;
    [SerializeField]
    private Image m_TimeProgress;
    [SerializeField]
    private Text m_SectionText;

    public void SetBasicInfo(string musicName, string singerName, float bpm)
    {
        m_MusicNameText.text = musicName;
        m_SingerText.text = singerName;
        // BPM is truncated, not rounded: 128.7 shows as "BPM:128".
        m_BPMText.text = "BPM:" + (int)bpm;
    }

    public void UpdateTime(float curTime, float matchTime)
    {
        // Remaining whole seconds, floored at zero. For example, 200.5 minus 75.2 is 125.3, which
        // becomes 125 and shows as "02:05".
        int left = Mathf.Max(0, (int)(matchTime - curTime));
        m_TimeText.text = (left / 60).ToString("D2") + ":" + (left % 60).ToString("D2");
        // The fill is the elapsed fraction clamped to 0..1; a zero or negative match time gives 0
        // instead of dividing by it.
        m_TimeProgress.fillAmount = matchTime > 0 ? Mathf.Clamp01(curTime / matchTime) : 0f;
    }

    public void UpdateSection(int curSection, int matchSection)
    {
        m_SectionText.text = curSection + "/" + matchSection;
    }
}
