/*
 * Drives a guild chat panel fixed to the DanceGroup channel: OnSend and OnSendVoice post there,
 * and the layout receives only notifications whose channel belongs to the DanceGroup tag, plus
 * every red envelope event. Refresh reloads the DanceGroup history, loads the emotion atlas that
 * Update polls to set the icon, and activates the panel. Activation runs OnEnable, which registers
 * listeners and the record judge; OnDisable undoes both and releases the atlas.
 */
using UnityEngine;
using System;
using System.Text.RegularExpressions;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using StaticData;
using Protocols;

public class GuildChatControl : MonoBehaviour
{
    [SerializeField]
    private InputField m_SendText;
    [SerializeField]
    private Image m_ImgIcon;
    [SerializeField]
    private HalfChatLayout m_HalfChatLayout;

    /// <summary>
    /// Loaded by Refresh and released on every disable, so each Refresh after a hide loads it
    /// again.
    /// </summary>
    private AtlasLoader m_AtlasLoader;
    /// <summary>
    /// Cleared by Refresh so Update applies the icon from the newly loaded atlas.
    /// </summary>
    private bool m_IconSet = false;
    private string m_EmotionIcon = "em101@2x";
    private bool m_IsChanging = false;
    private bool m_IsEventsRegistered = false;

    /// <summary>
    /// Never reassigned in this class, so every send, voice send and record check uses the dance
    /// group channel.
    /// </summary>
    EChatChannel m_CurrentChannel = EChatChannel.DanceGroup;
    private void Awake()
    {
        m_IsEventsRegistered = false;
        m_HalfChatLayout.ItemMaxCount = 20;
        m_HalfChatLayout.IsPrivateChat = false;
    }

	private void OnEnable ()
    {
        // OnDisable broadcasts true on the same two messages, so they stay false while the panel
        // is enabled.
        Messenger<bool>.Broadcast("U2U_Role_BriefInfoUI", false, MessengerMode.DONT_REQUIRE_LISTENER);
        Messenger<Boolean>.Broadcast("U2U_GuideEnabled", false, MessengerMode.DONT_REQUIRE_LISTENER);

        RegisterEvents();

        // While enabled, record checks use the voice level limit of the dance group channel;
        // OnDisable calls ResetJudgeRecord on the mini chat controls.
        CommonUI.Instance.CommonRecord.JudgeRecordAction = JudgeRecord;
    }

    void OnDisable()
    {
        Messenger<bool>.Broadcast("U2U_Role_BriefInfoUI", true, MessengerMode.DONT_REQUIRE_LISTENER);
        Messenger<Boolean>.Broadcast("U2U_GuideEnabled", true, MessengerMode.DONT_REQUIRE_LISTENER);

        // 注销监听
        UnRegisterEvents();
        CommonUI.Instance.MiniChatControl.ResetJudgeRecord();
        if(GlobalDefine.s_CurPlayerLocation == EPlayerLocation.DANCESCENE)
        {
            DanceMiniChatControl tDanceMiniChatControl = UnityEngine.Object.FindObjectOfType<DanceMiniChatControl>();
            if(tDanceMiniChatControl != null)
            {
                tDanceMiniChatControl.ResetJudgeRecord();
            }
        }

        // 释放图集
        if (this.m_AtlasLoader != null)
        {
            this.m_AtlasLoader.ReleaseAtlas();
            this.m_AtlasLoader = null;
        }
    }

