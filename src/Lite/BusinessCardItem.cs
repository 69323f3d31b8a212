/*
 * Displays one player's business card and, for another player's card, builds the action menu shown
 * on click. RefreshUI stores a copy of the card info and fills the name, level, VIP badge, face,
 * sex icon and background. OnClickPlayerInfo collects operation button ids from dance group
 * authority and the current location. It registers matching callbacks on the shared CommonUI
 * OperatePanel and opens it. The callbacks read m_CardInfo.RoleId when they run, not when they are
 * registered.
 */
using System.Collections.Generic;
using Protocols;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.UI;

public class BusinessCardItem : MonoBehaviour
{
	[SerializeField]
	private Text m_PlayerLvText;

	[SerializeField]
	private Text m_RoleNameText;

	[SerializeField]
	private Image m_PlayerVip;

	[SerializeField]
	private FaceItem m_FaceItem;

	[SerializeField]
	private Sprite[] m_BGSprList;
	[SerializeField]
	private Image m_BGImg;
	[SerializeField]
	private Button m_BtnExpand;

	[SerializeField]
	private Image m_SexImg;

	private BusinessCardInfo m_CardInfo { get; set; }
	#region normal
	public void InitTemplate(RectTransform pTrans)
	{
		var item = GetComponent<RectTransform>();
		item.SetParent(pTrans);

		item.anchoredPosition3D = Vector3.zero;
		item.localRotation = Quaternion.identity;

		item.localScale = Vector3.one;
	}

	public void RefreshUI(BusinessCardInfo cardInfo)
	{
		// A copy is kept so later changes to the caller's object do not alter what the click
		// handlers act on.
		m_CardInfo = cardInfo.CloneSelf();

		m_RoleNameText.text = cardInfo.RoleName;
		m_PlayerLvText.text = "Lv." + cardInfo.Level;

		if (m_CardInfo.IsVIP)
		{
			m_PlayerVip.gameObject.SetActive(true);
			m_PlayerVip.sprite = CommonUI.Instance.GetVipSmallSprite(m_CardInfo.IsVIP, m_CardInfo.VIPLevel);
			m_PlayerVip.SetNativeSize();
		}
		else
		{
			m_PlayerVip.gameObject.SetActive(false);
		}

		m_FaceItem.InitImageItem(cardInfo.RoleId, cardInfo.Sex);

		m_SexImg.sprite = CommonUI.Instance.GetSexSmallSprite(cardInfo.Sex);
		m_SexImg.SetNativeSize();

		//如果是自己
		if (m_CardInfo.RoleId == GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId)
		{
			m_BtnExpand.gameObject.SetActive(false);
			// Index 0 is the background for the player's own card and index 1 for everyone else,
			// so m_BGSprList needs at least two sprites.
			m_BGImg.sprite = m_BGSprList[0];
		}
		else
		{
			m_BtnExpand.gameObject.SetActive(true);
			m_BGImg.sprite = m_BGSprList[1];
		}
	}

	public void OnClickPlayerInfo()
	{
		// Clicking your own card does nothing; RefreshUI also hides its expand button.
		if (m_CardInfo.RoleId != GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId)
		{
			var operateList = new List<EOperateBtnId>();

			var waitRoomPlayer = WaitRoomLogic.waitRoomlogic.GetPlayerById(m_CardInfo.RoleId);
			var weddingRoomPlayer = WeddingRoomLogic.Instance.GetPlayerById(m_CardInfo.RoleId);

			// 邀请入会
			if (MyDanceGroupData.s_MyDanceGroupData.GetMyAuthority().Contains(EDGJobAuthority.CanInvite))
			{
				operateList.Add(EOperateBtnId.InviteDanceGroup);
				// Callbacks are assigned on the shared OperatePanel, so each click overwrites
				// whatever was registered before.
				CommonUI.Instance.OperatePanel.OnInviteJoinDanceGroupAction = () =>
				{
					GuildLogic.Instance.InviteJoinDanceGroup(m_CardInfo.RoleId);
				};
			}

			//邀请坐下
			if (GlobalDefine.s_CurPlayerLocation == EPlayerLocation.DANCEWAITROOM)
			{
				operateList.AddRange(GetWaitRoomEOperateBtns());
			}
            else if (GlobalDefine.s_CurPlayerLocation == EPlayerLocation.WEDDINGROOM)
            {
                operateList.AddRange(GetWeddingRoomEOperateBtns());
            }

			var info = new FriendInfo();

			info.id = m_CardInfo.RoleId;
			info.isLover = CoupleLogic.Instance.IsMyLover(m_CardInfo.RoleId);
			info.isVIP = m_CardInfo.IsVIP;
			info.level = m_CardInfo.Level;

			info.name = m_CardInfo.RoleName;
			info.sex = m_CardInfo.Sex;
			info.vipLevel = m_CardInfo.VIPLevel;

			// The panel's source type follows where the target is found: wait room first, then
			// wedding room, otherwise None. This can differ from the location used above to pick
			// buttons.
			if (waitRoomPlayer != null)
			{
				CommonUI.Instance.OperatePanel.InitView(EOperateFromType.WaitingRoom, operateList, info.id);
				return;
			}


			if (weddingRoomPlayer != null)
			{
				CommonUI.Instance.OperatePanel.InitView(EOperateFromType.WeddingRoom, operateList, info.id);
				return;
			}
			CommonUI.Instance.OperatePanel.InitView(EOperateFromType.None, operateList, info.id);

		}
	}

