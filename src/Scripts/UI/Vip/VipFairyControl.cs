/*
 * The fairy panel, made of fairy tabs, a pooled list of ad elements for the selected fairy and a
 * detail window. SetVisible(true) asks the server for fairy state, selects the first tab and
 * builds its ad list from SpecialFairy static rows. Server notifications and responses refresh
 * every tab through VipFairyItem.RefreshUI. Clicking an ad element shows that element's
 * description in the detail window.
 */
using Protocols;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using StaticData;

public class VipFairyControl : MonoBehaviour
{
    [SerializeField]
    private VipFairyItem[] m_FairyItems = null;

    [SerializeField]
    private VipSpecialInforWnd m_InfoWnd = null;

    [SerializeField]
    private VipFairyAdBaseElem m_FairyAdElemPrefab = null;
    [SerializeField]
    private RectTransform m_AdElemContainer = null;
    [SerializeField]
    private Button m_WishBtn = null;

    private List<VipFairyAdBaseElem> m_FairyAdElems = new List<VipFairyAdBaseElem>();

    /// <summary>
    /// Listeners follow the enabled state directly, so each enable or disable adds or removes them
    /// once.
    /// </summary>
    private void OnEnable()
    {
        EventManager.AddL2UEventListener("L2U_Vip_ServerOpenOrCloseSpecialFairyNtf", HandleOpenCloseSpecialFairyNtf);
        EventManager.AddL2UEventListener("L2U_Vip_PlayerGetSpecialFairyRsp", HandleGetSpecialFairyRsp);
    }

    private void OnDisable()
    {
        EventManager.RemoveL2UEventListener("L2U_Vip_ServerOpenOrCloseSpecialFairyNtf", HandleOpenCloseSpecialFairyNtf);
        EventManager.RemoveL2UEventListener("L2U_Vip_PlayerGetSpecialFairyRsp", HandleGetSpecialFairyRsp);
    }

    private void HandleOpenCloseSpecialFairyNtf()
    {
        for (int i = 0; i < m_FairyItems.Length; i++)
        {
            m_FairyItems[i].RefreshUI();
        }
    }

    private void HandleGetSpecialFairyRsp()
    {
        // Ends the wait started in SetVisible.
        NetWaitControl.StopWaiting();
        for (int i = 0; i < m_FairyItems.Length; i++)
        {
            m_FairyItems[i].RefreshUI();
        }
    }

    /// <summary>
    /// Same pool rules as the reward slots: extra elements are hidden and missing ones are
    /// instantiated, then the first fairySDs.Count elements are filled in row order.
    /// </summary>
    private void CheckCreateUpgradeRewardItem(List<StaticData.SpecialFairy> fairySDs)
    {
        if (m_FairyAdElems.Count > fairySDs.Count)
        {
            for (int i = fairySDs.Count; i < m_FairyAdElems.Count; i++)
            {
                m_FairyAdElems[i].gameObject.SetActive(false);
            }
        }
        else
        {
            int count = m_FairyAdElems.Count;
            for (int i = count; i < fairySDs.Count; i++)
            {
                GameObject itemGO = Instantiate(m_FairyAdElemPrefab.gameObject) as GameObject;
                m_FairyAdElems.Add(itemGO.GetComponent<VipFairyAdBaseElem>());
            }
        }

        for (int i = 0; i < fairySDs.Count; i++)
        {
            VipFairyAdBaseElem item = m_FairyAdElems[i];
            item.gameObject.SetActive(true);
            Transform itemTran = item.gameObject.transform;
            itemTran.SetParent(m_AdElemContainer);
            itemTran.localPosition = Vector3.zero;
            itemTran.localScale = Vector3.one;
            item.RefreshUI(fairySDs[i].SpecialFairyAD, fairySDs[i].Desc);
            // The callback is set on every refresh, so reused elements keep sending their current
            // Desc to the detail window.
            item.OnClickAction = OnClickFairyElem;
        }
    }

