/*
 * Shows a head-to-head detail panel for one ChallengeRecord. ShowView with null hides the panel;
 * otherwise it fills the challenger side and then the occupant side. The occupant side shows the
 * defender's card, score, grade, notes and hit counts, or, when there is no defender, zeros plus
 * the stage name and stage icon. The stage icon is found by matching a given name against the
 * sprite names in m_StageIconArr.
 */
using System;

using UnityEngine;


using UnityEngine.EventSystems;
using UnityEngine.UI;
using Protocols;
public class GBRecordDetail : MonoBehaviour
{
    [SerializeField]
    GameObject m_WinLogo;

    [SerializeField]
    BusinessCardItem m_ChallengerInfo;
    [SerializeField]
    BusinessCardItem m_OccupantInfo;

    [SerializeField]
    Text m_ChallengerScoreTxt;
    [SerializeField]
    ScoreLevel m_ChallengerScoreLevel;

    [SerializeField]
    Text m_ChallengerNameTxt;
    [SerializeField]
    GameObject[] m_ChallengerNoteArr;

    [SerializeField]
    Text m_OccupantScoreTxt;
    [SerializeField]
    ScoreLevel m_OccupantScoreLevel;

    [SerializeField]
    Text m_OccupantNameTxt;
    [SerializeField]
    GameObject[] m_OccupantNoteArr;
    [SerializeField]
    GameObject m_OccupantContent;

    [SerializeField]
    Text m_ChallengerPerfectTxt;
    [SerializeField]
    Text m_ChallengerGreatTxt;
    [SerializeField]
    Text m_ChallengerGoodTxt;
    [SerializeField]
    Text m_ChallengerBadTxt;
    [SerializeField]
    Text m_ChallengerMissTxt;
    [SerializeField]
    Text m_ChallengerComboTxt;
    [SerializeField]
    Text m_ChallengerConPTxt;


    [SerializeField]
    Text m_OccupantPerfectTxt;
    [SerializeField]
    Text m_OccupantGreatTxt;
    [SerializeField]
    Text m_OccupantGoodTxt;
    [SerializeField]
    Text m_OccupantBadTxt;
    [SerializeField]
    Text m_OccupantMissTxt;
    [SerializeField]
    Text m_OccupantComboTxt;
    [SerializeField]
    Text m_OccupantConPTxt;

    [SerializeField]
    Image m_StageIcon;
    [SerializeField]
    Text m_StageName;
    /// <summary>
    /// Candidate stage icons; GetStageSpriteByName matches on each sprite's asset name.
    /// </summary>
    [SerializeField]
    Sprite[] m_StageIconArr;


