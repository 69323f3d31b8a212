/*
 * Confirmation popup for exchanging one item: ShowView fills the item brief, the name and the star
 * cost and stores the entry index, and confirming sends that index in an exchange request.
 * Disabling the popup releases the brief's atlases.
 */
using UnityEngine;
using UnityEngine.UI;
using Protocols;
using StaticData;

public class StarDanceExgBox : MonoBehaviour 
{
    [SerializeField]
    private Text m_NameText;
    [SerializeField]
    private Text m_CostText;
    [SerializeField]
    private StarDanceExgBoxItem m_ItemBrief;

    /// <summary>
    /// Entry index stored by ShowView and sent as the exchange request's index.
    /// </summary>
    int m_Index;
    public void ShowView(int index, int itemId, int itemCount, int itemDuration, int points)
    {
        m_ItemBrief.InitItem(new CommonItemInfo() { ItemId = itemId, Count = itemCount, LeftTime = itemDuration });
        m_Index = index;
        m_NameText.text = m_ItemBrief.ItemStaticData!=null?m_ItemBrief.ItemStaticData.Name:string.Empty;
        m_NameText.text = m_ItemBrief.ItemStaticData == null ? string.Empty : m_ItemBrief.ItemStaticData.Name;
        m_ItemBrief.SetViewVisible(true);
        m_CostText.text = points.ToString();
        SetViewVisible(true);
    }

    #region 按钮点击
    public void OnCloseBtnClick()
    {
        SetViewVisible(false);
    }

    public void OnConfirmBtnClick()
    {
        var req = new PlayerActivityStarDanceExchangeReq();
        req.activityId = ActivityLogic.Instance.GetActivityData().GetActivityIdByType(ACTIVITY_TYPE.StarDance);
        req.index = m_Index;
        ClientNet.SendMessage(req);
        NetWaitControl.StartWaiting(ProtoID.CMD_PLAYER_ACTIVITY_StarDance_Exchange_Rsp);
        // The popup hides right after sending, without waiting for the exchange response.
        SetViewVisible(false);
    }
    #endregion 按钮点击

    private void SetViewVisible(bool flag)
    {
        gameObject.SetActive(flag);
    }
    private void OnDisable()
    {
        // Every hide, whether by closing, confirming or deactivation, frees the brief's atlases.
        m_ItemBrief.ReleaseAtlas();
    }
}
