/*
 * Shows two columns of end-of-stage results side by side. InitMyScoreInfo fills the local column;
 * RefreshOthersScoreInfo fills a comparison column plus the other player's name. Each column shows
 * the combo count, the consecutive perfect count and the count for each of the five round ranks
 * read from dictRankNum. A null info blanks that column. The two methods write separate fields, so
 * either column can be refreshed without changing the other.
 */
using Protocols;
using UnityEngine;
using UnityEngine.UI;



public class MyScoresInfo : MonoBehaviour
{
    [SerializeField]
    private Text m_ComboCount;
    [SerializeField]
    private Text m_CompareComboCount;
    [SerializeField]
    private Text m_Combo_P_Count;
    [SerializeField]
    private Text m_CompareCombo_P_Count;
    [SerializeField]
    private Text m_Perfect;
    [SerializeField]
    private Text m_ComparePerfect;

    [SerializeField]
    private Text m_Great;
    [SerializeField]
    private Text m_CompareGreat;
    [SerializeField]
    private Text m_Good;
    [SerializeField]
    private Text m_CompareGood;
    [SerializeField]
    private Text m_Bad;
    [SerializeField]
    private Text m_CompareBad;
    [SerializeField]
    private Text m_Miss;
    [SerializeField]
    private Text m_CompareMiss;

    [SerializeField]
    private Text m_OthersNameText;

    public void InitMyScoreInfo(EndStagePlayerInfo info)
    {
        if (info != null)
        { 
            m_ComboCount.text = info.comboNum.ToString();
            m_Combo_P_Count.text = info.continuePerfectNum.ToString();
            // Each rank count is read from dictRankNum by its ERoundRank key.
            m_Perfect.text = info.dictRankNum[ERoundRank.Perfect].ToString();
            m_Great.text = info.dictRankNum[ERoundRank.Great].ToString();
            m_Good.text = info.dictRankNum[ERoundRank.Good].ToString();
            m_Bad.text = info.dictRankNum[ERoundRank.Bad].ToString();
            m_Miss.text = info.dictRankNum[ERoundRank.Miss].ToString();
        }
        else
        {
            // Null clears the texts so an earlier player's numbers don't linger.
            m_ComboCount.text = string.Empty;
            m_Combo_P_Count.text = string.Empty;
            m_Perfect.text = string.Empty;
            m_Great.text = string.Empty;
            m_Good.text = string.Empty;
            m_Bad.text = string.Empty;
            m_Miss.text = string.Empty;
        }


    }

    public void RefreshOthersScoreInfo(EndStagePlayerInfo info)
    {
        if (info != null)
        {
            m_CompareComboCount.text = info.comboNum.ToString();
            m_CompareCombo_P_Count.text = info.continuePerfectNum.ToString();
            m_ComparePerfect.text = info.dictRankNum[ERoundRank.Perfect].ToString();
            m_CompareGreat.text = info.dictRankNum[ERoundRank.Great].ToString();
            m_CompareGood.text = info.dictRankNum[ERoundRank.Good].ToString();
            m_CompareBad.text = info.dictRankNum[ERoundRank.Bad].ToString();
            m_CompareMiss.text = info.dictRankNum[ERoundRank.Miss].ToString();
            // The name comes from the wait room's player list by id, not from info. The result is
            // used without a check, so the id must be present there.
            WaitRoomPlayerInfo playerInfo = WaitRoomLogic.waitRoomlogic.GetPlayerById(info.id);
            m_OthersNameText.text = playerInfo.PlayerInfo.playerName;
        }
        else
        {
            m_CompareComboCount.text = string.Empty;
            m_CompareCombo_P_Count.text = string.Empty;
            m_ComparePerfect.text = string.Empty;
            m_CompareGreat.text = string.Empty;
            m_CompareGood.text = string.Empty;
            m_CompareBad.text = string.Empty;
            m_CompareMiss.text = string.Empty;
            // The name is cleared too, so the comparison column is fully empty.
            m_OthersNameText.text = string.Empty; ;
        }
    }

}
