/*
 * Shows one player's row in a team result: name, VIP mark, sex icon, location, grade, score,
 * gained experience and avatar. Attributes are decoded from the wait room's record for the player.
 * RefreshUI also stores the star-light and intimacy gains, and the next OnEnable starts count-up
 * animations from them, so RefreshUI should run before the row is enabled. Clicks forward the
 * player id through OnClickAction. Another player's row can open the shared operate panel.
 */
using Protocols;
using StaticData;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TeamPlayerItem : MonoBehaviour
{
    [SerializeField]
    private FaceItem m_FaceItem;
    [SerializeField]
    private Text m_NameText;
    [SerializeField]
    private Image m_VipImg;
    [SerializeField]
    private ScoreLevel m_ScoreLevel;
    [SerializeField]
    private Image m_SexImg;
    [SerializeField]
    private Text m_ScoreText;
    [SerializeField]
    private Image m_CheckedImg;
    [SerializeField]
    private Text m_LoactionText;
    [SerializeField]
    private Image m_StarLightIcon;
    [SerializeField]
    private Text m_StarLightText;
    [SerializeField]
    private Image m_CoupleIcon;
    [SerializeField]
    private Text m_CoupleText;
    [SerializeField]
    private Text m_ExpText;

    private PlayerAttrData m_PlayerAttrData;
    public System.Action<ulong> OnClickAction { get; set; }
    /// <summary>
    /// Set by RefreshUI; used by click forwarding and the operate panel.
    /// </summary>
    public ulong PlayerId { get; set; }
    private int m_StarLight;
    private int m_StarBottleIndex;
    private int m_CoupleValue;

    public void RefreshUI(EndStagePlayerInfo info, int exp)
    {
        PlayerId = info.id;
        m_ScoreLevel.RefreshUI(info.grade);
        m_ScoreText.text = info.mark.ToString();

        m_PlayerAttrData = new PlayerAttrData();
        // The player must still be in the wait room; a missing record makes this lookup chain
        // fail.
        PlayerAttrClientNtf clientNtf = WaitRoomLogic.waitRoomlogic.GetPlayerById(PlayerId).PlayerInfo.attrs;
        clientNtf.Decode();
        m_PlayerAttrData.Merge(clientNtf.AttrsDict);
        m_NameText.text = m_PlayerAttrData.Name;
        m_VipImg.sprite = CommonUI.Instance.GetVipSmallSprite(m_PlayerAttrData.IsVip, m_PlayerAttrData.VipLevel);
        m_VipImg.gameObject.SetActive(m_PlayerAttrData.IsVip);
        m_SexImg.sprite = CommonUI.Instance.GetSexSmallSprite(m_PlayerAttrData.Sex);
        m_SexImg.SetNativeSize();
        m_LoactionText.text = GetLocationById(m_PlayerAttrData.Location);
        // The experience value comes from the caller, not from info.
        m_ExpText.text = "+" + exp;

        // Stored for OnEnable, which decides from these values whether to show and animate the
        // gain labels.
        m_StarLight = info.starLight;
        m_StarBottleIndex = info.starLightBottleIndex;
        m_CoupleValue = info.intimacy;

        m_FaceItem.InitImageItem(PlayerId, m_PlayerAttrData.Sex);
    }

    public bool Checked
    {
        // Write-only: the only effect is showing or hiding the check image.
        set { m_CheckedImg.gameObject.SetActive(value); }
    }

    public void OnClick()
    {
        if (OnClickAction != null)
        {
            OnClickAction(PlayerId);
        }
    }

    public void OnShowOperatePanel()
    {
        // Does nothing before RefreshUI has filled the attributes, or on the main player's own
        // row.
        if (m_PlayerAttrData != null && PlayerId != GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId)
        {
            FriendInfo myFriendInfo = new FriendInfo();
            myFriendInfo.id = m_PlayerAttrData.RoleId;
            myFriendInfo.isVIP = m_PlayerAttrData.IsVip;
            myFriendInfo.vipLevel = m_PlayerAttrData.VipLevel;
            myFriendInfo.level = m_PlayerAttrData.Level;
            myFriendInfo.sex = m_PlayerAttrData.Sex;
            myFriendInfo.name = m_PlayerAttrData.Name;

            List<EOperateBtnId> btns = new List<EOperateBtnId>();
            // The invite button and its callback are added only when the main player's group
            // authority includes inviting. Otherwise the panel opens with an empty button list.
            if (MyDanceGroupData.s_MyDanceGroupData.GetMyAuthority().Contains(EDGJobAuthority.CanInvite))
            {
                btns.Add(EOperateBtnId.InviteDanceGroup);
                // The callback is set on the shared panel and replaces any earlier one, inviting
                // the player captured for this row.
                CommonUI.Instance.OperatePanel.OnInviteJoinDanceGroupAction = () =>
                {
                    GuildLogic.Instance.InviteJoinDanceGroup(myFriendInfo.id);
                };
            }

            CommonUI.Instance.OperatePanel.InitView(EOperateFromType.None, btns, PlayerId);
        }
    }

    private string GetLocationById(int locationId)
    {
        LocationStaticData data = GlobalFunc.GetStaticDataById<LocationStaticData>(locationId);
        if (data != null)
        {
            return data.Name;
        }
        // Unknown location ids fall back to the configured "not configured" tip text.
        return SystemTips.GetTipsContent("All_NotConfig");
    }

    private void OnEnable()
    {
        if (m_StarLight > 0)
        {
            m_StarLightIcon.gameObject.SetActive(true);
            m_StarLightText.transform.localScale = Vector3.one;
            m_StarLightText.transform.parent.gameObject.SetActive(true);
            // These coroutines are started by name, so they are stopped by name as well; stopping
            // first keeps a second copy from running.
            StopCoroutine("PlayStarLightAnim");
            StartCoroutine("PlayStarLightAnim");
        }
        else
        {
            m_StarLightIcon.gameObject.SetActive(false);
            m_StarLightText.transform.parent.gameObject.SetActive(false);
            StopCoroutine("PlayStarLightAnim");
        }

        if (m_CoupleValue > 0)
        {
            m_CoupleIcon.gameObject.SetActive(true);
            m_CoupleText.transform.localScale = Vector3.one;
            m_CoupleText.transform.parent.gameObject.SetActive(true);
            StopCoroutine("PlayCoupleValueAnim");
            StartCoroutine("PlayCoupleValueAnim");
        }
        else
        {
            m_CoupleIcon.gameObject.SetActive(false);
            m_CoupleText.transform.parent.gameObject.SetActive(false);
            StopCoroutine("PlayCoupleValueAnim");
        }
    }

    private void OnDisable()
    {
        if (m_FaceItem != null)
        {
            m_FaceItem.RelaseImage();
        }
    }

    /// <summary>
    /// Counts the label up from +0 to +m_StarLight inclusive in steps of 0.5/m_StarLight seconds,
    /// then pulses the text scale once. Example: 5 gives six steps of 0.1 s. OnEnable starts it
    /// only when the value is above zero, which keeps the divisor non-zero.
    /// </summary>
    private IEnumerator PlayStarLightAnim()
    {
        int current = 0;
        float time = 0.5f;
        while (current <= m_StarLight)
        {
            m_StarLightText.text = "+" + current;
            current++;
            yield return new WaitForSeconds(time/ m_StarLight);
        }
        int times = 0;
        // The ping-pong scale tween is removed after its first finish callback, leaving a single
        // pulse.
        TweenScale.Tween(m_StarLightText.gameObject, new Vector3(1.2f, 1.2f, 1.2f), EaseType.Linear, LoopType.Pingpong, 0.1f, new TweenFinishCB(() =>
        {
            times++;
            if (times >= 1)
            {
                Destroy(m_StarLightText.GetComponent<TweenScale>());
            }
        }));
    }

    /// <summary>
    /// Same count-up and pulse as PlayStarLightAnim, driven by the intimacy gain. It is started
    /// only when that gain is positive, e.g. 2 shows +0, +1, +2 with 0.25 s between updates.
    /// </summary>
    private IEnumerator PlayCoupleValueAnim()
    {
        int current = 0;
        float time = 0.5f;
        while (current <= m_CoupleValue)
        {
            m_CoupleText.text = "+" + current;
            current++;
            yield return new WaitForSeconds(time / m_CoupleValue);
        }
        int times = 0;
        TweenScale.Tween(m_CoupleText.gameObject, new Vector3(1.2f, 1.2f, 1.2f), EaseType.Linear, LoopType.Pingpong, 0.1f, new TweenFinishCB(() =>
        {
            times++;
            if (times >= 1)
            {
                Destroy(m_CoupleText.GetComponent<TweenScale>());
            }
        }));
    }
}
