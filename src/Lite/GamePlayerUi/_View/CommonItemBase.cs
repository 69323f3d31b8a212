/*
 * Shows an item's icon, loading it from an atlas over later frames, and opens a detail view when
 * clicked. InitItem looks the id up in ItemStaticData, then in SpecialItemResStaticData, starts an
 * atlas load and hides the icon. Update polls the loader each frame and assigns the sprite once
 * the atlas is ready. IconSet records whether that work is done. The loader is released when the
 * view is hidden, released directly or replaced by another InitItem.
 */
using Protocols;
using StaticData;
using UnityEngine;
using UnityEngine.UI;

public class CommonItemBase : MonoBehaviour
{
	[SerializeField]
	private Image m_Icon;

	private AtlasLoader m_AtlasLoader;
	private string m_IconName;

	private bool m_ShowModel;
	private bool m_CanBuy;
	#region normal
	private int ItemId { get; set; }

	protected bool IconSet { get; private set; }

	public ItemStaticData ItemStaticData
	{
		get
		{
			// Looked up again on every access; null when the id has no entry of this type.
			return GlobalFunc.GetStaticDataById<ItemStaticData>(ItemId);
		}
	}

	public SpecialItemResStaticData SpecialResData
	{
		get
		{
			return GlobalFunc.GetStaticDataById<SpecialItemResStaticData>(ItemId);
		}
	}

	public virtual void InitItem(int itemId, bool showModel = true, bool canBuy = true)
	{
		ItemId = itemId;
		m_ShowModel = showModel;
		m_CanBuy = canBuy;
		m_IconName = string.Empty;

		string atlasPath = string.Empty;

		if (ItemStaticData != null)
		{
			atlasPath = ItemStaticData.IconPath;
			m_IconName = ItemStaticData.Icon;
		}
		else if (SpecialResData != null)
		{
			atlasPath = SpecialResData.IconPath;
			m_IconName = SpecialResData.Icon;
		}
		else
		{
			SetViewVisible(false);
			return;
		}

		var oldAtlasLoader = m_AtlasLoader;
		m_AtlasLoader = null;

		// With no path or icon name there is nothing to load, so IconSet is set true and Update
		// leaves the icon hidden.
		if (!string.IsNullOrEmpty(atlasPath) && !string.IsNullOrEmpty(m_IconName))
		{
			m_AtlasLoader = AtlasLoader.LoadAtlas(atlasPath);
			IconSet = false;
		}
		else
		{
			IconSet = true;
		}

		if (oldAtlasLoader != null)
		{
			oldAtlasLoader.ReleaseAtlas();
		}

		m_Icon.gameObject.SetActive(false);
	}

	public virtual void SetViewVisible(bool flag)
	{
		gameObject.SetActive(flag);

		if (!flag)
		{
			if (m_AtlasLoader != null)
			{
				m_AtlasLoader.ReleaseAtlas();
				m_AtlasLoader = null;
			}
			IconSet = false;
			m_Icon.gameObject.SetActive(false);
		}
	}

	public virtual bool IsViewVisible()
	{
		return gameObject.activeSelf;
	}

	public virtual void OnItemClick()
	{
		ShowDetailView();
	}

	public virtual void ReleaseAtlas()
	{
		if (m_AtlasLoader != null)
		{
			m_AtlasLoader.ReleaseAtlas();
			m_AtlasLoader = null;
		}
		IconSet = false;
		m_Icon.gameObject.SetActive(false);
	}

	public void SetIconNativeSize()
	{
		m_Icon.SetNativeSize();
	}

	protected virtual void ShowDetailView()
	{
		if (ItemStaticData != null)
		{
			var goodItem = MomoMallData.Instance.GetMomoGoodByItemId(ItemId);
			var viewModel = new ItemDetailViewModel
			{
				ItemId = ItemId,
				CanBuy = m_CanBuy && goodItem != null && !goodItem.IsNoSell && 
					(ItemStaticData.Sex == 0 || (int)GamePlayer.MainPlayer.PlayerAttr.AttrData.Sex == ItemStaticData.Sex),
				ShowModel = m_ShowModel
			};
			
			CommonUI.Instance.ItemDetailView.ShowUI(GetUiCanvas(), viewModel, true);
		}
	}

	protected virtual void Update()
	{
		if (!IconSet && m_AtlasLoader != null)
		{
			if (m_AtlasLoader.AssetReady)
			{
				var iconSpr = m_AtlasLoader.GetSprite(m_IconName);
				if (iconSpr != null)
				{
					m_Icon.sprite = iconSpr;
					m_Icon.gameObject.SetActive(true);
				}
				else
				{
					m_Icon.gameObject.SetActive(false);
					Debug.LogError(m_IconName + " is not exist in " + m_AtlasLoader.AtlasName);
				}
  
				// Set even when the sprite is missing, so the lookup and the error log run once
				// per load.
				IconSet = true;
			}
		}
	}

	Transform GetUiCanvas()
	{
		// Starts from the parent rather than this object and returns the nearest ancestor with a
		// Canvas, or null if there is none.
		var trans = transform.parent;
		while (trans != null)
		{
			if (trans.GetComponent<Canvas>() != null)
			{
				break;
			}

			trans = trans.parent;
		}

		return trans;
	}
	#endregion
}
