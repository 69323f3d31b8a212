/*
 * Queues announcement strings by type and shows the WaitRoomHasten ones one at a time in a banner
 * that fades out, and only while the player is in the dance wait room. Push appends to the list
 * for the type and sets m_Processing. Update checks for any pending message and pulls the next
 * WaitRoomHasten tip through ShowWaitRoomHastenTip when m_ReadyToShowWaitRoomHasten allows it. It
 * then counts the visible tip down and fades it, and once the fade ends the ready flag is set
 * again so the next tip can follow.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 催客提示类
/// </summary> 
public class UrgedTipsBoxControl : MonoBehaviour
{
    [SerializeField]private Text m_NormalText;
    /// <summary>
    /// Serialized display time that is also the live countdown at runtime. Awake copies it into
    /// m_showTime so it can be restored for each tip.
    /// </summary>
    [SerializeField] private float m_ShowTime;
    [SerializeField] private GameObject m_Background;
    /// <summary>
    /// This amount of alpha is removed every frame, so the fade speed depends on the frame rate.
    /// For example, 0.05 takes the banner from 1 to 0 in about 20 frames.
    /// </summary>
    [SerializeField] private float m_DisappearSpeed;
    private bool m_Processing = false;
    private bool m_ReadyToShowWaitRoomHasten = true;//是否准备播放马上开始
    private float m_showTime;
    private bool m_IsTipShow = false;
    private TweenAlpha m_TweenAlpha;
    private Dictionary<EAnnounceType, List<string>> m_TipsDic = new Dictionary<EAnnounceType, List<string>>();

    public Camera UiCamera { get; set; }

    /// <summary>
    /// 添加一条消息到队列
    /// </summary>
    /// <param name="type">提示类型</param>
    /// <param name="tip">提示信息</param>
    public void Push(EAnnounceType type, string tip)
    {
        if (m_TipsDic.ContainsKey(type))
        {
            if (m_TipsDic[type] != null)
            {
                m_TipsDic[type].Add(tip);
            }
            else
            {
                m_TipsDic[type] = new List<string>() { tip };
            }
        }
        else
        {
            m_TipsDic.Add(type, new List<string>() { tip });
        }
        // Setting the flag makes Update scan again, even after an earlier scan found nothing and
        // cleared it.
        m_Processing = true;
    }

    public void SetVisible(bool flag)
    {
        gameObject.SetActive(flag);
    }

    public void ClearAllTips()
    {
        m_TipsDic.Clear();
        m_Processing = false;
    }

    private void Awake()
    {
        UnityEngine.Object.DontDestroyOnLoad(this);
        m_showTime = m_ShowTime;
        m_Processing = false;
        m_IsTipShow = false;
        m_Background.SetActive(false);
        m_ReadyToShowWaitRoomHasten = true;
        // Sort order 80 draws the banner above canvases with a lower order; the object must carry
        // a Canvas.
        gameObject.transform.GetComponent<Canvas>().sortingOrder = 80;
    }

    private void Update()
    {
        bool hasMessage = false;
        if (m_Processing)
        {
            // The keys are copied before the scan. Any type with at least one string keeps
            // processing on, including types this class never shows, and those strings stay
            // queued.
            List<EAnnounceType> keys = new List<EAnnounceType>(m_TipsDic.Keys);
            for (int i = 0; i < keys.Count; i++ )
            {
                List<string> messageList = m_TipsDic[keys[i]];
                if (messageList.Count > 0)
                {
                    hasMessage = true;
                }
            }
            if (!hasMessage)
            {
                m_Processing = false;
                return;
            }
            if (m_ReadyToShowWaitRoomHasten)
            {
                ShowWaitRoomHastenTip();
            }
            if (m_TipsDic.ContainsKey(EAnnounceType.WaitRoomHasten))
            {
                if (GlobalDefine.s_CurPlayerLocation != EPlayerLocation.DANCEWAITROOM)
                {
                    m_Background.SetActive(false);
                }
                else if (m_ReadyToShowWaitRoomHasten)
                {
                    ShowWaitRoomHastenTip();
                }
            }
        }
        // Outside the wait room the banner is hidden on every frame, but the countdown below keeps
        // running and the tip is still used up.
        if(GlobalDefine.s_CurPlayerLocation != EPlayerLocation.DANCEWAITROOM)
        {
            m_Background.SetActive(false);
        }
        if (m_IsTipShow)
        {
            m_ShowTime -= Time.deltaTime;
            if (m_ShowTime <= 0)
            {
                // Once the show time has passed, alpha drops by m_DisappearSpeed each frame. When
                // it reaches zero, the banner is hidden, alpha is reset to 1 for the next tip and
                // the ready flag is set again.
                if (m_Background.GetComponent<CanvasGroup>().alpha > 0)
                {
                    m_Background.GetComponent<CanvasGroup>().alpha -= m_DisappearSpeed;
                }
                else
                {
                    m_Background.SetActive(false);
                    m_Background.GetComponent<CanvasGroup>().alpha = 1;
                    m_IsTipShow = false;
                    m_ReadyToShowWaitRoomHasten = true;
                }
            }
            else
            {
                m_Background.GetComponent<CanvasGroup>().alpha = 1;
            }
        }
    }

    /// <summary>
    /// 显示块消息提示
    /// </summary>
    private void ShowWaitRoomHastenTip()
    {
        if (m_TipsDic.ContainsKey(EAnnounceType.WaitRoomHasten))
        {
            List<string> stringList = m_TipsDic[EAnnounceType.WaitRoomHasten];
            if (stringList != null && stringList.Count > 0)
            {
                // Clearing the flag blocks the second call in Update, and any new tip, until the
                // fade finishes.
                m_ReadyToShowWaitRoomHasten = false;
                string tips = stringList[0];
                m_NormalText.text = tips;
                stringList.RemoveAt(0);
                m_Background.SetActive(true);
                m_IsTipShow = true;
                m_ShowTime = m_showTime;
            }
        }
    }
}