    /// <summary>
    /// stageIconName matters only when there is no defender, because the icon is hidden otherwise.
    /// </summary>
    public void ShowView(ChallengeRecord record,string stageIconName)
    {
        if (record == null)
        {
            SetViewVisible(false);
            return;
        }

        // The win logo shows only when winOrLose equals 1; any other value hides it.
        m_WinLogo.SetActive(record.winOrLose == 1);

        //ReCordUI
        //Challenge
        var info = new BusinessCardInfo();
        info.IsVIP = record.attacker.playerInfo.isVIP;
        info.Level = record.attacker.playerInfo.level;
        info.RoleId = record.attacker.playerInfo.id;
        info.RoleName = record.attacker.playerInfo.name;
        info.Sex = record.attacker.playerInfo.sex;
        info.VIPLevel = record.attacker.playerInfo.vipLevel;

        m_ChallengerInfo.RefreshUI(info);

        m_ChallengerScoreTxt.text = record.attacker.mark.ToString();
        m_ChallengerScoreLevel.RefreshUI(record.attacker.grade);

        // When the challenger is the local player's own role, a localized tips label replaces the
        // name.
        m_ChallengerNameTxt.text = record.attacker.playerInfo.id != GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId ? record.attacker.playerInfo.name : SystemTips.GetTipsContent("GuildBattle_MyRatingLabel");
        int i = 0;
        // Note i is shown when i is below the star count: 2 stars over 5 notes shows notes 0 and
        // 1.
        for (i = 0; i < m_ChallengerNoteArr.Length; i++)
        {
            if (i < record.attacker.stars)
            {
                m_ChallengerNoteArr[i].SetActive(true);
            }
            else
            {
                m_ChallengerNoteArr[i].SetActive(false);
            }
        }


        // Dictionary indexing throws KeyNotFoundException if any of the five ERoundRank keys is
        // missing, so dictRankNum must hold all of them.
        m_ChallengerPerfectTxt.text = record.attacker.dictRankNum[ERoundRank.Perfect].ToString();
        m_ChallengerGreatTxt.text = record.attacker.dictRankNum[ERoundRank.Great].ToString();
        m_ChallengerGoodTxt.text = record.attacker.dictRankNum[ERoundRank.Good].ToString();
        m_ChallengerBadTxt.text = record.attacker.dictRankNum[ERoundRank.Bad].ToString();
        m_ChallengerMissTxt.text = record.attacker.dictRankNum[ERoundRank.Miss].ToString();
        m_ChallengerComboTxt.text = record.attacker.comboNum.ToString();
        m_ChallengerConPTxt.text = record.attacker.continuePerfectNum.ToString();

        // With no defender, the occupant block is hidden and its counters are reset to zero, so
        // values from a previously shown record do not remain.
        if (record.defender == null)
        {
            m_OccupantContent.SetActive(false);
            for (i = 0; i < m_OccupantNoteArr.Length; i++)
            {
                m_OccupantNoteArr[i].SetActive(false);
            }
            m_OccupantPerfectTxt.text = "0";
            m_OccupantGreatTxt.text = "0";
            m_OccupantGoodTxt.text = "0";
            m_OccupantBadTxt.text = "0";
            m_OccupantMissTxt.text = "0";
            m_OccupantComboTxt.text = "0";
            m_OccupantConPTxt.text = "0";

            // The icon is shown only when a sprite with exactly that name exists; otherwise the
            // image object is hidden.
            var s = GetStageSpriteByName(stageIconName);
            if (s != null)
            {
                m_StageIcon.sprite = s;
                m_StageIcon.gameObject.SetActive(true);
            }
            else
            {
                m_StageIcon.gameObject.SetActive(false);
            }
            m_StageName.text = record.stageName;
            // The stage name goes into the occupant name text as well as the stage name field.
            m_OccupantNameTxt.text = record.stageName;
        }
        else
        {
            m_OccupantContent.SetActive(true);
            var info2 = new BusinessCardInfo();
            info2.IsVIP = record.defender.playerInfo.isVIP;
            info2.Level = record.defender.playerInfo.level;
            info2.RoleId = record.defender.playerInfo.id;
            info2.RoleName = record.defender.playerInfo.name;
            info2.Sex = record.defender.playerInfo.sex;
            info2.VIPLevel = record.defender.playerInfo.vipLevel;

            m_OccupantInfo.RefreshUI(info2);

            m_OccupantScoreTxt.text = record.defender.mark.ToString();
            m_OccupantScoreLevel.RefreshUI(record.defender.grade);
            // Same own-role label rule as for the challenger.
            m_OccupantNameTxt.text = record.defender.playerInfo.id != GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId ? record.defender.playerInfo.name : SystemTips.GetTipsContent("GuildBattle_MyRatingLabel");
            for (i = 0; i < m_OccupantNoteArr.Length; i++)
            {
                if (i < record.defender.stars)
                {
                    m_OccupantNoteArr[i].SetActive(true);
                }
                else
                {
                    m_OccupantNoteArr[i].SetActive(false);
                }
            }

            m_OccupantPerfectTxt.text = record.defender.dictRankNum[ERoundRank.Perfect].ToString();
            m_OccupantGreatTxt.text = record.defender.dictRankNum[ERoundRank.Great].ToString();
            m_OccupantGoodTxt.text = record.defender.dictRankNum[ERoundRank.Good].ToString();
            m_OccupantBadTxt.text = record.defender.dictRankNum[ERoundRank.Bad].ToString();
            m_OccupantMissTxt.text = record.defender.dictRankNum[ERoundRank.Miss].ToString();
            m_OccupantComboTxt.text = record.defender.comboNum.ToString();
            m_OccupantConPTxt.text = record.defender.continuePerfectNum.ToString();

            // With a defender, the stage name and icon are cleared so they do not carry over from
            // an earlier record without a defender.
            m_StageName.text = string.Empty;
            m_StageIcon.gameObject.SetActive(false);
        }

        SetViewVisible(true);
    }
    public void HideView()
    {
        SetViewVisible(false);
    }

    void SetViewVisible(bool flag)
    {
        gameObject.SetActive(flag);
    }
    /// <summary>
    /// Linear, case-sensitive string.Equals comparison. Returns null when no sprite name matches or
    /// the array is empty.
    /// </summary>
    private Sprite GetStageSpriteByName(string stageIconName)
    {
        for (int i = 0; i < m_StageIconArr.Length; i++)
        {
            if (m_StageIconArr[i].name.Equals(stageIconName))
            {
                return m_StageIconArr[i];
            }
        }
        return null;
    }
}
