/*
 * Shows the roulette points exchange panel. The panel holds a grid of exchangeable items, each
 * with a points price, beside a try-on preview of a copy of the main player's character, which is
 * rendered into a RawImage. ShowView activates the panel and stores the points balance. It then
 * starts CreateRole to build the preview and fills the grid by reusing or instantiating rows,
 * hiding any leftover rows. Clicking a row selects it and puts an equippable item on or takes it
 * off the preview; the exchange button checks the balance before opening the lazily created
 * confirm box. OnDisable tears the preview down and releases its render texture.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using Protocols;
using System.Collections.Generic;
using StaticData;

public class RltPointsExchangeView : MonoBehaviour
{
    [SerializeField]
    ItemBagJewelryGroup m_JewelryGroup;
    [SerializeField]
    GameObject m_RltExchangeItemPreb;
    [SerializeField]
    GameObject m_Grid;
    [SerializeField]
    GameObject m_ExchangeBoxPreb;
    [SerializeField]
    Text m_PointsText;
    [SerializeField]
    Transform m_TopLeftShowModel;
    [SerializeField]
    Transform m_BottomRightShowModel;
    [SerializeField]
    FittingZoom m_FittingZoom;
    [SerializeField]
    RawImage m_ModelView;

    GamePlayer m_Player;
    RenderTexture m_RenderTexture;
    List<RltPointsExchangeItem> m_ItemList = new List<RltPointsExchangeItem>();
    RltExchangeBox m_RltExchangeBox;

    /// <summary>
    /// Created on first access only; every later read returns the same instance parented under this
    /// view.
    /// </summary>
    public RltExchangeBox RltExchangeBox
    {
        get
        {
            if(m_RltExchangeBox == null)
            {
                GameObject explainObj = (GameObject)Instantiate(m_ExchangeBoxPreb);
                explainObj.transform.SetParent(this.transform);
                explainObj.transform.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
                explainObj.transform.GetComponent<RectTransform>().sizeDelta = Vector2.zero;
                explainObj.transform.localScale = Vector3.one;
                m_RltExchangeBox = explainObj.GetComponent<RltExchangeBox>();
            }
            return m_RltExchangeBox;
        }
    }

    /// <summary>
    /// Balance passed to the last ShowView call; OnExgBtnClick compares prices against it. The
    /// state notification handler below updates only the text, not this field.
    /// </summary>
    int m_RltPoints;
    public void ShowView(int rltPoints, List<ItemAddInfo> itemList, List<int> rltPointsList)
    {
        // The two lists are parallel: rltPointsList[i] is the price of itemList[i], so unequal
        // counts are rejected and nothing is shown.
        if(itemList.Count == rltPointsList.Count)
        {
            SetViewVisible(true);
            m_PointsText.text = rltPoints.ToString();
            m_RltPoints = rltPoints;

            // CreateRole runs as a coroutine on this object, which only works on an active
            // GameObject, so SetViewVisible(true) must come first.
            StartCoroutine(CreateRole());

            m_JewelryGroup.OnJewelryItemClickAction = OnClickJewelryBtn;

            // Counts are captured before CreateOrReuseItem grows m_ItemList. For example, 8
            // existing rows and 5 new items leave rows 5 to 7 for HideUselessItem to hide.
            int curItemCount = itemList.Count;
            int elementCount = m_ItemList.Count;
            CreateOrReuseItem(itemList, rltPointsList);
            HideUselessItem(elementCount, curItemCount);
        }
        else
        {
            Debug.LogError("ExchangeView data invalid !");
        }
    }

    public void HideView()
    {
        SetViewVisible(false);
    }

    /// <summary>
    /// Restores the preview's clothing, then clears each jewelry slot whose shown item the preview
    /// no longer wears. It then re-applies the main player's equipped items and rebuilds the
    /// preview's physics.
    /// </summary>
    public void OnResetBtnClick()
    {
        m_Player.RoleFitting.InitClothInfo();

        if(!m_Player.RoleFitting.IsOnCloth(m_JewelryGroup.GetItemInfoByType(EItemType.Jewelry_Ear)))
            m_JewelryGroup.ResetJewelryItem(EItemType.Jewelry_Ear);
        if(!m_Player.RoleFitting.IsOnCloth(m_JewelryGroup.GetItemInfoByType(EItemType.Jewelry_Neck)))
            m_JewelryGroup.ResetJewelryItem(EItemType.Jewelry_Neck);
        if(!m_Player.RoleFitting.IsOnCloth(m_JewelryGroup.GetItemInfoByType(EItemType.Jewelry_LeftFinger)))
            m_JewelryGroup.ResetJewelryItem(EItemType.Jewelry_LeftFinger);
        if(!m_Player.RoleFitting.IsOnCloth(m_JewelryGroup.GetItemInfoByType(EItemType.Jewelry_RightFinger)))
            m_JewelryGroup.ResetJewelryItem(EItemType.Jewelry_RightFinger);

		// Only attribute keys that match an EItemType name are treated as slots holding an item
		// id; unknown ids are skipped.
		List<string> keyList = new List<string>(GamePlayer.MainPlayer.PlayerAttr.AttrData.GetAttrDic().Keys);
		for(int i = 0; i < keyList.Count; i++)
		{
			if(System.Enum.IsDefined(typeof(EItemType), keyList[i]))
			{
				int itemId = GamePlayer.MainPlayer.PlayerAttr.AttrData.GetAttrOfInt(keyList[i]);
				ItemStaticData itemData = GlobalFunc.GetStaticDataById<ItemStaticData>(itemId);
				if(itemData != null)
					m_JewelryGroup.SetJewelry((EItemType)itemData.Type, itemData);
			}
		}
        // Runs on the main game object rather than on this view, so the rebuild continues even if
        // this panel is deactivated meanwhile.
        GameMain.maingame.StartCoroutine(m_Player.CreatePlayerPhysic(EGameLayer.Player_UI, false));
    }


    /// <summary>
    /// Indexes below the existing row count reuse a row; higher indexes instantiate a new one into
    /// the grid. Each row gets its index, item, price and this view as the target of its clicks and
    /// exchange button. A row whose prefab lacks the component is still added to the list as null
    /// and skipped.
    /// </summary>
    void CreateOrReuseItem(List<ItemAddInfo> itemInfoList, List<int> pointsList)
    {
        int elemCount = m_ItemList.Count;
        for(int i = 0; i < itemInfoList.Count; i++)
        {
            RltPointsExchangeItem item;
            if(i < elemCount)
            {
                item = m_ItemList[i];
            }
            else
            {
                GameObject itemObj = (GameObject)Instantiate(m_RltExchangeItemPreb);
                itemObj.transform.SetParent(m_Grid.transform);
                itemObj.transform.localScale = Vector3.one;
                itemObj.transform.localPosition = Vector3.zero;
                item = itemObj.GetComponent<RltPointsExchangeItem>();
                m_ItemList.Add(item);
            }

            if(item != null)
            {
                item.name = "ExchangeItem" + itemInfoList[i].ItemId.ToString();
                item.InitItem(i, itemInfoList[i], pointsList[i], this);
            }
        }
    }

    /// <summary>
    /// Hides rows itemCount to elemCount-1; does nothing when the new list is at least as long as
    /// before.
    /// </summary>
    void HideUselessItem(int elemCount, int itemCount)
    {
        if(itemCount < elemCount)
        {
            for(int i = itemCount; i < elemCount; i++)
            {
                RltPointsExchangeItem item = m_ItemList[i];
                item.SetViewVisible(false);
            }
        }
    }

    /// <summary>
    /// Clicking the already selected row does nothing; otherwise only the clicked row ends up
    /// selected. Item types 1 to 9 are always tried on. Other equippable types toggle: they are
    /// taken off if the preview already wears them and tried on otherwise. Non-equippable items
    /// only change the selection.
    /// </summary>
    public void OnItemClick(RltPointsExchangeItem item)
    {
        if(!item.IsSelected)
        {
            for(int i = 0; i < m_ItemList.Count; i++)
                m_ItemList[i].IsSelected = (m_ItemList[i] == item);

            ItemStaticData itemData = GlobalFunc.GetStaticDataById<ItemStaticData>(item.ItemInfo.ItemId);
            if(itemData != null && ItemTypeFilter.IsEquip((EItemType)itemData.Type))
            {
                if(itemData.Type >= 1 && itemData.Type <= 9)
                {
                    StartCoroutine(TryOnCloth(itemData));
                }
                else
                {
                    if(m_Player.RoleFitting.IsOnCloth(itemData))
                        StartCoroutine(TryOffCloth(itemData));
                    else
                        StartCoroutine(TryOnCloth(itemData));
                }
            }
        }
    }

    /// <summary>
    /// Called from a row's exchange button. For example, a price of 300 against a balance of 250
    /// shows the not-enough tip and stops; otherwise the confirm box opens with the row index, item
    /// id, count, duration and price.
    /// </summary>
    public void OnExgBtnClick(int index, int points, ItemAddInfo itemInfo)
    {
        if(points > m_RltPoints)
        {
            TipsBoxContent content = new TipsBoxContent(SystemTips.GetTipsContent("Roulette_PointsNotEnough"), string.Empty, null);
            CommonUI.Instance.TipsBox.ShowOKTipsBox(content, null);
            return;
        }
        RltExchangeBox.ShowView(index, itemInfo.ItemId, itemInfo.ItemCount, itemInfo.ItemDuration, points);
    }

    void OnClickJewelryBtn(ItemStaticData itemInfo)
    {

    }


    /// <summary>
    /// Steps the fitting enumerator and waits one frame per step, ignoring what it yields. The
    /// jewelry slot is updated only after the fitting has finished.
    /// </summary>
    IEnumerator TryOnCloth(ItemStaticData itemData)
    {
        IEnumerator itor = m_Player.RoleFitting.TryOnCloth(itemData, EGameLayer.Player_UI);
        while(itor.MoveNext())
        {
            yield return null;
        }
        m_JewelryGroup.SetJewelry((EItemType)itemData.Type, itemData);
    }

    /// <summary>
    /// Same stepping as TryOnCloth, then empties the item's slot in the jewelry group.
    /// </summary>
    IEnumerator TryOffCloth(ItemStaticData itemData)
    {
        IEnumerator itor = m_Player.RoleFitting.TryOffCloth(itemData, EGameLayer.Player_UI);
        while(itor.MoveNext())
        {
            yield return null;
        }
        m_JewelryGroup.SetJewelry((EItemType)itemData.Type, null);
    }

    void SetViewVisible(bool flag)
    {
        this.gameObject.SetActive(flag);
    }


    /// <summary>
    /// Builds the preview player once from the main player's attributes and fills the jewelry slots
    /// from the equipped items. It then waits for the physics to be built, frames a camera between
    /// the two corner transforms, moves the model to its fixed UI position and renders it into the
    /// RawImage.
    /// </summary>
    IEnumerator CreateRole()
    {
        if(m_Player == null)
            m_Player = GamePlayer.CreatePlayerLogic(GamePlayer.MainPlayer.PlayerAttr.AttrData);

		List<string> keyList = new List<string>(GamePlayer.MainPlayer.PlayerAttr.AttrData.GetAttrDic().Keys);
		for(int i = 0; i < keyList.Count; i++)
		{
			if(System.Enum.IsDefined(typeof(EItemType), keyList[i]))
			{
				int itemId = GamePlayer.MainPlayer.PlayerAttr.AttrData.GetAttrOfInt(keyList[i]);
                ItemStaticData itemData = GlobalFunc.GetStaticDataById<ItemStaticData>(itemId);
                if(itemData != null)
                    m_JewelryGroup.SetJewelry((EItemType)itemData.Type, itemData);
			}
		}

        IEnumerator itor = m_Player.CreatePlayerPhysic(EGameLayer.Player_UI, false);
        while(itor.MoveNext())
        {
            yield return null;
        }

        Camera roleCamera = m_Player.CreateUIRoleCamera(m_TopLeftShowModel.position, m_BottomRightShowModel.position, null, EGameLayer.Player_UI);
        m_Player.transform.position = UiPlayerModelPos.RltPointsExgViewPos;

        // A solid clear with zero alpha lets only the model show over the UI behind the RawImage.
        roleCamera.clearFlags = CameraClearFlags.SolidColor;
        roleCamera.backgroundColor = new Color(0, 0, 0, 0);

        roleCamera.rect = new Rect(0f, 0f, 1f, 1f);
        m_FittingZoom.TargetPlayer = m_Player;

        m_Player.RoleAni.PlayerJustStand();

        Vector2 uiSize = m_ModelView.transform.GetComponent<RectTransform>().rect.size;
        // The texture is taken once, sized to the RawImage's rect at that moment with 4x
        // antialiasing; later calls reuse it.
        if(m_RenderTexture == null)
            m_RenderTexture = RenderTexture.GetTemporary((int)uiSize.x, (int)uiSize.y, 2, RenderTextureFormat.ARGB32, RenderTextureReadWrite.Default, 4);
        roleCamera.targetTexture = m_RenderTexture;

        m_ModelView.texture = m_RenderTexture;
        m_ModelView.gameObject.SetActive(true);
    }

    /// <summary>
    /// While enabled, roulette state notifications refresh the shown balance.
    /// </summary>
    void OnEnable()
    {
        EventManager.AddL2UEventListener<PlayerActivityRouletteStateNtf>("L2U_PlayerActivityRouletteStateNtf", new Callback<PlayerActivityRouletteStateNtf>(OnHandlePlayerActivityRouletteStateNtf));
    }

    /// <summary>
    /// Removes the listener and destroys the preview player. It then detaches and releases the
    /// render texture and frees the jewelry atlas.
    /// </summary>
    void OnDisable()
    {
        EventManager.RemoveL2UEventListener<PlayerActivityRouletteStateNtf>("L2U_PlayerActivityRouletteStateNtf", new Callback<PlayerActivityRouletteStateNtf>(OnHandlePlayerActivityRouletteStateNtf));
        GamePlayer.DestoryGamePlayer(m_Player);
        m_ModelView.texture = null;
        if(m_RenderTexture != null)
            m_RenderTexture.Release();
        m_JewelryGroup.ReleaseJewelryAtlas();
    }

    /// <summary>
    /// Updates only the displayed text; the balance used for price checks keeps the value from
    /// ShowView.
    /// </summary>
    void OnHandlePlayerActivityRouletteStateNtf(PlayerActivityRouletteStateNtf ntf)
    {
        m_PointsText.text = ntf.roulettePoints.ToString();
    }
}
