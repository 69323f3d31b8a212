/*
 * Fills one battle-record row from a ChallengeRecord: time, attacker name, score, business card,
 * grade, stars, and a flag telling whether the attacker is in the main player's dance group. The
 * record and a detail callback are kept so that the row's detail button can hand that same record
 * back to whoever built the row.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Protocols;
public class GBBattleRecordItem : MonoBehaviour
{
    [SerializeField]
    private Text m_TimeTxt = null;
    [SerializeField]
    private Text m_PlayerNameTxt = null;
    [SerializeField]
    private Text m_ScoreTxt = null;
    [SerializeField]
    private BusinessCardItem m_CardItem = null;
    [SerializeField]
    private Image m_Flag = null;
    [SerializeField]
    private ScoreLevel m_ScoreLevel = null;
    [SerializeField]
    private GameObject[] m_NoteArr = null;
    [SerializeField]
    private Sprite[] m_FlagSpriteArr = null;


    private ChallengeRecord m_Record = null;
    private Action<ChallengeRecord> m_OnDetailAction = null;

    public void InitItem(ChallengeRecord record, Action<ChallengeRecord> onDetailAction)
    {
        m_Record = record;
        m_OnDetailAction = onDetailAction;
        m_TimeTxt.text = record.challengeTime.ToString("HH:mm:ss");
        m_PlayerNameTxt.text = record.attacker.playerInfo.name;
        m_ScoreTxt.text = record.attacker.mark.ToString();
        m_CardItem.RefreshUI(new BusinessCardInfo()
        {
            RoleId = record.attacker.playerInfo.id,
            IsVIP = record.attacker.playerInfo.isVIP,
            Level = record.attacker.playerInfo.level,
            RoleName = record.attacker.playerInfo.name,
            Sex = record.attacker.playerInfo.sex,
            VIPLevel = record.attacker.playerInfo.vipLevel,
        });
        m_ScoreLevel.RefreshUI(record.attacker.grade);
        // Lights the first record.attacker.stars note objects and hides the rest. With 3 stars and
        // 5 notes, indices 0 to 2 show and 3 to 4 are hidden.
        for (int i = 0; i < m_NoteArr.Length; i++)
        {
            m_NoteArr[i].SetActive(i < record.attacker.stars);
        }
        // Element 0 of m_FlagSpriteArr marks an attacker from another group, and element 1 marks
        // one from the main player's own group.
        m_Flag.sprite = (record.attacker.groupId != GamePlayer.MainPlayer.PlayerAttr.AttrData.DanceGroupId) ? m_FlagSpriteArr[0] : m_FlagSpriteArr[1];
        SetViewVisible(true);
    }

    /// <summary>
    /// 查看战报详情
    /// </summary>
    public void OnDetailBtnClick()
    {
        // Does nothing if InitItem has not been called yet or was given a null callback.
        if (m_OnDetailAction != null)
        {
            m_OnDetailAction(m_Record);
        }
    }

    public void SetViewVisible(bool flag)
    {
        gameObject.SetActive(flag);
    }
}