    private void OnClickFairyElem(string str)
    {
        m_InfoWnd.RefreshUI(str);
        m_InfoWnd.SetViewVisible(true);
    }

    private void RefreshFairyDetails(EVipSpecialFairy type)
    {
        CheckCreateUpgradeRewardItem(GetDatasByFairyType(type));
        // The wish button is shown only for the Cupid tab.
        m_WishBtn.gameObject.SetActive(type == EVipSpecialFairy.Cupid);
    }

    private List<StaticData.SpecialFairy> GetDatasByFairyType(EVipSpecialFairy type)
    {
        List<StaticData.SpecialFairy> fairySDs = new List<StaticData.SpecialFairy>();
        int count = StaticDataVisitor.Instance.GetCount(typeof(StaticData.SpecialFairy));
        if (count <= 0)
        {
            Debug.LogError("Fail to get staticData:SpecialFairy.");
            return fairySDs;
        }

        int fairyId = 0;
        // Maps the tab type to SpecialFairyID. An unmapped type keeps 0 and matches only rows
        // whose id is 0.
        switch (type)
        {
            case EVipSpecialFairy.Secretary:
                fairyId = 1;
                break;
            case EVipSpecialFairy.Cupid:
                fairyId = 2;
                break;
            case EVipSpecialFairy.DanceGroupStar:
                fairyId = 3;
                break;
            case EVipSpecialFairy.FuluStar:
                fairyId = 4;
                break;
            default:
                break;
        }
        // Scans the whole table and keeps table order, so the ad list follows row order.
        for (int i = 0; i < count; i++)
        {
            StaticData.SpecialFairy fairySD = 
                StaticDataVisitor.Instance.GetDataByIndex<StaticData.SpecialFairy>(i);
            if (fairySD.SpecialFairyID == fairyId)
            {
                fairySDs.Add(fairySD);
            }
        }
        return fairySDs;
    }
    
    public void SetVisible(bool flag)
    {
        // Activating first registers the listeners in OnEnable before the request goes out.
        gameObject.SetActive(flag);
        if (flag)
        {
            PlayerGetSpecialFairyReq req = new PlayerGetSpecialFairyReq();
            ClientNet.SendMessage(req);
            NetWaitControl.StartWaiting(ProtoID.CMD_PLAYER_GET_SPECIALFAIRY_RSP);

            m_FairyItems[0].Toggle.isOn = true;
            // Details are rebuilt directly for the first tab, not left to the toggle's click
            // handler.
            RefreshFairyDetails(m_FairyItems[0].VipFairyType);
        }
    }

    public void OnClickFairyBtn(VipFairyItem item)
    {
        // Toggle changes reach this handler when a tab turns on and when it turns off; only the
        // tab that turns on rebuilds the details.
        if (item.GetComponent<Toggle>().isOn)
            RefreshFairyDetails(item.VipFairyType);
    }

    public void OnClickWishButton()
    {
        // A wish request needs couple data with a non-zero CoupleId. It targets the lover found
        // from the player's RoleId; otherwise a no-couple tip is shown.
        if (CoupleLogic.Instance.MyCoupleData.GetCoupleData() != null &&
            CoupleLogic.Instance.MyCoupleData.GetCoupleData().CoupleId != 0)
        {
            ulong loverId = CoupleLogic.Instance.MyCoupleData.GetCoupleData().GetLoverId(GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId);
            PlayerGetWishReq req = new PlayerGetWishReq();
            req.targetId = loverId;
            ClientNet.SendMessage(req);
            NetWaitControl.StartWaiting(ProtoID.CMD_PLAYER_GET_WISH_RSP);
        }
        else
        {
            CommonUI.Instance.TipsBox.ShowOKTipsBox(new TipsBoxContent(SystemTips.GetTipsContent("Couple_NoCoupleInfo"), string.Empty), null, false);
        }
    }

    public void OnClose()
    {
        gameObject.SetActive(false);
    }
}
