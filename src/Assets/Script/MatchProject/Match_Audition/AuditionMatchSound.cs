/*
 * Plays one-shot clips through a single AudioSource for audition events: a perfect-bonus level, a
 * round's rank, or a step that was right or wrong.
 */
using UnityEngine;

public class AuditionMatchSound : MonoBehaviour
{
    [SerializeField]
    private AudioSource m_AudioSource;
    [SerializeField]
    private AudioClip[] m_PerfectBonusClips;
    [SerializeField]
    private AudioClip[] m_RoundFinishClips;
    [SerializeField]
    private AudioClip m_StepRightClip;
    [SerializeField]
    private AudioClip m_StepWrongClip;

    public void PerfectBonusSound(EMatchBeatBonus eBeatBonus)
    {
        // Bonus levels start at Lv1 = 1, so Lv1 plays clip 0. None gives -1, and the range check
        // drops it, as it drops any level past the array.
        int index = (int)eBeatBonus - 1;
        if (index >= 0 && index < m_PerfectBonusClips.Length)
        {
            m_AudioSource.PlayOneShot(m_PerfectBonusClips[index]);
        }
    }

    public void RoundFinishSound(EMatchBeatRank eBeatRank)
    {
        // The rank's enum value indexes the clip directly.
        int index = (int)eBeatRank;
        if (index >= 0 && index < m_RoundFinishClips.Length)
        {
            m_AudioSource.PlayOneShot(m_RoundFinishClips[index]);
        }
    }

    public void StepFinishSound(bool bRight)
    {
        m_AudioSource.PlayOneShot(bRight ? m_StepRightClip : m_StepWrongClip);
    }
}