    private void RegisterEvents()
    {
        // Flag-guarded so repeated enables subscribe once; the red envelope listener is added with
        // the six chat listeners.
        if (!m_IsEventsRegistered)
        {
            m_IsEventsRegistered = true;
            EventManager.AddL2UEventListener<PlayerChatNtf>("L2U_Chat_PlayerChatNtf", HandleChatPlayerNtf);
            EventManager.AddL2UEventListener<SystemChatNtf>("L2U_Chat_SystemChatNtf", HandleChatSystemNtf);
            EventManager.AddU2UEventListener<string>("U2U_Chat_ClickEmotion", OnClickEmotion);
            EventManager.AddU2UEventListener<string>("U2U_Chat_ClickNormalChat", OnClickNormalChat);
            EventManager.AddU2UEventListener<string>("U2U_Chat_ClickNearestChat", OnClickNearestChat);
            EventManager.AddU2UEventListener<PlayerChatReq>("U2U_Chat_SendVoice", OnSendVoice);
            EventManager.AddU2UEventListener<RedEnvelopeInfo>("U2U_Chat_HandleRedEnvelope", OnHandleRedEnvelope);
        }
    }

    private void UnRegisterEvents()
    {
        if (m_IsEventsRegistered)
        {
            m_IsEventsRegistered = false;
            EventManager.RemoveL2UEventListener<PlayerChatNtf>("L2U_Chat_PlayerChatNtf", HandleChatPlayerNtf);
            EventManager.RemoveL2UEventListener<SystemChatNtf>("L2U_Chat_SystemChatNtf", HandleChatSystemNtf);
            EventManager.RemoveU2UEventListener<string>("U2U_Chat_ClickEmotion", OnClickEmotion);
            EventManager.RemoveU2UEventListener<string>("U2U_Chat_ClickNormalChat", OnClickNormalChat);
            EventManager.RemoveU2UEventListener<string>("U2U_Chat_ClickNearestChat", OnClickNearestChat);
            EventManager.RemoveU2UEventListener<PlayerChatReq>("U2U_Chat_SendVoice", OnSendVoice);
            EventManager.RemoveU2UEventListener<RedEnvelopeInfo>("U2U_Chat_HandleRedEnvelope", OnHandleRedEnvelope);
        }
    }

    private void Update()
    {
        if (!m_IconSet && m_AtlasLoader != null && m_AtlasLoader.AssetReady)
        {
            SetIconSprite(m_AtlasLoader.GetSprite(m_EmotionIcon));
            m_IconSet = true;
        }

        // Typing while the horn-chat guide waits at its input step advances it to the send-button
        // step, even though this panel draws no guide.
        if (GuideData.Instance.CurrentStep == EGuideStep.HornChat_InputText && m_SendText.text != string.Empty)
        {
            GuideData.Instance.Trigger(EGuideStep.HornChat_ClickSendBtn);
        }
    }

    bool JudgeRecord()
    {
        return ChatLevelLimit.VoiceChatLevelLimitByChannel(m_CurrentChannel);
    }

    private void HandleChatSystemNtf(SystemChatNtf ntf)
    {
        // Filtering uses the fixed DanceGroup tag, so channel membership alone decides what is
        // shown.
        if (ChatLogic.GetTagContainsChannel(EChatTag.DanceGroup, (EChatChannel)ntf.channel))
        {
            m_HalfChatLayout.HandleChatNtf(new ChatInfo(ntf));
        }
    }

    private void HandleChatPlayerNtf(PlayerChatNtf ntf)
    {
        if (ChatLogic.GetTagContainsChannel(EChatTag.DanceGroup, (EChatChannel)ntf.req.channel))
        {
            m_HalfChatLayout.HandleChatNtf(new ChatInfo(ntf, false));
        }
    }

    private void OnHandleRedEnvelope(RedEnvelopeInfo info)
    {
        // Red envelope events reach the layout with no channel filter.
        m_HalfChatLayout.HandleChatNtf(new ChatInfo(info));
    }

    void OnSendVoice(PlayerChatReq req)
    {
        ChatLogic.Instance.SendPlayerChatReq(m_CurrentChannel, true, 0, req.message, req.voiceUrl, req.voiceSeconds);
    }

    private void OnClickNearestChat(string str)
    {
        m_SendText.text += str;
    }

    private void OnClickEmotion(string str)
    {
        m_SendText.text += str;
    }

    private void OnClickNormalChat(string str)
    {
        m_SendText.text += str;
    }

