/*
 * Drives the persistent menu bar. Its buttons open windows or send server requests, and small
 * badges on them show unread mail, new bag items, quest state, pending activity rewards, unread
 * friend messages and whether the dance group button is usable. ShowUI refreshes the badges all at
 * once, and event listeners registered in OnEnable and removed in OnDisable keep them current
 * after that. While the bar is hidden it misses events, so it relies on the next ShowUI to catch
 * up. The friend badge is polled every frame in Update instead. Guide steps fired from ShowUI call
 * back into ShowGuide, which draws the shared CommonGuide over the quest or bag button.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Protocols;
using System.Runtime.CompilerServices;

public class MenuBarControl : MonoBehaviour, IStaticAttachedCommonUI
{
	/// <summary>
	/// Guards listener registration so that repeated enables add each listener once; OnDisable
	/// clears it so the next enable registers again.
	/// </summary>
	private bool m_HasEnabled;

	private Transform m_Transform;

	private RectTransform m_RectTransform;

	[SerializeField]
	private Button m_BagBtn;

	[SerializeField]
	private Button m_DanceGroupBtn;

	[SerializeField]
	private Image m_DanceGroupImg;

	[SerializeField]
	private Button m_FriendBtn;

	[SerializeField]
	private Button m_MailBtn;

	[SerializeField]
	private GameObject m_QuestEffect;

	[SerializeField]
	private GameObject m_QuestNew;

	[SerializeField]
	private GameObject m_QuestFinish;

	[SerializeField]
	private Button m_RoleBtn;

	[SerializeField]
	private Button m_QuestBtn;

	[SerializeField]
	private RectTransform m_HasUnReadFriend;

	[SerializeField]
	private Image m_MailUnreadIcon;

	[SerializeField]
	private GameObject m_ItemBagNewIcon;

	[SerializeField]
	private Button m_ActivityBtn;

	[SerializeField]
	private GameObject m_ActivityIcon;

	/// <summary>
	/// Reparents under parentTran, as last sibling when top so it draws above its siblings.
	/// SetParent keeps the world position by default, so anchored position, size delta and local
	/// scale are reset afterwards to place the bar by its anchors in the new parent.
	/// </summary>
	public void AttachTo(Transform parentTran, bool top = false)
	{
		this.m_Transform.SetParent(parentTran);
		if (top)
		{
			this.m_Transform.SetAsLastSibling();
		}
		this.m_RectTransform.anchoredPosition3D = Vector3.zero;
		this.m_RectTransform.sizeDelta = Vector2.zero;
		this.m_Transform.localScale = Vector3.one;
	}

	/// <summary>
	/// With no parent given the bar stays where it is, and top only moves it to the end of its
	/// current sibling list.
	/// </summary>
	public void ShowUI(Transform parentTran = null, object uiData = null, bool top = false)
	{
		if (parentTran != null)
		{
			this.AttachTo(parentTran, top);
		}
		else if (top)
		{
			this.m_Transform.SetAsLastSibling();
		}

        // Listeners are off while hidden, so each event-driven badge is recomputed here from
        // current logic state.
        RefreshQuestIconStatus();
        RefreshDGIconStatus();
        RefreshItemBagStatus(null);
		this.RefreshActivityStatus();
		this.RefreshMailStatus();
		this.SetViewVisible(true);
		// These run after the bar is made visible because ShowGuide, registered for these steps in
		// OnEnable, draws nothing unless the component is active and enabled.
		GuideData.Instance.Trigger(EGuideStep.Quest_ClickTaskMenu);
		GuideData.Instance.Trigger(EGuideStep.Quest_CompleteTaskMenu);
		GuideData.Instance.Trigger(EGuideStep.ChangeCloth_ClickBagMenu);
	}

	/// <summary>
	/// Hides the bar and its guide, then puts it back under the CommonUI root whatever parent
	/// ShowUI gave it.
	/// </summary>
	public void Free()
	{
		this.HideUI();
		Transform transform = CommonUI.Instance.GetTransform();
		if (this.m_Transform.parent != transform)
		{
			this.m_Transform.SetParent(transform);
		}
	}

	public void HideUI()
	{
		this.SetViewVisible(false);
		this.HideGuide();
	}

	/// <summary>
	/// Asks the server for the player's dance group by its stored id and starts a network wait
	/// keyed to the group info response; no window is opened here.
	/// </summary>
	public void OnDanceGroupBtnClick()
	{
		EnterRoleDanceGroupReq enterRoleDanceGroupReq = new EnterRoleDanceGroupReq();
		enterRoleDanceGroupReq.GroupId = GamePlayer.MainPlayer.PlayerAttr.AttrData.DanceGroupId;
		ClientNet.SendMessage(enterRoleDanceGroupReq);
		NetWaitControl.StartWaiting(ProtoID.CMD_DANCEGROUP_GETROLEDANCEGROUPINFO_RSP);
	}

	public void OnFriendBtnClick()
	{
		UIManager.ShowUISync(EWndID.UI_Friend, null, GlobalFunc.GetCurSceneWndID());
	}

	/// <summary>
	/// Requests the main player's own attributes by role id and waits for the attribute response;
	/// RoleBriefInfoUI.OnClickHead also routes here.
	/// </summary>
	public void OnRoleBtnClick()
	{
		GetPlayerAttrReq getPlayerAttrReq = new GetPlayerAttrReq();
		getPlayerAttrReq.playerId = GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId;
		ClientNet.SendMessage(getPlayerAttrReq);
		NetWaitControl.StartWaiting(ProtoID.CMD_PLAYER_GET_ATTR_RSP);
	}

	public void OnQuestBtnClick()
	{
		UIManager.ShowUISync(EWndID.UI_Quest, null, GlobalFunc.GetCurSceneWndID());
	}

	public void OnBagBtnClick()
	{
		// The bag window loads asynchronously, and its coroutine runs on GameMain.maingame rather
		// than on this component, so it keeps running even if the bar is deactivated meanwhile.
		GameMain.maingame.StartCoroutine(UIManager.ShowUIAsync(EWndID.UI_ItemBag, null, GlobalFunc.GetCurSceneWndID()));
	}

	/// <summary>
	/// Opens the mail window directly once mail data is loaded; before that it only requests the
	/// mail list and starts a wait on the list response, without opening the window.
	/// </summary>
	public void OnMailBtnClick()
	{
		if (MailLogic.Instance.HasInited)
		{
			UIManager.ShowUISync(EWndID.UI_Mail, null, GlobalFunc.GetCurSceneWndID());
			return;
		}
		GetRoleMailListReq getRoleMailListReq = new GetRoleMailListReq();
		ClientNet.SendMessage(getRoleMailListReq);
		NetWaitControl.StartWaiting(ProtoID.CMD_MAIL_GETLIST_RSP);
	}

	public void OnActivityBtnClick()
	{
		// The activity center window gets IsFirstOpen as 1 or 0, taken from
		// GlobalDefine.FirstTimeEnterWorld.
		Dictionary<string, int> dictionary = new Dictionary<string, int>();
		dictionary.Add("IsFirstOpen", GlobalDefine.FirstTimeEnterWorld ? 1 : 0);
		UIManager.ShowUISync(EWndID.UI_ActivityCenter, dictionary, GlobalFunc.GetCurSceneWndID());
	}

	/// <summary>
	/// Overload matching the Callback&lt;List&lt;int&gt;&gt; signature of L2U_Quest_SubmitQuestRsp;
	/// the list is ignored and the badge is recomputed from QuestLogic.
	/// </summary>
	public void RefreshQuestIconStatus(List<int> list)
	{
		this.RefreshQuestIconStatus();
	}

	/// <summary>
	/// Finished quests take priority over unread ones: with FinishedQuestCount 2 and
	/// UnreadQuestCount 5 only the finish badge shows and pulses, and with both zero neither shows.
	/// m_QuestEffect is hidden in every case.
	/// </summary>
	public void RefreshQuestIconStatus()
	{
		if (QuestLogic.Instance.FinishedQuestCount > 0)
		{
			// Scale is reset to one before the ping-pong tween to 1.1 over 0.3 seconds starts, so
			// repeated refreshes begin the pulse from normal size.
			this.m_QuestFinish.transform.localScale = Vector3.one;
			this.m_QuestFinish.SetActive(true);
			TweenScale.Tween(this.m_QuestFinish.gameObject, new Vector3(1.1f, 1.1f, 1.1f), EaseType.Linear, LoopType.Pingpong, 0.30f, null);
			this.m_QuestNew.SetActive(false);
		}
		else if (QuestLogic.Instance.UnreadQuestCount > 0)
		{
			this.m_QuestNew.SetActive(true);
			this.m_QuestFinish.SetActive(false);
		}
		else
		{
			this.m_QuestNew.SetActive(false);
			this.m_QuestFinish.SetActive(false);
		}
		this.m_QuestEffect.gameObject.SetActive(false);
	}

	/// <summary>
	/// Makes the dance group button clickable, with its press-scale effect, only when the main
	/// player belongs to a group; with no main player yet, it leaves the button as it was.
	/// </summary>
	public void RefreshDGIconStatus()
	{
		if (GamePlayer.MainPlayer != null)
		{
			if (GamePlayer.MainPlayer.PlayerAttr.AttrData.HasDanceGroup())
			{
				this.m_DanceGroupBtn.GetComponent<Button>().interactable = true;
				this.m_DanceGroupBtn.GetComponent<ButtonScale>().enabled = true;
			}
			else
			{
				this.m_DanceGroupBtn.GetComponent<Button>().interactable = false;
				this.m_DanceGroupBtn.GetComponent<ButtonScale>().enabled = false;
			}
		}
	}

	/// <summary>
	/// Runs on the group-dismissed event and disables the button without consulting player data.
	/// </summary>
	public void HideDgIcon()
	{
		this.m_DanceGroupBtn.GetComponent<Button>().interactable = false;
		this.m_DanceGroupBtn.GetComponent<ButtonScale>().enabled = false;
	}

	private void SetViewVisible(bool flag)
	{
		base.gameObject.SetActive(flag);
	}

	/// <summary>
	/// Caches the transforms, keeps the object across scene loads and starts hidden until ShowUI.
	/// </summary>
	private void Awake()
	{
		this.m_Transform = base.transform;
		this.m_RectTransform = base.GetComponent<RectTransform>();
		this.m_HasEnabled = false;
		MenuBarControl.DontDestroyOnLoad(this);
		this.SetViewVisible(false);
	}

	/// <summary>
	/// Listener registration is tied to the enabled state, and the mail badge is refreshed on each
	/// enable.
	/// </summary>
	private void OnEnable()
	{
		if (!this.m_HasEnabled)
		{
			GuideData.Instance.RegisterResponse(EGuideStep.Quest_ClickTaskMenu, new GuideData.GuideDelegate(this.ShowGuide));
			GuideData.Instance.RegisterResponse(EGuideStep.Quest_CompleteTaskMenu, new GuideData.GuideDelegate(this.ShowGuide));
			GuideData.Instance.RegisterResponse(EGuideStep.ChangeCloth_ClickBagMenu, new GuideData.GuideDelegate(this.ShowGuide));
			this.m_HasEnabled = true;
			 EventManager.AddU2UEventListener("U2U_Quest_UpdateQuestTips", new Callback(this.RefreshQuestIconStatus));
			 EventManager.AddL2UEventListener("L2U_Mail_MailStatusChanged", new Callback(this.RefreshMailStatus));
			 EventManager.AddL2UEventListener("L2U_DanceGroup_PlayerLeaveRsp", new Callback(this.RefreshDGIconStatus));
			 EventManager.AddL2UEventListener("L2U_DanceGroup_DanceGroupDismissedNtf", new Callback(this.HideDgIcon));
			 EventManager.AddL2UEventListener<List<GridItem>>("L2U_ItemBag_ItemUpdateNtf", new Callback<List<GridItem>>(this.RefreshItemBagStatus));
			 EventManager.AddU2UEventListener<bool>("U2U_GuideEnabled", new Callback<bool>(this.HandleGuideEnabled));
			EventManager.AddL2UEventListener("L2U_Activity_PlayerActivityListStateNtf", new Callback(this.RefreshActivityStatus));
			EventManager.AddL2UEventListener("L2U_Activity_PlayerActivityAvailableRewardsNtf", new Callback(this.RefreshActivityStatus));
			EventManager.AddL2UEventListener("L2U_Quest_RefreshQuestInfoRsp", new Callback(this.RefreshQuestIconStatus));
			EventManager.AddL2UEventListener("L2U_Quest_SyncQuestInfoRsp", new Callback(this.RefreshQuestIconStatus));
			EventManager.AddL2UEventListener("L2U_Quest_SyncQuestStatusRsp", new Callback(this.RefreshQuestIconStatus));
			EventManager.AddL2UEventListener<List<int>>("L2U_Quest_SubmitQuestRsp", new Callback<List<int>>(this.RefreshQuestIconStatus));
		}
		this.m_MailUnreadIcon.gameObject.SetActive(MailLogic.Instance.HasUnreadMails());
	}

	/// <summary>
	/// Each removal builds a new delegate for the same method and target, which compares equal to
	/// the one added in OnEnable. Each pair must match name and signature exactly, or the old
	/// listener stays registered.
	/// </summary>
	private void OnDisable()
	{
		if (this.m_HasEnabled)
		{
			this.m_HasEnabled = false;
			 EventManager.RemoveU2UEventListener("U2U_Quest_UpdateQuestTips", new Callback(this.RefreshQuestIconStatus));
			 EventManager.RemoveL2UEventListener("L2U_Mail_MailStatusChanged", new Callback(this.RefreshMailStatus));
			 EventManager.RemoveL2UEventListener("L2U_DanceGroup_PlayerLeaveRsp", new Callback(this.RefreshDGIconStatus));
			 EventManager.RemoveL2UEventListener("L2U_DanceGroup_DanceGroupDismissedNtf", new Callback(this.HideDgIcon));
			 EventManager.RemoveL2UEventListener<List<GridItem>>("L2U_ItemBag_ItemUpdateNtf", new Callback<List<GridItem>>(this.RefreshItemBagStatus));
			EventManager.RemoveU2UEventListener<bool>("U2U_GuideEnabled", new Callback<bool>(this.HandleGuideEnabled));
			EventManager.RemoveL2UEventListener("L2U_Activity_PlayerActivityListStateNtf", new Callback(this.RefreshActivityStatus));
			EventManager.RemoveL2UEventListener("L2U_Activity_PlayerActivityAvailableRewardsNtf", new Callback(this.RefreshActivityStatus));
			EventManager.RemoveL2UEventListener("L2U_Quest_RefreshQuestInfoRsp", new Callback(this.RefreshQuestIconStatus));
			EventManager.RemoveL2UEventListener("L2U_Quest_SyncQuestInfoRsp", new Callback(this.RefreshQuestIconStatus));
			EventManager.RemoveL2UEventListener("L2U_Quest_SyncQuestStatusRsp", new Callback(this.RefreshQuestIconStatus));
			EventManager.RemoveL2UEventListener<List<int>>("L2U_Quest_SubmitQuestRsp", new Callback<List<int>>(this.RefreshQuestIconStatus));
		}
	}

	/// <summary>
	/// Follows the global guide switch: true redraws the guide for the current step, and false
	/// removes it if it sits under this bar's parent.
	/// </summary>
	private void HandleGuideEnabled(bool flag)
	{
		if (flag)
		{
			this.ShowGuide();
		}
		else
		{
			this.HideGuide();
		}
	}

	/// <summary>
	/// The friend dot is polled each frame rather than driven by events. It shows once friend data
	/// is loaded and either friends or strangers have unread messages, and it stays hidden before
	/// the data is loaded.
	/// </summary>
	private void Update()
	{
		if (FriendLogic.Instance.HasInitFriendData)
		{
			if (FriendLogic.Instance.GetUnReadNum(ERelationType.Friend) > 0 || FriendLogic.Instance.GetUnReadNum(ERelationType.Stranger) > 0)
			{
				this.m_HasUnReadFriend.gameObject.SetActive(true);
			}
			else
			{
				this.m_HasUnReadFriend.gameObject.SetActive(false);
			}
		}
		else
		{
			this.m_HasUnReadFriend.gameObject.SetActive(false);
		}
	}

	private void RefreshMailStatus()
	{
		this.m_MailUnreadIcon.gameObject.SetActive(MailLogic.Instance.HasUnreadMails());
	}

	/// <summary>
	/// The item list from the notification is not used; the dot shows whenever ItemBagLogic reports
	/// any newest item.
	/// </summary>
	private void RefreshItemBagStatus(List<GridItem> itemList)
	{
		this.m_ItemBagNewIcon.SetActive(ItemBagLogic.Instance.GetAllNewestItems().Count != 0);
	}

	private void RefreshActivityStatus()
	{
		this.m_ActivityIcon.SetActive(ActivityLogic.Instance.GetActivityData().HasAvailableRewardsInCenter());
	}

	/// <summary>
	/// Unity cannot start a coroutine on an inactive object, so requests arriving while the bar is
	/// hidden are dropped; ShowUI triggers the guide steps again on the next show.
	/// </summary>
	private void ShowGuide()
	{
		if (base.isActiveAndEnabled)
		{
			base.StartCoroutine(this.DrawGuide());
		}
	}

	private void HideGuide()
	{
		// Frees the shared guide only when it is showing under this bar's parent, so a guide
		// placed elsewhere by another UI is left alone.
		if (CommonUI.Instance.CommonGuide.gameObject.activeSelf && CommonUI.Instance.CommonGuide.transform.parent == base.transform.parent)
		{
			CommonUI.Instance.CommonGuide.Free();
		}
	}

	/// <summary>
	/// The guide is parented to the bar's parent and drawn on top, with one highlight built from
	/// the chosen button's world position and local rect.
	/// </summary>
	private IEnumerator DrawGuide()
	{
		// Waits one frame, so the step and the button position are read on the frame after the
		// request rather than mid-frame.
		yield return null;
		// Both quest steps highlight the quest button and the bag step highlights the bag button;
		// any other step draws nothing.
		if (GuideData.Instance.CurrentStep == EGuideStep.Quest_ClickTaskMenu || GuideData.Instance.CurrentStep == EGuideStep.Quest_CompleteTaskMenu)
		{
			RectTransform rectTransform = this.m_QuestBtn.gameObject.GetComponent<RectTransform>();
			CommonUI.Instance.CommonGuide.ShowUI(base.transform.parent, new GuidePosData[]
			{
				new GuidePosData(rectTransform.position, rectTransform.rect)
			}, true);
		}
		else if (GuideData.Instance.CurrentStep == EGuideStep.ChangeCloth_ClickBagMenu)
		{
			RectTransform rectTransform = this.m_BagBtn.gameObject.GetComponent<RectTransform>();
			CommonUI.Instance.CommonGuide.ShowUI(base.transform.parent, new GuidePosData[]
			{
				new GuidePosData(rectTransform.position, rectTransform.rect)
			}, true);
		}
		yield break;
	}
}
