/*
 * Shows the main player's summary panel: name, level, sex icon, VIP badge, current line name, face
 * image and up to three buffs. Its listeners are registered in Awake and removed in OnDestroy, so
 * buff, attribute and face events refresh it even while hidden. Another UI can toggle its
 * visibility through U2U_Role_BriefInfoUI. ShowUI can take an Action as data, which is kept as the
 * line button's handler until Free clears it. The face is loaded once per show cycle: HideUI
 * releases it, and the next ShowUI reloads it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Protocols;
using System.Runtime.CompilerServices;

public class RoleBriefInfoUI : MonoBehaviour, IStaticAttachedCommonUI
{
	[SerializeField]
	private Text m_RoleNameTxt;

	[SerializeField]
	private Text m_TxtLineName;

	[SerializeField]
	private Text m_TxtLevel;

	[SerializeField]
	private FaceItem m_FaceItem;

	[SerializeField]
	private Image m_VipLevel;

	[SerializeField]
	private RectTransform m_BuffContainer;

	[SerializeField]
	private BuffItem m_BuffItemPrefab;

	[SerializeField]
	private Image m_SexImg;

	private RenderTexture m_RenderTexture;

	private Coroutine m_LoadHeadCoroutine;

	private Transform m_Transform;

	private RectTransform m_RectTransform;

	private Action OnShowLineUI;

	private bool m_HasLoadedFace;

	private List<Protocols.BuffData> m_ShowBuffDatas = new List<Protocols.BuffData>();

    private List<BuffItem> m_BuffItems = new List<BuffItem>();

	private void Awake()
	{
		this.m_Transform = base.transform;
		this.m_RectTransform = base.GetComponent<RectTransform>();
		RoleBriefInfoUI.DontDestroyOnLoad(this);
		this.SetViewVisible(false);
        EventManager.AddL2UEventListener("L2U_PlayerBuffNtf", new Callback(this.RefreshBuff));
		EventManager.AddU2UEventListener<bool>("U2U_Role_BriefInfoUI", new Callback<bool>(this.SetViewVisible));
        EventManager.AddL2UEventListener("L2U_PlayerAttr_ChangeAttrRsp", new Callback(this.RefreshData));
        EventManager.AddU2UEventListener("U2U_Role_ChangeFaceImage", new Callback(this.RefreshFace));
	}

    private void OnDestroy() {
		EventManager.RemoveL2UEventListener("L2U_PlayerBuffNtf", new Callback(this.RefreshBuff));
		EventManager.RemoveU2UEventListener<bool>("U2U_Role_BriefInfoUI", new Callback<bool>(this.SetViewVisible));
		EventManager.RemoveL2UEventListener("L2U_PlayerAttr_ChangeAttrRsp", new Callback(this.RefreshData));
		EventManager.RemoveU2UEventListener("U2U_Role_ChangeFaceImage", new Callback(this.RefreshFace));
    }

	/// <summary>
	/// When top is set it goes last among its siblings and draws above them; otherwise it goes
	/// first and draws behind them. Offsets and scale are reset because SetParent keeps the world
	/// position by default.
	/// </summary>
	public void AttachTo(Transform parentTran, bool top = false)
	{
		this.m_Transform.SetParent(parentTran);
		if (top)
		{
			this.m_Transform.SetAsLastSibling();
		}
		else
		{
			this.m_Transform.SetAsFirstSibling();
		}
		this.m_RectTransform.anchoredPosition3D = Vector3.zero;
		this.m_RectTransform.sizeDelta = Vector2.zero;
		this.m_Transform.localScale = Vector3.one;
	}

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
		else
		{
			this.m_Transform.SetAsFirstSibling();
		}
		// A non-null uiData must be an Action, or the cast throws; a null uiData keeps whatever
		// handler an earlier ShowUI stored.
		if (uiData != null)
		{
			this.OnShowLineUI = (Action)uiData;
		}
		this.RefreshData();
		this.RefreshBuff();
		if (!this.m_HasLoadedFace)
		{
			this.m_HasLoadedFace = true;
			this.RefreshFace();
		}
		this.SetViewVisible(true);
	}

	/// <summary>
	/// Unlike HideUI, this keeps the loaded face image, so a later ShowUI does not reload it.
	/// </summary>
	public void Free()
	{
		Transform transform = CommonUI.Instance.GetTransform();
		if (this.m_Transform.parent != transform)
		{
			this.m_Transform.SetParent(transform);
		}
		this.SetViewVisible(false);
		this.OnShowLineUI = null;
	}

	public void HideUI()
	{
		this.SetViewVisible(false);
		this.m_FaceItem.RelaseImage();
		this.m_HasLoadedFace = false;
	}

	public void OnClickHead(BaseEventData data)
	{
		CommonUI.Instance.MenuBar.OnRoleBtnClick();
	}

	public void OnClickShowLineUI()
	{
		if (this.OnShowLineUI != null)
		{
			this.OnShowLineUI();
		}
	}

	/// <summary>
	/// If the current line id is found in the world's line list, its name is shown and cached on
	/// the attribute data; otherwise the name cached by an earlier refresh is shown.
	/// </summary>
	private void RefreshData()
	{
		PlayerAttrData attrData = GamePlayer.MainPlayer.PlayerAttr.AttrData;
		GameLineInfo gameLineInfo = WorldLogic.worldLogic.GameLineList.Find((GameLineInfo GameLineInfo) => GameLineInfo.Id == GamePlayer.MainPlayer.PlayerAttr.AttrData.CurLineId);
		// The VIP badge is switched on first and switched off again below for non-VIP players.
		m_VipLevel.gameObject.SetActive(true);
		if (gameLineInfo != null)
		{
			m_TxtLineName.text = gameLineInfo.Name;
			attrData.CurLineName = gameLineInfo.Name;
		}
		else
		{
			m_TxtLineName.text = attrData.CurLineName;
		}
		if (attrData.IsVip)
		{
			this.m_VipLevel.sprite = CommonUI.Instance.GetVipBigSprite(attrData.IsVip, attrData.VipLevel);
		}
		else
		{
			this.m_VipLevel.gameObject.SetActive(false);
		}
		this.m_RoleNameTxt.text = attrData.Name;
		this.m_TxtLevel.text = attrData.Level.ToString();
		this.m_SexImg.sprite = CommonUI.Instance.GetSexSmallSprite(attrData.Sex);
		// Sizes the image to the new sprite's own pixel size, so it is not stretched to the
		// previous sprite's size.
		this.m_SexImg.SetNativeSize();
	}

	private void RefreshBuff()
	{
		this.m_ShowBuffDatas = BuffLogic.Instance.GetSortedBuffs();
		// Keeps at most the first three sorted buffs: five buffs become three, two stay two, and
		// none gives an empty list.
		this.m_ShowBuffDatas = this.m_ShowBuffDatas.GetRange(0, Math.Min(this.m_ShowBuffDatas.Count, 3));
		this.CheckCreateBuffItem();
	}

	private void RefreshFace()
	{
		PlayerAttrData attrData = GamePlayer.MainPlayer.PlayerAttr.AttrData;
		this.m_FaceItem.InitImageItem(attrData.RoleId, attrData.Sex);
	}

	private void SetViewVisible(bool flag)
	{
		base.gameObject.SetActive(flag);
	}
        
	/// <summary>
	/// Reuses pooled buff items and instantiates more only when needed. With four pooled and two to
	/// show, items 0 and 1 are activated and items 2 and 3 are hidden. With one pooled and three to
	/// show, item 0 is activated and two new ones are created. The last loop parents each active
	/// item under the container, resets its position and scale, and gives it the buff data at its
	/// own index.
	/// </summary>
	private void CheckCreateBuffItem()
	{
		if (this.m_BuffItems.Count > this.m_ShowBuffDatas.Count)
		{
			for (int h = 0; h < m_ShowBuffDatas.Count; h++)
			{
				m_BuffItems[h].gameObject.SetActive(true);
			}
			for (int i = m_ShowBuffDatas.Count; i < m_BuffItems.Count; i++)
			{
				m_BuffItems[i].gameObject.SetActive(false);
			}
		}
		else
		{
			int count = this.m_BuffItems.Count;
			for (int j = 0; j < this.m_ShowBuffDatas.Count; j++)
			{
				if (j < count)
				{
					this.m_BuffItems[j].gameObject.SetActive(true);
				}
				else
				{
					GameObject gameObject = UnityEngine.Object.Instantiate(this.m_BuffItemPrefab.gameObject) as GameObject;
					this.m_BuffItems.Add(gameObject.GetComponent<BuffItem>());
				}
			}
		}
		for (int k = 0; k < this.m_BuffItems.Count; k++)
		{
			if (this.m_BuffItems[k].gameObject.activeSelf)
			{
				BuffItem buffItem = this.m_BuffItems[k];
				Transform transform = buffItem.gameObject.transform;
				transform.SetParent(this.m_BuffContainer);
				transform.localPosition = Vector3.zero;
				transform.localScale = Vector3.one;
				buffItem.BuffData = this.m_ShowBuffDatas[k];
			}
		}
	}
}
