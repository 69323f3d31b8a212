/*
 * Brief card for a stage occupant that shows the face, sex icon, star notes and name, plus a score
 * text set separately.
 */
using UnityEngine;
using UnityEngine.UI;
using Protocols;

public class GBStageInfoBrief:MonoBehaviour
{
    [SerializeField]
    GameObject[] m_NoteObjs;
    [SerializeField]
    Text m_PlayerName;
    [SerializeField]
    FaceItem m_Head;
    [SerializeField]
    Text m_ScoreText;

    [SerializeField]
    RectTransform m_BG;

    [SerializeField]
    Image m_SexImg;

    [SerializeField]
    Sprite[] m_SexSprites;

    public void Refresh(StageIconPlayerInfo info,int stars)
    {
        m_Head.InitImageItem(info.playerInfo.id, info.playerInfo.sex);

        // Index 0 of m_SexSprites is used for male, index 1 for every other value.
        m_SexImg.sprite = info.playerInfo.sex == ESex.Male ? m_SexSprites[0] : m_SexSprites[1];

        SetNote(stars);
        m_PlayerName.text = info.playerInfo.name;
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Returns the background's sizeDelta, not its rendered rect size.
    /// </summary>
    public Vector2 GetSize()
    {
        return m_BG.sizeDelta;
    }

    /// <summary>
    /// The first stars notes are activated and the rest deactivated: with 4 notes and 1 star, note
    /// 0 shows and notes 1-3 hide.
    /// </summary>
    private void SetNote(int stars)
    {
        for (int i = 0; i < stars; i++)
        {
            m_NoteObjs[i].SetActive(true);
        }
        if (stars < m_NoteObjs.Length)
        {
            for (int i = stars; i < m_NoteObjs.Length; i++)
            {
                m_NoteObjs[i].SetActive(false);
            }
        }
    }

    public void SetScoreObjVisible(bool isVisible)
    {
        m_ScoreText.text = string.Empty;
        m_ScoreText.gameObject.SetActive(true);
    }

    public void RefreshScore(int score)
    {
        m_ScoreText.text = score.ToString();
    }

    public void HideView()
    {
        gameObject.SetActive(false);
    }
}
