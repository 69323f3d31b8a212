/*
 * Shows a blocking mask while the client waits for chosen server replies. StartWaiting replaces
 * any earlier wait: it drops the previous message handlers, registers one for each awaited ID plus
 * the server-disconnect ID, and shows the area. Update then moves through phases by elapsed time:
 * a transparent mask until m_Delay, a dimmed mask with a tip until 30 seconds, then a timeout tip
 * box that ends the wait. A reply ends the wait at once, or, with waitAll, only after every
 * awaited ID has arrived.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using Protocols;

/// <summary>
/// Tip消息框：通讯等待时，遮罩
/// </summary>
public class NetWaitControl : UINetBehaviour
{

    [SerializeField]
    private GameObject m_ShowArea;
    [SerializeField]
    private Image m_Mask;
    [SerializeField]
    private GameObject m_Tip;
    [SerializeField]
    private float m_Delay;
    /// <summary>
    /// 单件的实例引用：当前是单件类
    /// </summary>
    private static NetWaitControl s_MsgWaitControl = null;

    /// <summary>
    /// IDs still awaited; with waitAll each one that arrives is removed.
    /// </summary>
    public readonly List<ProtoID> MsgListWaiting = new List<ProtoID>();
    private bool m_bAreaShow = false;
    private float m_fCountdown;
    private bool m_WaitAll;

    #region Life

    void Awake()
    {
        s_MsgWaitControl = this;
        DontDestroyOnLoad(m_ShowArea);
        m_ShowArea.SetActive(false);
    }

    void OnDestroy()
    {
        s_MsgWaitControl = null;
    }

    void Update()
    {
        if (m_bAreaShow)
        {
            m_fCountdown += Time.deltaTime;
            // With m_Delay at 1, the mask is transparent for the first second and dimmed up to 30
            // seconds; after that the timeout branch runs once, since the branch before it covers
            // everything up to 30.
            if (m_fCountdown < m_Delay)
            {
                m_Mask.color = new Color(0, 0, 0, 0);
                m_Tip.SetActive(false);
                m_ShowArea.SetActive(true);
            }
            else if (m_fCountdown >= m_Delay && m_fCountdown <= 30)
            {
                //显示遮罩
                m_Mask.color = new Color(0, 0, 0, 171f / 255f);
                m_Tip.SetActive(true);
                m_ShowArea.SetActive(true);
            }
            else if (m_fCountdown > 20f)
            {
                //显示超时
                string tip = SystemTips.GetTipsContent("All_TimeOut");
                CommonUI.Instance.TipsBox.ShowOKTipsBox(new TipsBoxContent(tip, string.Empty, null), null);
                m_bAreaShow = false;
                m_fCountdown = 0f;
                m_ShowArea.SetActive(false);
            }
        }
    }
    #endregion

    #region Interface

    public static void StartWaiting(ProtoID msgWaiting)
    {
        StartWaiting(new ProtoID[] { msgWaiting }); 
    }
    public static void StartWaiting(ProtoID[] arMsgWaiting, bool waitAll = false)
    {
        if (s_MsgWaitControl != null)
        {
            s_MsgWaitControl.ToWait(arMsgWaiting, waitAll);
        }
    }
    public static void StopWaiting()
    {
        if (s_MsgWaitControl != null)
        {
            s_MsgWaitControl.NoWait();
        }
    }

    #endregion


    #region Implements

    private void ToWait(ProtoID[] arMsgWaiting, bool waitAll)
    {
        m_WaitAll = waitAll;

        this.ClearUIMsgProcesser();
        MsgListWaiting.Clear();

        // A null array only clears the earlier handlers and list; the mask is left as it was.
        if (arMsgWaiting != null)
        {
            //增加关系
            foreach (var item in arMsgWaiting)
            {
                this.AttachUIMsgProcessor(item.ID, OnMsgResponse);
                MsgListWaiting.Add(item);
            }

            //服务器主动断开网络
            this.AttachUIMsgProcessor((ushort)(ProtoID)Protocols.ProtoIDReserve.CMD_SERVER_DISCONNECTED, OnMsgResponse);

            //显示遮罩
            m_bAreaShow = true;
            m_fCountdown = 0f;
            m_Mask.color = new Color(0, 0, 0, 0);
            m_Tip.SetActive(false);
            m_ShowArea.SetActive(true);
        }
    }
    private void NoWait()
    {
        MsgListWaiting.Clear();

        m_bAreaShow = false;
        m_fCountdown = 0;
        //去除遮罩
        m_ShowArea.SetActive(false);
    }

    private void OnMsgResponse(Protocols.Protocol msg)
    {
        //不再等待
        if (MsgListWaiting.Contains(msg.GetID()))
        {
            // In the default mode the first awaited reply ends the wait.
            if (!m_WaitAll)
            {
                NoWait();
                return;
            }
            else
            {
                MsgListWaiting.Remove(msg.GetID());
            }
        }

        // Also ends the wait when the list is already empty, as after StartWaiting with an empty
        // array.
        if (MsgListWaiting.Count == 0)
        {
            NoWait();
        }

    }

    #endregion

}
