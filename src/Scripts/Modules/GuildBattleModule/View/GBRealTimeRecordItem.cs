/*
 * Fills one row of the real-time challenge record list from a ChallengeRecord: time, the
 * attacker's card, grade, star notes, a side flag and a summary sentence. The parent
 * GBRealTimeRecordView supplies the flag sprites and the four tip formats. OnClickDetail sends the
 * stored record to the parent's detail panel, together with the stage icon name looked up from the
 * stored stage name.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Protocols;

public class GBRealTimeRecordItem : MonoBehaviour
{
    [SerializeField]
    GBRealTimeRecordView mRealTimeRecordView;

    [SerializeField]
    BusinessCardItem m_CardItem;

    [SerializeField]
    Image m_Flag;

    [SerializeField]
    ScoreLevel m_ScoreLevel;

    [SerializeField]
    GameObject[] yinFuArr;

    [SerializeField]
    Text m_TopTimeTxt;

    [SerializeField]
    Text m_TopTxt;

    /// <summary>
    /// Last record passed to InitItem; OnClickDetail does nothing until one is set.
    /// </summary>
    private ChallengeRecord m_Record;

    /// <summary>
    /// The attacker's stage name, or the record's own stage name when that is null or empty. It is
    /// used both in the summary and for the detail panel's icon lookup.
    /// </summary>
    private string m_strStageName;

    public void OnClickDetail()
    {
        if (m_Record != null)
        {
            mRealTimeRecordView.RecordDetailView.ShowView(m_Record, GuildBattleLogic.Instance.GetStageIconNameByStageName(m_strStageName));
        }
    }

    public void InitItem(ChallengeRecord record)
    {
        m_Record = record;
        // 24-hour hours:minutes:seconds of the challenge time.
        m_TopTimeTxt.text = record.challengeTime.ToString("HH:mm:ss");

        //卡片
        var rec = new BusinessCardInfo();
        rec.RoleId = record.attacker.playerInfo.id;
        rec.IsVIP = record.attacker.playerInfo.isVIP;
        rec.Level = record.attacker.playerInfo.level;
        rec.RoleName = record.attacker.playerInfo.name;
        rec.Sex = record.attacker.playerInfo.sex;
        rec.VIPLevel = record.attacker.playerInfo.vipLevel;
        m_CardItem.RefreshUI(rec);

        //ScoreLevel
        m_ScoreLevel.RefreshUI(record.attacker.grade);

        //唙弍

        for (int i = 0; i < yinFuArr.Length; i++)
        {
            // The first stars notes are on: with 3 stars and 5 notes, notes 0-2 show and notes 3-4
            // hide.
            yinFuArr[i].SetActive(i < record.attacker.stars);
        }
        // Blue when the attacker belongs to the local player's dance group, Red otherwise. The
        // enum value is used directly as the FlagSprites index.
        GBRankRecordView.TeamSide side = record.attacker.groupId == GamePlayer.MainPlayer.PlayerAttr.AttrData.DanceGroupId ? GBRankRecordView.TeamSide.Blue : GBRankRecordView.TeamSide.Red;
        m_Flag.sprite = mRealTimeRecordView.FlagSprites[(int)side];

        m_strStageName = record.attacker.stageName;
        if (string.IsNullOrEmpty(m_strStageName))
        {
            m_strStageName = record.stageName;
        }
        // A missing defender or defender playerInfo gives an empty name and guild and id 0, which
        // the state choice below treats as no opponent.
        string defName = record.defender == null || record.defender.playerInfo == null ? string.Empty : record.defender.playerInfo.name;
        ulong defId = record.defender == null || record.defender.playerInfo == null ? 0 : record.defender.playerInfo.id;
        string defGuild = record.defender == null || record.defender.playerInfo == null ? string.Empty : record.defender.danceGroupName;
        int state = 0;

        // Tips must hold exactly four formats, one per state 0-3. Otherwise the row logs an error
        // and shows no summary.
        if (mRealTimeRecordView.Tips.Length != 4)
        {
            Debug.LogError("GBRealTimeRecord Error:Tips init wrong!");
            m_TopTxt.text = string.Empty;
            return;
        }

        // winOrLose 0 selects format 1 whatever the defender is.
        if (record.winOrLose == 0)
        {
            state = 1;
        }
        else
        {
            // Another named player with a guild defended, so the marks are compared: 900 vs 900
            // gives 0 and 950 vs 900 gives 3. record.defender.mark is reachable here because a
            // non-empty defName proves the defender exists.
            if (defId != record.attacker.playerInfo.id && defName.Length > 0 && defGuild.Length > 0)
            {
                if (record.attacker.mark <= record.defender.mark)
                {
                    state = 0;
                }
                else
                {
                    state = 3;
                }
            }
            else
            {
                // No real opponent, the defender is the attacker, or the defender has no guild
                // name: format 2.
                state = 2;
            }
        }

        // Placeholders: {0} attacker name, {1} attacker guild, {2} stage name, {3} defender name,
        // {4} defender guild, {5} stars.
        m_TopTxt.text = string.Format(mRealTimeRecordView.Tips[state], record.attacker.playerInfo.name, record.attacker.danceGroupName, m_strStageName, defName, defGuild, record.attacker.stars);
    }
}
