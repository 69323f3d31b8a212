/*
 * Runs the guild battle prepare-phase panel. ShowView writes resource and contribution totals from
 * a DanceGroupWarPrepareUIStateNtf into labels, art-number groups and progress bars, and starts a
 * countdown to GuildBattleLogic's PrepareEndTime. Update calls RefreshTime each frame, which
 * raises m_PrepareEnd once time runs out; the next Update then closes the panel through the parent
 * GBBox. Buttons request server UIs, open the member list, or first enter the player's guild and
 * then open its activity or donation screen. SetParent must run first, since closing, tips and the
 * member list all go through the parent.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using Protocols;
using System;

public class GBPrepare : MonoBehaviour 
{
    //时间
    [SerializeField]
    private Text m_Time;
    //资源ArtGroup
    [SerializeField]
    private GBArtTextGroup m_ResourceArtGroup;
    //贡献ArtGroup
    [SerializeField]
    private GBArtTextGroup m_ContributionArtGroup;
    //ReWardView
    [SerializeField]
    private GameObject m_RewardPreb;

    //资源进度条
    [SerializeField]
    private MyProgress m_ResourceProgress;
    //贡献进度条
    [SerializeField]
    private MyProgress m_ContributionProgress;

    //资源
    [SerializeField]
    private Text m_ResourcePersentText;
    //贡献
    [SerializeField]
    private Text m_ContriButionPersentText;

    //PreparePhaseEnd
    private bool m_PrepareEnd = false;

    //GBRwardView
    private GBRewardView m_GBRwardView;

    /// <summary>
    /// Creates the reward view from m_RewardPreb on first use, parented under this panel, and
    /// reuses it afterwards.
    /// </summary>
    private GBRewardView GBRwardView
    {
        get
        {
            if(m_GBRwardView == null )
            { 
                GameObject obj = Instantiate(m_RewardPreb) as GameObject;
                obj.transform.SetParent(transform);

                RectTransform mRectTr = obj.GetComponent<RectTransform>();
                GlobalFunc.InitialRectTransform(mRectTr);

                mRectTr.offsetMin = new Vector2(0, 0);
                mRectTr.offsetMax = new Vector2(1, 1);
                m_GBRwardView = obj.GetComponent<GBRewardView>();
            }

            return m_GBRwardView;
        }
    }

    //Time
    private DateTime m_PrepareEndTime;

    //父节点
    private GBBox m_Parent;

    /// <summary>
    /// Sends the prepare-UI request before hiding, so closing both notifies the server and hides
    /// the parent.
    /// </summary>
    public void OnClickCloseBtn()
    {
        DanceGroupWarOpenPrepareUIReq req = new DanceGroupWarOpenPrepareUIReq();
        ClientNet.SendMessage(req);

        HideView();
    }

    //点击军团荣耀
    public void OnClickBattleMemberBtn()
    {
        m_Parent.OpenMemberListBox();
    }

    public void OnClickContributionBtn()
    {
        // If guild data is not loaded yet but the player has a guild, it requests entry, hides the
        // parent panel and waits for the data in a coroutine. If the player has no guild, nothing
        // happens; if the data is already loaded, it just closes.
        if (!MyDanceGroupData.s_MyDanceGroupData.m_IsInDanceGroup)
        {
            if (GamePlayer.MainPlayer.PlayerAttr.AttrData.HasDanceGroup())
            {
                EnterRoleDanceGroupReq req1 = new EnterRoleDanceGroupReq();

                req1.GroupId = GamePlayer.MainPlayer.PlayerAttr.AttrData.DanceGroupId;
                ClientNet.SendMessage(req1);

                //关闭当前所有界面
                transform.parent.gameObject.SetActive(false);

                // Started on GameMain.maingame because this object's parent was just deactivated,
                // and Unity does not run coroutines on inactive objects.
                GameMain.maingame.StartCoroutine(OnLoadGuildActivity());
            }
        }
        else
        {
            OnClickCloseBtn();
        }
    }

    //点击奖励
    public void OnClickRewardBtn()
    {
        DanceGroupWarOpenRewardUIReq req = new DanceGroupWarOpenRewardUIReq();
        ClientNet.SendMessage(req);

        // Shows the waiting indicator until the reward UI response arrives; OpenRewardBox then
        // shows it.
        NetWaitControl.StartWaiting(ProtoID.CMD_DANCEGROUP_WarOpenRewardUIRsp);
    }

    public void OnClickDispatchBtn()
    {
        m_Parent.OpenMemberListBox();
    }

    public void OpenRewardBox(DanceGroupWarOpenRewardUIRsp rsp)
    {
        GBRwardView.ShowView(rsp);
    }

    public void OnClickDonateBtn()
    {
        if (!MyDanceGroupData.s_MyDanceGroupData.m_IsInDanceGroup)
        {
            if (GamePlayer.MainPlayer.PlayerAttr.AttrData.HasDanceGroup())
            {
                EnterRoleDanceGroupReq req1 = new EnterRoleDanceGroupReq();

                req1.GroupId = GamePlayer.MainPlayer.PlayerAttr.AttrData.DanceGroupId;
                ClientNet.SendMessage(req1);

                //关闭当前所有界面
                transform.parent.gameObject.SetActive(false);

                GameMain.maingame.StartCoroutine(OnLoadGuildActivity(true));
            }
        }
        else
        {
            // Already in the guild: close first, then broadcast the donate event directly, with no
            // coroutine.
            OnClickCloseBtn();

            EventManager.BroadcastL2UEvent("U2U_DanceGroup_OpenDonateAfterActivtyBox", MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }

    /// <summary>
    /// Polls once per frame until m_IsInDanceGroup turns true, then requests the guild's activity
    /// info. With isOpenDonate it also broadcasts the donate event. If the flag never turns true,
    /// it keeps waiting.
    /// </summary>
    private IEnumerator OnLoadGuildActivity( bool isOpenDonate = false)
    {
        //等到，所有的信息都接受完毕,才开启界面
        while (!MyDanceGroupData.s_MyDanceGroupData.m_IsInDanceGroup)
        {
            yield return null;
        }
        

        GetDanceGroupActivityInfoReq msg = new GetDanceGroupActivityInfoReq();
        msg.GroupId = GamePlayer.MainPlayer.PlayerAttr.AttrData.DanceGroupId;
        ClientNet.SendMessage(msg);

        if(isOpenDonate)
        {
            EventManager.BroadcastL2UEvent("U2U_DanceGroup_OpenDonateAfterActivtyBox", MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }

    public void ShowView(DanceGroupWarPrepareUIStateNtf ntf)
    {
        // Reset so a panel reopened after an earlier expiry is not closed on the next frame before
        // RefreshTime checks again.
        m_PrepareEnd = false;

        m_PrepareEndTime = GuildBattleLogic.Instance.PrepareEndTime;

        // Labels clamp the current value to the maximum: 120 of 100 shows "100/100", while the art
        // groups and progress bars get the unclamped values.
        int resource = Mathf.Min(ntf.curResource, ntf.maxResource);

        m_ResourcePersentText.text = resource + "/" + ntf.maxResource;

        int contribute = Mathf.Min(ntf.curContribute, ntf.maxContribute);

        m_ContriButionPersentText.text = contribute + "/" + ntf.maxContribute;

        m_ResourceArtGroup.Init(ntf.curResource);
        m_ContributionArtGroup.Init(ntf.curContribute);

        m_ResourceProgress.Init(ntf.curResource, ntf.maxResource, ntf.resourceList);
        m_ContributionProgress.Init(ntf.curContribute, ntf.maxContribute, ntf.contributionList);

        RefreshTime();

        gameObject.SetActive(true);
    }

    public void OnClickPrePareTipBtn()
    {
        //打开Intror
        m_Parent.OpenTipBox(SystemTips.GetIntroContent("GuildBattle_PrepareView"));
    }

    public void SetParent(GBBox parent)
    {
        m_Parent = parent;
    }

    public void HideView( )
    {
        gameObject.SetActive(false);
        m_Parent.HideView();
    }

    /// <summary>
    /// Closing waits for the frame after RefreshTime reports expiry, so a panel that ShowView opens
    /// already expired still closes on its first Update.
    /// </summary>
    void Update()
    {
        if(m_PrepareEnd)
        {
            HideView();
        }
        else
        {
            RefreshTime();
        }
    }

    private void RefreshTime()
    {
        // Same breakdown as the enrollment timer: 7384 seconds gives 2 hours, 184 / 60 = 3 minutes
        // and 4 seconds, shown as "02:03:04". When the time is not positive, the label keeps its
        // last text and only the flag changes.
        System.TimeSpan span = m_PrepareEndTime - ServerTime.Instance.CurServerTime;

        double ttotalSecond = span.TotalSeconds;
        if (ttotalSecond > 0)
        {
            int totalhour = (int)ttotalSecond / (1 * 60 * 60);
            int totalmin = ((int)ttotalSecond - totalhour * 60 * 60) / 60;
            int totalSeconds = (int)ttotalSecond - totalhour * 60 * 60 - totalmin * 60;

            m_Time.text = string.Format("{0:D2}:{1:D2}:{2:D2}",totalhour,totalmin,totalSeconds);

            m_PrepareEnd = false;
        }
        else
        {
            m_PrepareEnd = true;
        }
    }
}
