/*
 * One player row in friend lists: assigning FriendInfo redraws the face, name, level, VIP badge
 * and sex icon. The expand button runs a caller-supplied action when one is set, and otherwise
 * opens the shared operate panel for that player.
 */
using System;
using Protocols;
using UnityEngine;
using UnityEngine.UI;

public class AddFriendItem : MonoBehaviour
{
    [SerializeField]
    FaceItem m_FaceItem;
    [SerializeField]
    private Text m_RemarksName;
    [SerializeField]
    private Text m_Level;
    [SerializeField]
    private Image m_VIP;
    [SerializeField]
    private Image m_Man;
    [SerializeField]
    private Image m_Woman;
    
    private FriendInfo m_FriendInfo;
    
    /// <summary>
    /// Only settable from outside; when it is null, OnClickExpend falls back to the operate panel.
    /// </summary>
    public Action OnExpendAction { private get; set; }
    
    public FriendInfo FriendInfo
    {
        get { return m_FriendInfo; }
        // All visuals are driven from this setter, so rows are refreshed by reassigning
        // FriendInfo.
        set
        {
            m_FriendInfo = value;
            m_FaceItem.InitImageItem(m_FriendInfo.id, m_FriendInfo.sex);
            this.m_RemarksName.text = m_FriendInfo.name;
            this.m_Level.text = "Lv." + m_FriendInfo.level;
            this.m_VIP.sprite = CommonUI.Instance.GetVipBigSprite(m_FriendInfo.isVIP, m_FriendInfo.vipLevel);
            this.m_VIP.gameObject.SetActive(m_FriendInfo.isVIP);
            // Any sex other than Male shows the female icon.
            if (m_FriendInfo.sex == ESex.Male)
            {
                this.m_Man.gameObject.SetActive(true);
                this.m_Woman.gameObject.SetActive(false);
            }
            else
            {
                this.m_Man.gameObject.SetActive(false);
                this.m_Woman.gameObject.SetActive(true);
            }
        }
    }

    public void OnClickExpend()
    {
        if (OnExpendAction != null)
        {
            OnExpendAction();
        }
        else
        {
            CommonUI.Instance.OperatePanel.InitView(EOperateFromType.Friend, null, FriendInfo.id);
        }
    }
    
    /// <summary>
    /// Releases the face image each time the row is disabled, including when a pooled row is
    /// parked.
    /// </summary>
    void OnDisable()
    {
        m_FaceItem.RelaseImage();
    }
}
