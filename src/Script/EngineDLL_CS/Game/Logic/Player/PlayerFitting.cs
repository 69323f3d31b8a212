/*
 * Keeps a per-slot array of item data that a player is trying on, starting from the item ids
 * stored in the player's attribute data. It applies the suit, coat and pants rules on try-on and
 * take-off, then rebuilds the player model. AttachTo must run first: it stores the owning player,
 * which every other method reads, and fills the slots. The try-on coroutines edit the array
 * through TryOnClothLogic or TryOffClothLogic and then step CreatePlayerPhysic.
 * GetChangedEquipedItems compares the array with the attribute data to report which slots differ.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using StaticData;
using ESex = Protocols.ESex;

public class PlayerFitting : MonoBehaviour
{
    /// <summary>
    /// Slots are indexed by casting EItemType to int, so every item type passed to GetCloth,
    /// ChangeCloth or IsOnCloth must have a value below this count, or the array access throws
    /// IndexOutOfRangeException.
    /// </summary>
    private const int FittingSlotCount = 39;

    private GamePlayer m_OwnerPlayer = null;
    private ItemStaticData[] m_FittingCloths = new ItemStaticData[FittingSlotCount];

    public ItemStaticData[] FittingCloths
    {
        get { return m_FittingCloths; }
    }

    /// <summary>
    /// Stores the owner first, because InitClothInfo reads the owner's attribute data to fill the
    /// slots.
    /// </summary>
    public void AttachTo(GamePlayer ownerPlayer)
    {
        m_OwnerPlayer = ownerPlayer;
        InitClothInfo();
    }

    /// <summary>
    /// Walks every slot index from EItemType.None up to 38. Slots that GetInitEquip has no case for
    /// end up null, so this also clears any fitting that was in progress.
    /// </summary>
    public void InitClothInfo()
    {
        for (EItemType itemType = EItemType.None; (int)itemType < FittingSlotCount; itemType++)
        {
            ItemStaticData initClothInfo = GetInitEquip(itemType);
            m_FittingCloths[(int)itemType] = initClothInfo;
        }
    }

    public ItemStaticData GetCloth(EItemType partType)
    {
        return m_FittingCloths[(int)partType];
    }

    /// <summary>
    /// The array only changes when ItemTypeFilter accepts the slot as equipment. A null newCloth
    /// empties the slot.
    /// </summary>
    public void ChangeCloth(EItemType partType, ItemStaticData newCloth)
    {
        //根据服装的typ类型把服装穿到对应的部位上来

        if (ItemTypeFilter.IsEquip(partType))
        {
            m_FittingCloths[(int)partType] = newCloth;
        }
    }

    /// <summary>
    /// Compares by Id against whatever occupies the item's own Type slot. A null item, or one that
    /// is not equipment, counts as not worn.
    /// </summary>
    public bool IsOnCloth(ItemStaticData clothRes)
    {
        if (clothRes != null && clothRes.IsEquip())
        {
            ItemStaticData onCloth = m_FittingCloths[clothRes.Type];
            if (onCloth != null && onCloth.Id == clothRes.Id)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Rebuilds the model only when the item is not already worn. The inner iterator is driven by
    /// hand: its yielded values are never read, so each step costs exactly one frame of this
    /// coroutine.
    /// </summary>
    public IEnumerator TryOnCloth(ItemStaticData clothItem, EGameLayer targetLayer)
    {
        ESex clothSex = (ESex)clothItem.Sex;
        // Items with sex None or Max fit anyone. Any other sex that differs from the player's
        // shows a tip and changes nothing.
        if (m_OwnerPlayer.PlayerAttr.AttrData.Sex != clothSex && clothSex != ESex.None && clothSex != ESex.Max)
        {
            //不能试穿异性服装
            switch(clothItem.Sex)
            {
                // The Male tip text is used only for male clothing; every other sex value reaching
                // here falls to the Female text.
                case (int)ESex.Male:
                    CommonUI.Instance.TipsBox.ShowOKTipsBox(new TipsBoxContent(SystemTips.GetTipsContent("CannotTryOnOtherSexCloth", "Male"),
                     string.Empty, null), null, false);
                    break;
                default://Female
                    CommonUI.Instance.TipsBox.ShowOKTipsBox(new TipsBoxContent(SystemTips.GetTipsContent("CannotTryOnOtherSexCloth", "Female"),
                     string.Empty, null), null, false);
                    break;
            }
            
        }
        else
        {
            if (!IsOnCloth(clothItem))
            {
                TryOnClothLogic(clothItem);

                IEnumerator tryOnItor = m_OwnerPlayer.CreatePlayerPhysic(targetLayer, false);
                while (tryOnItor.MoveNext()) yield return null;
            }
        }
    }

    /// <summary>
    /// Applies every acceptable item first and then rebuilds the model once, and only if at least
    /// one slot changed. Items of the other sex are skipped without a tip, and items already worn
    /// are skipped too.
    /// </summary>
    public IEnumerator TryOnClothes(ItemStaticData[] clothItems, EGameLayer targetLayer)
    {
        bool hasNewCloth = false;
        for (int i = 0; i < clothItems.Length; i++)
        {
            ItemStaticData clothItem = clothItems[i];
            ESex clothSex = (ESex)clothItem.Sex;
            if (m_OwnerPlayer.PlayerAttr.AttrData.Sex == clothSex || clothSex == ESex.None || clothSex == ESex.Max)
            {
                if (!IsOnCloth(clothItem))
                {
                    TryOnClothLogic(clothItem);

                    hasNewCloth = true;
                }
            }
        }

        if (hasNewCloth)
        {
            IEnumerator tryOnItor = m_OwnerPlayer.CreatePlayerPhysic(targetLayer, false);
            while (tryOnItor.MoveNext()) yield return null;
        }
    }

    /// <summary>
    /// Keeps suit and coat/pants exclusive. Trying on a coat or pants while a suit is worn removes
    /// the suit and fills the other half with the default item for the player's sex. For example, a
    /// coat over a suit leaves the coat plus default pants.
    /// </summary>
    public void TryOnClothLogic(ItemStaticData clothItem)
    {
        EItemType clothType = (EItemType)clothItem.Type;
        ChangeCloth(clothType, clothItem);

        //是上衣或者是裤子，脱掉套装
        if (clothType == EItemType.Cloth_Coat || clothType == EItemType.Cloth_Pant)
        {
            if (m_FittingCloths[(int)EItemType.Cloth_Suit] != null)
            {
                ChangeCloth(EItemType.Cloth_Suit, null);
                if (clothType == EItemType.Cloth_Coat)
                {
                    ChangeCloth(EItemType.Cloth_Pant,
                        GlobalFunc.GetStaticDataById<ItemStaticData>(ItemBagLogic.Instance.GetDefaultClothEquip(EItemType.Cloth_Pant, m_OwnerPlayer.PlayerAttr.AttrData.Sex)));
                }
                else
                {
                    ChangeCloth(EItemType.Cloth_Coat,
                        GlobalFunc.GetStaticDataById<ItemStaticData>(ItemBagLogic.Instance.GetDefaultClothEquip(EItemType.Cloth_Coat, m_OwnerPlayer.PlayerAttr.AttrData.Sex)));
                }
            }
        }
        else if (clothType == EItemType.Cloth_Suit)//脱上衣裤子，换套装
        {
            // A suit takes over both halves, so both the coat and pants slots are emptied.
            ChangeCloth(EItemType.Cloth_Coat, null);
            ChangeCloth(EItemType.Cloth_Pant, null);
        }
    }

    /// <summary>
    /// Does nothing, not even a model rebuild, when the item is not the one currently in its slot.
    /// </summary>
    public IEnumerator TryOffCloth(ItemStaticData clothItem, EGameLayer targetLayer)
    {
        if (IsOnCloth(clothItem))
        {
            TryOffClothLogic(clothItem);

            IEnumerator tryOnItor = m_OwnerPlayer.CreatePlayerPhysic(targetLayer, false);
            while (tryOnItor.MoveNext()) yield return null;
        }
    }

    /// <summary>
    /// Empties the item's slot first. Some types then get the sex's default item back: a suit
    /// restores the default coat and pants. Types whose enum value lies between Cloth_Hair and
    /// Cloth_Shoes, plus hand and head, restore their own default. Every other type, such as
    /// accessories or jewelry, stays empty.
    /// </summary>
    public void TryOffClothLogic(ItemStaticData clothItem)
    {
        EItemType clothType = (EItemType)clothItem.Type;
        ChangeCloth(clothType, null);

        if (clothType == EItemType.Cloth_Suit)
        {
            ChangeCloth(EItemType.Cloth_Coat,
                GlobalFunc.GetStaticDataById<ItemStaticData>(ItemBagLogic.Instance.GetDefaultClothEquip(EItemType.Cloth_Coat, m_OwnerPlayer.PlayerAttr.AttrData.Sex)));
            ChangeCloth(EItemType.Cloth_Pant,
                    GlobalFunc.GetStaticDataById<ItemStaticData>(ItemBagLogic.Instance.GetDefaultClothEquip(EItemType.Cloth_Pant, m_OwnerPlayer.PlayerAttr.AttrData.Sex)));
        }
        else if ((clothType >= EItemType.Cloth_Hair && clothType <= EItemType.Cloth_Shoes)
            || clothType == EItemType.Cloth_Hand || clothType == EItemType.Cloth_Head)
        {
            ChangeCloth(clothType,
                GlobalFunc.GetStaticDataById<ItemStaticData>(ItemBagLogic.Instance.GetDefaultClothEquip(clothType, m_OwnerPlayer.PlayerAttr.AttrData.Sex)));
        }
    }

    /// <summary>
    /// Compares each slot with the initial equipment by module name, not by id, so two items
    /// sharing a model count as unchanged. The result maps slot index to an item id; each slot is
    /// visited once, so Add never meets a duplicate key.
    /// </summary>
    public Dictionary<int, int> GetChangedEquipedItems()
    {
        Dictionary<int, int> changedClothes = new Dictionary<int, int>();
        for (EItemType itemType = EItemType.None; (int)itemType < FittingSlotCount; itemType++)
        {
            string fittingModelName = m_FittingCloths[(int)itemType] == null ? String.Empty : m_FittingCloths[(int)itemType].ModuleName;
            ItemStaticData initCloth = GetInitEquip(itemType);
            string onModelName = initCloth == null ? String.Empty : initCloth.ModuleName;
            if (fittingModelName != onModelName)
            {
                // Value 0 marks a slot that is now empty but was not empty at the start.
                if (String.IsNullOrEmpty(fittingModelName))
                {
                    changedClothes.Add((int)itemType, 0);
                }
                else
                {
                    // A changed slot prefers the id of the player's own bag item with that model.
                    // Otherwise it falls back to the static data id from the mall.
                    BasicItem fittingItem = ItemBagLogic.Instance.GetItem(itemType, fittingModelName);
                    if (fittingItem != null)
                    {
                        changedClothes.Add((int)itemType, fittingItem.m_nId);
                    }
                    else
                    {
                        ItemStaticData fittingStaticData = MomoMallData.Instance.GetItemStaticDataByModelName(fittingModelName);
                        if (fittingStaticData != null)
                        {
                            changedClothes.Add((int)itemType, fittingStaticData.Id);
                        }
                        else
                        {
                            // A model found in neither the bag nor the mall is logged and left out
                            // of the result.
                            Debug.LogError("bag and mall do not have the cloth:" + fittingModelName);
                        }
                    }
                }
            }
        }

        return changedClothes;
    }

    /// <summary>
    /// Maps each slot to the id stored for it in the player's attribute data. None and any type
    /// without a case give null.
    /// </summary>
    private ItemStaticData GetInitEquip(EItemType itemType)
    {
        ItemStaticData res = null;

        switch (itemType)
        {
            case EItemType.None:
                break;
            case EItemType.Cloth_Hair:
                res = GlobalFunc.GetStaticDataById<ItemStaticData>(m_OwnerPlayer.PlayerAttr.AttrData.ClothHair);
                break;
            case EItemType.Cloth_Coat:
                res = GlobalFunc.GetStaticDataById<ItemStaticData>(m_OwnerPlayer.PlayerAttr.AttrData.ClothCoat);
                break;
            case EItemType.Cloth_Pant:
                res = GlobalFunc.GetStaticDataById<ItemStaticData>(m_OwnerPlayer.PlayerAttr.AttrData.ClothPant);
                break;
            case EItemType.Cloth_Shoes:
                res = GlobalFunc.GetStaticDataById<ItemStaticData>(m_OwnerPlayer.PlayerAttr.AttrData.ClothShoes);
                break;
            case EItemType.Cloth_Suit:
                res = GlobalFunc.GetStaticDataById<ItemStaticData>(m_OwnerPlayer.PlayerAttr.AttrData.ClothSuit);
                break;
            case EItemType.Cloth_Hand:
                res = GlobalFunc.GetStaticDataById<ItemStaticData>(m_OwnerPlayer.PlayerAttr.AttrData.ClothHand);
                break;
            case EItemType.Cloth_Head:
                res = GlobalFunc.GetStaticDataById<ItemStaticData>(m_OwnerPlayer.PlayerAttr.AttrData.ClothHead);
                break;
            case EItemType.Surface_Shirt:
                res = GlobalFunc.GetStaticDataById<ItemStaticData>(m_OwnerPlayer.PlayerAttr.AttrData.SurfaceShirt);
                break;
            case EItemType.Surface_Sock:
                res = GlobalFunc.GetStaticDataById<ItemStaticData>(m_OwnerPlayer.PlayerAttr.AttrData.SurfaceSock);
                break;
            case EItemType.Accessory_Hat:
                res = GlobalFunc.GetStaticDataById<ItemStaticData>(m_OwnerPlayer.PlayerAttr.AttrData.AccessoryHat);
                break;
            case EItemType.Accessory_Face:
                res = GlobalFunc.GetStaticDataById<ItemStaticData>(m_OwnerPlayer.PlayerAttr.AttrData.AccessoryFace);
                break;
            case EItemType.Accessory_Wing:
                res = GlobalFunc.GetStaticDataById<ItemStaticData>(m_OwnerPlayer.PlayerAttr.AttrData.AccessoryWing);
                break;
            case EItemType.Accessory_LeftCane:
                res = GlobalFunc.GetStaticDataById<ItemStaticData>(m_OwnerPlayer.PlayerAttr.AttrData.AccessoryLeftCane);
                break;
            case EItemType.Accessory_RightCane:
                res = GlobalFunc.GetStaticDataById<ItemStaticData>(m_OwnerPlayer.PlayerAttr.AttrData.AccessoryRightCane);
                break;
            case EItemType.Accessory_Shoulder:
                res = GlobalFunc.GetStaticDataById<ItemStaticData>(m_OwnerPlayer.PlayerAttr.AttrData.AccessoryShoulder);
                break;
            case EItemType.Accessory_Wrist:
                res = GlobalFunc.GetStaticDataById<ItemStaticData>(m_OwnerPlayer.PlayerAttr.AttrData.AccessoryWrist);
                break;
            case EItemType.Accessory_Hip:
                res = GlobalFunc.GetStaticDataById<ItemStaticData>(m_OwnerPlayer.PlayerAttr.AttrData.AccessoryHip);
                break;
            case EItemType.Accessory_Arm:
                res = GlobalFunc.GetStaticDataById<ItemStaticData>(m_OwnerPlayer.PlayerAttr.AttrData.AccessoryArm);
                break;
            case EItemType.Accessory_Leg:
                res = GlobalFunc.GetStaticDataById<ItemStaticData>(m_OwnerPlayer.PlayerAttr.AttrData.AccessoryLeg);
                break;
            case EItemType.Jewelry_Ear:
                res = GlobalFunc.GetStaticDataById<ItemStaticData>(m_OwnerPlayer.PlayerAttr.AttrData.JewelryEar);
                break;
            case EItemType.Jewelry_LeftFinger:
                res = GlobalFunc.GetStaticDataById<ItemStaticData>(m_OwnerPlayer.PlayerAttr.AttrData.JewelryLeftFinger);
                break;
            case EItemType.Jewelry_RightFinger:
                res = GlobalFunc.GetStaticDataById<ItemStaticData>(m_OwnerPlayer.PlayerAttr.AttrData.JewelryRightFinger);
                break;
            case EItemType.Jewelry_Neck:
                res = GlobalFunc.GetStaticDataById<ItemStaticData>(m_OwnerPlayer.PlayerAttr.AttrData.JewelryNeck);
                break;
        }

        return res;
    }
}