	/// <summary>
	/// 等待大厅里的操作按钮
	/// </summary>
	/// <returns></returns>
	private List<EOperateBtnId> GetWaitRoomEOperateBtns()
	{
		var operateList = new List<EOperateBtnId>();

		var playerInfo = WaitRoomLogic.waitRoomlogic.GetPlayerById(m_CardInfo.RoleId);
		var myInfo = WaitRoomLogic.waitRoomlogic.MyInfo;

		// If either player is missing from the wait room, no buttons are added and the list comes
		// back empty.
		if (playerInfo != null && myInfo != null)
		{
			// A host may appoint the target to each status it does not already hold, and may also
			// kick the target or hand over host.
			if (myInfo.PlayerInfo.bHost)
			{
				if (!playerInfo.IsStatus(EDanceScenePlayerStatus.Judge))
				{
					operateList.Add(EOperateBtnId.AppintJudge);
					CommonUI.Instance.OperatePanel.OnAppointJudgeAction = AppiontJudge;
				}
				if (!playerInfo.IsStatus(EDanceScenePlayerStatus.Audiance))
				{
					operateList.Add(EOperateBtnId.AppintAudiance);
					CommonUI.Instance.OperatePanel.OnAppiontAudianceAction = AppiontAudiance;
				}

				if (!playerInfo.IsStatus(EDanceScenePlayerStatus.Dancer))
				{
					operateList.Add(EOperateBtnId.AppointDancer);
					CommonUI.Instance.OperatePanel.OnAppiontDancerAction = AppointDancer;
				}

				operateList.Add(EOperateBtnId.KickWaitRoom);
				CommonUI.Instance.OperatePanel.OnKickWaitRoomAction = KickWaitRoom;

				operateList.Add(EOperateBtnId.AppointHost);
				CommonUI.Instance.OperatePanel.OnAppointHostAction = OnAppointHost;
			}

			// vip且大于10级踢旁观特权
			var attrData1 = new PlayerAttrData();
			attrData1.Merge(myInfo.PlayerInfo.attrs.AttrsDict);

			var attrData2 = new PlayerAttrData();
			attrData2.Merge(playerInfo.PlayerInfo.attrs.AttrsDict);

			// A non-host can kick when they are VIP at level 10 or more and at least two VIP
			// levels above a target who is not host. For example, levels 12 and 10 give 12 - 10 =
			// 2 and add Kick, while 12 and 11 do not. The Contains check keeps a host from getting
			// Kick twice.
			if (attrData1.IsVip && attrData1.VipLevel >= 10 && attrData1.VipLevel - attrData2.VipLevel >= 2
				&& !operateList.Contains(EOperateBtnId.KickWaitRoom) && !playerInfo.PlayerInfo.bHost)
			{
				operateList.Add(EOperateBtnId.KickWaitRoom);
				CommonUI.Instance.OperatePanel.OnKickWaitRoomAction = KickWaitRoom;
			}

		}

		return operateList;
	}

    /// <summary>
    /// 婚礼大厅的操作按钮
    /// </summary>
    /// <returns></returns>
    private List<EOperateBtnId> GetWeddingRoomEOperateBtns()
    {
	    var operateList = new List<EOperateBtnId>();

	    // In the wedding room, only the bride or groom gets the kick button.
	    if (GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId == WeddingRoomLogic.Instance.m_BrideId ||
	        GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId == WeddingRoomLogic.Instance.m_GroomId)
	    {
		    operateList.Add(EOperateBtnId.KickWaitRoom);
		    CommonUI.Instance.OperatePanel.OnKickWaitRoomAction = KickWaitRoom;
		}

	    return operateList;
    }

    private void AppiontJudge()
	{
		SceneLogic.Instance.PlayerChangeStatusReq(m_CardInfo.RoleId, (int)EDanceScenePlayerStatus.Judge);
	}

	private void AppiontAudiance()
	{
		SceneLogic.Instance.PlayerChangeStatusReq(m_CardInfo.RoleId, (int)EDanceScenePlayerStatus.Audiance);
	}

	private void AppointDancer()
	{
		SceneLogic.Instance.PlayerChangeStatusReq(m_CardInfo.RoleId, (int)EDanceScenePlayerStatus.Dancer);
	}

	private void KickWaitRoom()
	{
		var req = new PlayerKickPlayerInSceneReq
		{
			kickedPlayerId = m_CardInfo.RoleId
		};

		ClientNet.SendMessage(req);

		// After sending the kick request, the client waits for either the failure response or the
		// kicked-player notification.
		NetWaitControl.StartWaiting(new[]
		{
			ProtoID.CMD_SCENE_KICKPLAYER_INSCENE_FAIL_RSP,
			ProtoID.CMD_SCENE_PLAYER_ISKICKED_INSCENE_NTF
		}, false);
	}

	/// <summary>
	/// 任命房主
	/// </summary>
	private void OnAppointHost()
	{
		var member = WaitRoomLogic.waitRoomlogic.GetPlayerById(m_CardInfo.RoleId);
		// An audience member cannot be appointed host; a tip is shown and no request is sent.
		if (member.IsStatus(EDanceScenePlayerStatus.Audiance))
		{
			CommonUI.Instance.BubbleTips.Push(SystemTips.GetTipsContent("AudianceCanNotAppointHost"));
			return;
		}

		SceneLogic.Instance.PlayerChangeStatusReq(m_CardInfo.RoleId, (int)EDanceScenePlayerStatus.Host);
	}

	public void ClearData()
	{
		// Hides the card and drops its data; m_CardInfo is null afterwards until RefreshUI is
		// called again.
		gameObject.SetActive(false);

		m_CardInfo = null;

		m_FaceItem.RelaseImage();
	}

	#endregion

}