    public void OnShowPopupPanel()
    {
        CommonUI.Instance.EmotionPopupControl.ShowUI(null, null, true);
    }

    public void OnHideHalfChat(BaseEventData data)
    {
        HideUI();
        // Outside the dance scene, the mini chat replaces this panel.
        if (GlobalDefine.s_CurPlayerLocation != EPlayerLocation.DANCESCENE)
        {
            CommonUI.Instance.MiniChatControl.ShowUI(null, null, true);
        }
    }

    public void OnHideHalfChat()
    {
        HideUI();
    }

    /// <summary>
    /// Writes each byte as two uppercase hex digits, high nibble first: {0x0A, 0xFF} gives "0AFF".
    /// A null array throws.
    /// </summary>
    public static string bytes2Hex(byte[] src)
    {
        char[] res = new char[src.Length * 2];
        char[] hexDigits = {'0','1','2','3','4','5','6','7',
                              '8','9','A','B','C','D','E','F'};

        for (int i = 0, j = 0; i < src.Length; i++)
        {
            res[j++] = hexDigits[(src[i] >> 4) & 0x0f];
            res[j++] = hexDigits[src[i] & 0x0f];
        }

        return new string(res);
    }

    public void OnSend()
    {
        // Surrogate pairs, meaning characters outside the Basic Multilingual Plane, are removed
        // before any check.
        string emojPattern = @"[\uD800-\uDBFF][\uDC00-\uDFFF]";
        String materialStr = m_SendText.text;
        materialStr = Regex.Replace(materialStr, emojPattern, string.Empty, RegexOptions.IgnoreCase);

        // Text accepted by JudgeGMCommand skips the level limit; any other text stops when the
        // limit check returns false.
        bool bSendGM = ChatLinkData.JudgeGMCommand(materialStr);
        if (!bSendGM && !ChatLevelLimit.ChatLevelLimitByChannel(m_CurrentChannel)) return;

        // Empty text shows a tip and clears the input. Apart from this and the //log case, text is
        // sent with no length, membership or item check.
        if (string.IsNullOrEmpty(materialStr) || materialStr == null)
        {
            CommonUI.Instance.BubbleTips.Push("Please input chat contents.");
            m_SendText.text = string.Empty;
            return;
        }
        if (materialStr == "//log")
        {
            GameMain.maingame.DebugPanel.enabled = !GameMain.maingame.DebugPanel.enabled;
            m_SendText.text = string.Empty;
            return;
        }
        // Sends the text, records it among recent chats, then clears the input.
        ChatLogic.Instance.SendPlayerChatReq(m_CurrentChannel, false, 0, materialStr, string.Empty, 0);
        ChatLogic.Instance.AddNearestChat(materialStr);
        m_SendText.text = string.Empty;
    }

    public void Refresh()
    {
        // The history is refreshed synchronously before the atlas is checked and the panel is
        // shown.
        m_HalfChatLayout.RefreshChatNtf(ChatLogic.Instance.GetChatTagData(EChatTag.DanceGroup));

        if (m_AtlasLoader != null && m_AtlasLoader.AtlasName != "biaoqing")
        {
            m_AtlasLoader.ReleaseAtlas();
            m_AtlasLoader = null;
        }
        if(m_AtlasLoader == null)
        {
            m_AtlasLoader = AtlasLoader.LoadAtlas("biaoqing");
        }
        this.m_IconSet = false;
        // Activating runs OnEnable, so listeners and the record judge are in place once Refresh
        // returns.
        gameObject.SetActive(true);
    }

    public void HideUI()
    {
        gameObject.SetActive(false);
    }

    private void SetIconSprite(Sprite sprite)
    {
        if (sprite != null)
        {
            // A null sprite is ignored, and a sprite with the same name is not reassigned.
            if (m_ImgIcon.sprite == null || m_ImgIcon.sprite.name != sprite.name)
            {
                m_ImgIcon.sprite = sprite;
            }
        }
    }
}
