/*
 * Drives a half-screen chat panel. Tag toggles choose which stored chat history the layout shows
 * and which channels the combo box offers, and the combo box picks the channel that OnSend and
 * OnSendVoice post to. Player and system notifications reach the layout only when the current tag
 * contains their channel. ShowUI activates the panel, loads the emotion atlas that Update polls to
 * set the icon, and may switch tag. OnEnable and OnDisable pair event subscription, messenger
 * broadcasts and record-judge setup, while combo clicks, typing and sending advance a horn-chat
 * guide that DrawGuide highlights.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Text.RegularExpressions;
using StaticData;
using Protocols;

public class HalfChatControl : MonoBehaviour, IStaticAttachedCommonUI
{
    [SerializeField]
    private List<Toggle> m_ChatTagToggles;
    [SerializeField]
    private InputField m_SendText;
    [SerializeField]
    private CustomComboBox m_ComboBox;
    [SerializeField]
    private Image m_ImgIcon;
    [SerializeField]
    private HalfChatLayout m_HalfChatLayout;
    [SerializeField]
    private RectTransform m_SendBtn;

    /// <summary>
    /// Holds the emotion atlas from ShowUI until OnDisable releases it; Update takes the icon
    /// sprite from it once it reports AssetReady.
    /// </summary>
    private AtlasLoader m_AtlasLoader;
    /// <summary>
    /// Set once the icon has been applied so Update stops polling; ShowUI clears it so a newly
    /// loaded atlas sets the icon again.
    /// </summary>
    private bool m_IconSet = false;
    private string m_EmotionIcon = "em101@2x";
    /// <summary>
    /// Keeps OnClickTag from running a second tag switch while one is still in progress.
    /// </summary>
    private bool m_IsChanging = false;
    /// <summary>
    /// Tag whose history the layout shows and whose channels pass the notification filters; it
    /// holds the enum's default value until the first OnClickTag switch.
    /// </summary>
    private EChatTag m_CurrentTag;
    /// <summary>
    /// Channel used by OnSend, OnSendVoice and JudgeRecord; it is assigned only by the combo box
    /// callback set up in Awake.
    /// </summary>
    private EChatChannel m_CurrentChannel;
    /// <summary>
    /// Lets the first OnEnable select toggle 3, while later enables only reload the current tag.
    /// </summary>
    private bool m_IsFirstEnable = true;
    private bool m_IsEventsRegistered = false;
    /// <summary>
    /// Maps each offered channel to its display name; GetChatChannelByIndex turns a combo index
    /// back into a channel through this map's keys.
    /// </summary>
    private Dictionary<EChatChannel, string> m_ComboBoxData;
    /// <summary>
    /// Handle of the running history refresh, kept so it can be stopped before another starts or
    /// when the panel is disabled.
    /// </summary>
    private Coroutine m_Coroutine;

    private void Awake()
    {
        // Keeps the panel across scene loads and hides it at once, so it stays inactive until
        // ShowUI turns it on.
        GameObject.DontDestroyOnLoad(this);
        m_IsEventsRegistered = false;
        this.gameObject.SetActive(false);
        m_HalfChatLayout.ItemMaxCount = 20;
        m_HalfChatLayout.IsPrivateChat = false;

        // Picking a channel in the dropdown changes the send channel and moves the guide to the
        // typing step.
        m_ComboBox.OnClickChannelAction = (i) =>
            {
                // 找到下拉菜单中当前选中的ChatChannel
                m_CurrentChannel = GetChatChannelByIndex(i);
                GuideData.Instance.Trigger(EGuideStep.HornChat_InputText);
            };

        // Clicking the combo's current text moves the guide to the channel-button step.
        m_ComboBox.OnClickCurTextAction = () =>
             {
                 GuideData.Instance.Trigger(EGuideStep.HornChat_ClickChannelBtn);
             };
    }

    private void OnEnable ()
    {
        // Each horn-chat guide step redraws the highlight through ShowGuide while this panel is
        // enabled.
        GuideData.Instance.RegisterResponse(EGuideStep.HornChat_ClickCurChannelText, ShowGuide);
        GuideData.Instance.RegisterResponse(EGuideStep.HornChat_ClickChannelBtn, ShowGuide);
        GuideData.Instance.RegisterResponse(EGuideStep.HornChat_InputText, ShowGuide);
        GuideData.Instance.RegisterResponse(EGuideStep.HornChat_ClickSendBtn, ShowGuide);

        // OnDisable broadcasts true on the same two messages, so they stay false for as long as
        // the panel is enabled.
        Messenger<bool>.Broadcast("U2U_Role_BriefInfoUI", false, MessengerMode.DONT_REQUIRE_LISTENER);
        Messenger<Boolean>.Broadcast("U2U_GuideEnabled", false, MessengerMode.DONT_REQUIRE_LISTENER);

        // On the first enable, toggle 3 is switched on and selected through OnClickTag, which also
        // builds the combo data; later enables only restart the history refresh for the tag
        // already chosen.
        if (m_IsFirstEnable)
        {
            m_ChatTagToggles[3].isOn = true;
            OnClickTag(m_ChatTagToggles[3]);
            m_IsFirstEnable = false;
        }
        else
        {
			RefreshTag(m_CurrentTag);
		}

        // The flag guard means repeated enables never subscribe twice.
        RegisterEvents();

        // Record checks from CommonRecord now use the voice level limit of the current channel;
        // OnDisable calls ResetJudgeRecord on the mini chat controls.
        CommonUI.Instance.CommonRecord.JudgeRecordAction = JudgeRecord;
    }

    void OnDisable()
    {
        // Stops any pending history refresh and clears its handle before the panel goes away.
        ClearCoroutine();
        Messenger<bool>.Broadcast("U2U_Role_BriefInfoUI", true, MessengerMode.DONT_REQUIRE_LISTENER);
        Messenger<Boolean>.Broadcast("U2U_GuideEnabled", true, MessengerMode.DONT_REQUIRE_LISTENER);

        // 注销监听
        UnRegisterEvents();
        // The dance-scene mini chat is looked up only in that scene and is skipped if none is
        // found.
        CommonUI.Instance.MiniChatControl.ResetJudgeRecord();
        if (GlobalDefine.s_CurPlayerLocation == EPlayerLocation.DANCESCENE)
        {
            DanceMiniChatControl tDanceMiniChatControl = UnityEngine.Object.FindObjectOfType<DanceMiniChatControl>();
            if (tDanceMiniChatControl != null)
            {
                tDanceMiniChatControl.ResetJudgeRecord();
            }
        }

        // 释放图集
        if (this.m_AtlasLoader != null)
        {
            // The atlas is released on every disable, so the next ShowUI loads it again and Update
            // reapplies the icon.
            this.m_AtlasLoader.ReleaseAtlas();
            this.m_AtlasLoader = null;
        }
    }

    private void RegisterEvents()
    {
        // The flag makes this idempotent; UnRegisterEvents clears it and removes the same six
        // listeners.
        if (!m_IsEventsRegistered)
        {
            m_IsEventsRegistered = true;

            EventManager.AddL2UEventListener<PlayerChatNtf>("L2U_Chat_PlayerChatNtf", HandleChatPlayerNtf);
            EventManager.AddL2UEventListener<SystemChatNtf>("L2U_Chat_SystemChatNtf", HandleChatSystemNtf);
            EventManager.AddU2UEventListener<string>("U2U_Chat_ClickEmotion", OnClickEmotion);
            EventManager.AddU2UEventListener<string>("U2U_Chat_ClickNormalChat", OnClickNormalChat);
            EventManager.AddU2UEventListener<string>("U2U_Chat_ClickNearestChat", OnClickNearestChat);
            EventManager.AddU2UEventListener<PlayerChatReq>("U2U_Chat_SendVoice", OnSendVoice);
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
        }
    }

    private void Update()
    {
        // Polled every frame until the atlas is ready; the icon is then set once.
        if (!m_IconSet && m_AtlasLoader != null && m_AtlasLoader.AssetReady)
        {
            SetIconSprite(m_AtlasLoader.GetSprite(m_EmotionIcon));
            m_IconSet = true;
        }

        // Typing anything while the guide waits at the input step advances it to the send-button
        // step.
        if (GuideData.Instance.CurrentStep == EGuideStep.HornChat_InputText && m_SendText.text != string.Empty)
        {
            GuideData.Instance.Trigger(EGuideStep.HornChat_ClickSendBtn);
        }
    }

    bool JudgeRecord()
    {
        // Called through JudgeRecordAction; the answer follows whichever channel is selected at
        // that moment.
        return ChatLevelLimit.VoiceChatLevelLimitByChannel(m_CurrentChannel);
    }

    private void HandleChatSystemNtf(SystemChatNtf ntf)
    {
        // Notifications for channels outside the current tag are dropped, so the layout only gains
        // entries that match the history being shown.
        if (ChatLogic.GetTagContainsChannel(m_CurrentTag, (EChatChannel)ntf.channel))
        {
            m_HalfChatLayout.HandleChatNtf(new ChatInfo(ntf));
        }
    }

    private void HandleChatPlayerNtf(PlayerChatNtf ntf)
    {
        if (ChatLogic.GetTagContainsChannel(m_CurrentTag, (EChatChannel)ntf.req.channel))
        {
            m_HalfChatLayout.HandleChatNtf(new ChatInfo(ntf, false));
        }
    }

    void OnSendVoice(PlayerChatReq req)
    {
        // Voice messages go to the current channel with the voice flag set and reuse the request's
        // text, URL and length.
        ChatLogic.Instance.SendPlayerChatReq(m_CurrentChannel, true, 0, req.message, req.voiceUrl, req.voiceSeconds);
    }

    /// <summary>
    /// Strings picked from the emotion, normal-chat and recent-chat panels are only appended to the
    /// input; nothing is sent until OnSend.
    /// </summary>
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
        // Closes the channel dropdown before opening the emotion popup, whose picks come back
        // through the U2U_Chat_ClickEmotion listener.
        OnClickHalfChatBg(null);
        CommonUI.Instance.EmotionPopupControl.ShowUI(null, null, true);
    }

    public void OnHideHalfChat(BaseEventData data)
    {
        HideUI();
        // Outside the dance scene, the mini chat is shown in place of this panel.
        if (GlobalDefine.s_CurPlayerLocation != EPlayerLocation.DANCESCENE)
        {
            CommonUI.Instance.MiniChatControl.ShowUI(null, null, true);
        }
    }

    public void OnClickHalfChatBg(BaseEventData data)
    {
        m_ComboBox.IsUnfloded = false;
    }

    public void OnHideHalfChat()
    {
        HideUI();
    }

    /// <summary>
    /// Writes each byte as two uppercase hex digits, high nibble first: {0x1F, 0xA0} gives "1FA0".
    /// An empty array gives an empty string, and a null array throws.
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
        // Matches a high surrogate followed by a low surrogate, meaning any character outside the
        // Basic Multilingual Plane (many emoji). These are removed, so "hi" followed by an emoji
        // becomes "hi".
        string emojPattern = "[\\uD800-\\uDBFF][\\uDC00-\\uDFFF]";
        String materialStr = m_SendText.text;
        materialStr = Regex.Replace(materialStr, emojPattern, string.Empty, RegexOptions.IgnoreCase);

        // Every send attempt closes the channel dropdown.
        OnClickHalfChatBg(null);
        
        // At the send-button guide step, text that cannot be sent (a command, empty, or over 30
        // shown characters) returns the guide to the input step; otherwise the guide is hidden.
        // This runs before the checks below, so it happens even when sending then fails.
        if (GuideData.Instance.CurrentStep == EGuideStep.HornChat_ClickSendBtn)
        {
            if (ChatLinkData.JudgeGMCommand(materialStr) || materialStr == string.Empty || ChatLinkData.GetShowLength(materialStr) > 30)
            {
                GuideData.Instance.Trigger(EGuideStep.HornChat_InputText);
            }
            else
            {
                HideGuide();
            }
        }

        // Text accepted by JudgeGMCommand skips the channel level limit; any other text stops here
        // when the limit check returns false.
        bool bSendGM = ChatLinkData.JudgeGMCommand(materialStr);
        if (!bSendGM && !ChatLevelLimit.ChatLevelLimitByChannel(m_CurrentChannel)) return;

        // Empty text shows a tip and clears the input. In the branch below, each failing check
        // returns without clearing the input, except //log.
        if (string.IsNullOrEmpty(materialStr) || materialStr == null)
        {
            CommonUI.Instance.BubbleTips.Push("Please input chat contents");
            m_SendText.text = string.Empty;
        }
        else
        {
            // The dance group channel requires the player to belong to a dance group.
            if (m_CurrentChannel == EChatChannel.DanceGroup && !GamePlayer.MainPlayer.PlayerAttr.AttrData.HasDanceGroup())
            {
                CommonUI.Instance.BubbleTips.Push(SystemTips.GetTipsContent("Chat_NoDanceGroup"));
                return;
            }

            // 检查喇叭
            if (m_CurrentChannel == EChatChannel.BigLoudSpeaker && ItemBagLogic.Instance.GetItemCount(ServerSetting.ChatSetting.bigLoudSpeakerItemId) < ServerSetting.ChatSetting.bigLoudSpeakerItemCount )
            {
                // Holding fewer loudspeaker items than the configured cost opens a buy prompt for
                // that item instead of sending.
                OnClickBuy(ServerSetting.ChatSetting.bigLoudSpeakerItemId);
                return;
            }
            if (m_CurrentChannel == EChatChannel.SmallLoudSpeaker && ItemBagLogic.Instance.GetItemCount(ServerSetting.ChatSetting.smallLoudSpeakerItemId) < ServerSetting.ChatSetting.smallLoudSpeakerItemCount )
            {
                OnClickBuy(ServerSetting.ChatSetting.smallLoudSpeakerItemId);
                return;
            }

            // Toggles the debug panel and sends nothing; because it is checked after the channel
            // checks, it only works on a channel that passes them.
            if (materialStr == "//log")
            {
                GameMain.maingame.DebugPanel.enabled = !GameMain.maingame.DebugPanel.enabled;
                m_SendText.text = string.Empty;
                return;
            }

            // Lengths come from GetShowLength: loudspeaker channels allow at most 30 and others
            // 100, so a 31-long loudspeaker message shows "(31/30)" and is not sent.
            int nLengh = ChatLinkData.GetShowLength(materialStr); 
            if(m_CurrentChannel == EChatChannel.BigLoudSpeaker || m_CurrentChannel == EChatChannel.SmallLoudSpeaker)
            {
                if(nLengh > 30)
                {
                    CommonUI.Instance.BubbleTips.Push("Exceed the upper limit(" + nLengh + "/30)，can't send", true);
                    return;
                }
            }
            else
            {
                if(nLengh > 100)
                {
                    CommonUI.Instance.BubbleTips.Push("Cannot deliver. Chat content too long.", true);
                    return;
                }
            }

            // After sending, the text is added to the recent-chat list and the input is cleared.
            ChatLogic.Instance.SendPlayerChatReq(m_CurrentChannel, false, 0, materialStr, string.Empty, 0);
            ChatLogic.Instance.AddNearestChat(materialStr);
            m_SendText.text = string.Empty;
        }
    }

    private void OnClickBuy(int id)
    {
        // The item's name fills the buy prompt; the quick buy runs only when the player confirms.
        StaticData.ItemStaticData tBuyItem = GlobalFunc.GetStaticDataById<StaticData.ItemStaticData>(id);
        CommonUI.Instance.TipsBox.ShowYesNoTipsBox(new TipsBoxContent(SystemTips.GetTipsContent("Item_NeedBuyItem",tBuyItem.Name)),
            SystemTips.GetTipsContent("Item_BuyNowTip"), 
            () =>
            {
                // 购买
                ShoppingCartLogic.Instance.OnQuickBuyItem(id);
            });
    }

    public void OnClickTag(Toggle toggle)
    {
        // Only a toggle turning on does anything; a toggle turning off changes nothing.
        if (toggle.isOn)
        {
            OnClickHalfChatBg(null);
            // The toggle's position in m_ChatTagToggles is cast to EChatTag, so the list order
            // must follow the enum. Clicking the tag that is already current does nothing.
            int index = m_ChatTagToggles.IndexOf(toggle);
            if ((int)m_CurrentTag != index && !m_IsChanging)
            {
                m_IsChanging = true;
                m_CurrentTag = (EChatTag)index;
                RefreshTag(m_CurrentTag);

                // 拿到相应tag的信息
                if (m_CurrentTag == EChatTag.Visible || m_CurrentTag == EChatTag.loudSpeaker)
                {
					// The visible and loudspeaker tags offer only the two loudspeaker channels;
					// every other tag offers all five channels.
					m_ComboBoxData = new Dictionary<EChatChannel, string>();
					m_ComboBoxData.Add(EChatChannel.BigLoudSpeaker, ChatLogic.GetChannelName(EChatChannel.BigLoudSpeaker));
					m_ComboBoxData.Add(EChatChannel.SmallLoudSpeaker, ChatLogic.GetChannelName(EChatChannel.SmallLoudSpeaker));
                }
                else
                {
                    m_ComboBoxData = new Dictionary<EChatChannel, string>();
                    m_ComboBoxData.Add(EChatChannel.Current, ChatLogic.GetChannelName(EChatChannel.Current));
					m_ComboBoxData.Add(EChatChannel.DanceGroup, ChatLogic.GetChannelName(EChatChannel.DanceGroup));
					m_ComboBoxData.Add(EChatChannel.City, ChatLogic.GetChannelName(EChatChannel.City));
					m_ComboBoxData.Add(EChatChannel.BigLoudSpeaker, ChatLogic.GetChannelName(EChatChannel.BigLoudSpeaker));
					m_ComboBoxData.Add(EChatChannel.SmallLoudSpeaker, ChatLogic.GetChannelName(EChatChannel.SmallLoudSpeaker));
				}

                // Dictionary keys and values enumerate in matching order, so GetChatChannelByIndex
                // maps combo index i back to the channel of the i-th name.
                m_ComboBox.Data = new List<string>(m_ComboBoxData.Values);

                // The dance group and city tags preselect combo indexes 1 and 2; other tags keep
                // the combo's current index.
                if(m_CurrentTag == EChatTag.DanceGroup)
                {
                    m_ComboBox.CurIdx = 1;
                }
                else if(m_CurrentTag == EChatTag.City)
                {
                    m_ComboBox.CurIdx = 2;
                }
                m_IsChanging = false;
            }
        }
    }

    private void RefreshTag(EChatTag tag)
    {
		// Stopping the previous refresh first keeps two async refreshes from filling the layout at
		// once.
		ClearCoroutine();
        m_Coroutine = StartCoroutine(m_HalfChatLayout.RefreshChatNtf_Async(ChatLogic.Instance.GetChatTagData(tag)));
    }

    private void ClearCoroutine()
    {
        if(m_Coroutine != null)
        {
            StopCoroutine(m_Coroutine);
            m_Coroutine = null;
        }
    }

    private EChatChannel GetChatChannelByIndex(int index)
    {
        // An index past the end of the channel list falls back to EChatChannel.Current; with the
        // two-channel loudspeaker list, index 2 gives Current.
        List<EChatChannel> keys = new List<EChatChannel>(m_ComboBoxData.Keys);
        if (index < keys.Count)
        {
            return keys[index];
        }
        return EChatChannel.Current;
    }

    public void AttachTo(Transform parentTran, bool top = false)
    {
        // Position, scale, anchored position and sizeDelta are reset, so the rect takes exactly
        // the area its anchors give it in the new parent; with top set, it also moves to the end
        // of the sibling order.
        this.transform.SetParent(parentTran);
        if (top)
        {
            this.transform.SetAsLastSibling();
        }
        this.transform.localPosition = Vector3.zero;
        this.transform.localScale = Vector3.one;
        this.gameObject.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
        this.gameObject.GetComponent<RectTransform>().sizeDelta = Vector2.zero;
    }

    public void ShowUI(Transform parentTran = null, object uiData = null, bool top = false)
    {
        if (parentTran != null)
        {
            AttachTo(parentTran, top);
        }
        else if (top)
        {
            this.transform.SetAsLastSibling();
        }

        // An atlas with another name is released and replaced, while one already named biaoqing is
        // reused.
        if (m_AtlasLoader != null && m_AtlasLoader.AtlasName != "biaoqing")
        {
            m_AtlasLoader.ReleaseAtlas();
            m_AtlasLoader = null;
        }
        if (m_AtlasLoader == null)
        {
            m_AtlasLoader = AtlasLoader.LoadAtlas("biaoqing");
        }

        // Clearing the flag makes Update set the icon again from this atlas.
        this.m_IconSet = false;
        // Activation must come before any tag selection, because OnClickTag starts a coroutine
        // through RefreshTag and that needs an active object. Activation also runs OnEnable, which
        // selects toggle 3 on the first show.
        this.gameObject.SetActive(true);

        // If quest template 152 is present and not completed, toggle 2 is forced. Otherwise an int
        // uiData inside the toggle range selects that tag, and anything else keeps the current
        // tag.
        QuestInfoBody tWorldCup = QuestLogic.Instance.GetQuestInfoBodyByTemplateId(152);
        if (tWorldCup != null && tWorldCup.Status != (byte)AcceptedQuestStatus.Completed)
        {
            m_ChatTagToggles[2].isOn = true;
            OnClickTag(m_ChatTagToggles[2]);
        }
        else if (uiData != null && uiData is int)
        {
            int tIndex = (int)uiData;
            if (tIndex >= 0 && tIndex < m_ChatTagToggles.Count)
            {
                m_ChatTagToggles[tIndex].isOn = true;
                OnClickTag(m_ChatTagToggles[tIndex]);
            }
        }

        // Starts the horn-chat guide at the current-text step.
        GuideData.Instance.Trigger(EGuideStep.HornChat_ClickCurChannelText);
    }

    public void HideUI()
    {
        // Collapses the dropdown and frees any guide highlight parented here, so neither shows on
        // the next open.
        m_ComboBox.IsUnfloded = false;
        this.gameObject.SetActive(false);
        HideGuide();
    }

    public void Free()
    {
        // Moves the panel back under the CommonUI root if it is elsewhere, then hides it.
        Transform transform = CommonUI.Instance.GetTransform();
        if (this.transform.parent != transform)
        {
            this.transform.SetParent(transform);
        }
        this.gameObject.SetActive(false);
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

    private void ShowGuide()
    {
        // StartCoroutine needs an active object, so guide responses that arrive while the panel is
        // hidden are ignored.
        if (isActiveAndEnabled)
        {
            StartCoroutine(DrawGuide());
        }
    }

    private void HideGuide()
    {
        // Frees the shared guide only when it is active and a child of this panel, leaving one
        // placed by other UI alone.
        if (CommonUI.Instance.CommonGuide.gameObject.activeSelf && CommonUI.Instance.CommonGuide.transform.parent == this.transform)
        {
            CommonUI.Instance.CommonGuide.Free();
        }
    }

    private IEnumerator DrawGuide()
    {
        // Waits one frame before reading the target rects, then highlights the control for the
        // current step.
        yield return null;
        RectTransform rectTransform;
        if (GuideData.Instance.CurrentStep == EGuideStep.HornChat_InputText)
        {
            rectTransform = m_SendText.gameObject.GetComponent<RectTransform>();
            CommonUI.Instance.CommonGuide.ShowUI(this.transform, new GuidePosData[] { new GuidePosData(rectTransform.position, rectTransform.rect) }, true);
        }
        else if (GuideData.Instance.CurrentStep == EGuideStep.HornChat_ClickCurChannelText)
        {
            rectTransform = m_ComboBox.m_CurText.gameObject.GetComponent<RectTransform>();
            CommonUI.Instance.CommonGuide.ShowUI(this.transform, new GuidePosData[] { new GuidePosData(rectTransform.position, rectTransform.rect) }, true);
        }
        else if (GuideData.Instance.CurrentStep == EGuideStep.HornChat_ClickChannelBtn)
        {
            // The channel-button step highlights combo button 3.
            rectTransform = m_ComboBox.m_SelectBtns[3].gameObject.GetComponent<RectTransform>();
            CommonUI.Instance.CommonGuide.ShowUI(this.transform, new GuidePosData[] { new GuidePosData(rectTransform.position, rectTransform.rect) }, true);
        }
        else if (GuideData.Instance.CurrentStep == EGuideStep.HornChat_ClickSendBtn)
        {
            // If the input is empty or over 30 shown characters, the step is set back to input and
            // the coroutine restarts, so the input field is highlighted a frame later instead of
            // the send button.
            if (ChatLinkData.GetShowLength(m_SendText.text) > 30 || ChatLinkData.GetShowLength(m_SendText.text) <= 0)
            {
                GuideData.Instance.CurrentStep = EGuideStep.HornChat_InputText;
                StartCoroutine(DrawGuide());
            }
            else
            {
                CommonUI.Instance.CommonGuide.ShowUI(this.transform, new GuidePosData[] { new GuidePosData(m_SendBtn.position, m_SendBtn.rect) }, true);
            }
        }
    }
}
