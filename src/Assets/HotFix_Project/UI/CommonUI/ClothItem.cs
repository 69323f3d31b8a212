/*
 * A selectable clothing cell that keeps a selection flag mirrored by its marker object, tells its
 * ClothView each click's new state, and checks the item's sex against the main player's.
 */
using Protocols;
using StaticData;
using UnityEngine;

public class ClothItem : CommonItemBase
{
    [SerializeField]
    private GameObject m_SelectedImg;

    private ClothView m_ClothView;
    private bool m_IsItemSelected = false;

    public bool IsItemSelected
    {
        get { return m_IsItemSelected; }
        set
        {
            m_IsItemSelected = value;
            m_SelectedImg.SetActive(value);
        }
    }

    public void InitItem(ItemStaticData itemData, ClothView clothView)
    {
        m_ClothView = clothView;
        base.InitItem(itemData.Id, true, true);
        IsItemSelected = false;
    }

    /// <summary>
    /// Sex 0 matches anyone; otherwise both sides reduce to male or not, so a male item for a
    /// female player gives false.
    /// </summary>
    public bool IsSameSex()
    {
        if (ItemStaticData == null || ItemStaticData.Sex == 0)
        {
            return true;
        }
        return (ItemStaticData.Sex == (int)ESex.Male) == (GamePlayer.MainPlayer.PlayerAttr.AttrData.Sex == ESex.Male);
    }

    public override void OnItemClick()
    {
        IsItemSelected = !IsItemSelected;
        m_ClothView.OnClothItemSelected(this, IsItemSelected);
        base.OnItemClick();
    }
}
