/*
 * Runs the private chat panel for the friend currently selected in FriendControl; every message
 * goes to FriendControl.CurId. While enabled, it listens for chat UI events: emotion, quick-phrase
 * and recent-chat picks are appended to the input field, and recorded voice messages are sent. It
 * also listens for friend-info changes. It loads an emotion atlas and sets its icon from Update
 * once the atlas is ready. OnSend strips surrogate-pair characters, checks the level limit, sends
 * the text and clears the input. RefreshUI fills the header and chat history and remembers which
 * friend is shown.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Text.RegularExpressions;
using Protocols;
using StaticData;

public class PrivateChatControl : MonoBehaviour
{
    [SerializeField]
    private Text m_RealName;

    [SerializeField]
    private Text m_CallName;

    [SerializeField]
    private InputField m_SendText;

    [SerializeField]
    private Image m_ImgIcon;

    [SerializeField]
    private HalfChatLayout m_HalfChatLayout;

    [SerializeField]
    private RectTransform m_MMOfflineImg;

    [SerializeField]
    private Text m_Location;

    private string m_EmotionIcon = string.Empty;
    private AtlasLoader m_AtlasLoader;
    private bool m_IconSet = false;

    private FriendInfo m_FriendInfo;

    private FriendControl m_FriendControl;

    /// <summary>
    /// Caps the chat history view at 8 items. This needs a FriendControl to exist in the scene when
    /// Awake runs, because every send reads its CurId.
    /// </summary>
    private void Awake()
    {
        m_HalfChatLayout.ItemMaxCount = 8;
        m_HalfChatLayout.IsPrivateChat = true;
        m_FriendControl = FindObjectOfType<FriendControl>();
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

    private void OnEnable()
    {
        EventManager.AddU2UEventListener<string>("U2U_Chat_ClickEmotion", OnClickEmotion);
        EventManager.AddU2UEventListener<string>("U2U_Chat_ClickNormalChat", OnClickNormalChat);
        EventManager.AddU2UEventListener<string>("U2U_Chat_ClickNearestChat", OnClickNearestChat);
        EventManager.AddU2UEventListener<PlayerChatReq>("U2U_Chat_SendVoice", OnSendVoice);
        EventManager.AddL2UEventListener<ulong>("L2U_Friend_FriendInfoChangeNtf", Process_FriendInfoChangeNtf);
        // Gates voice recording on the private-channel voice level limit for the current friend.
        CommonUI.Instance.CommonRecord.JudgeRecordAction = JudgeRecord;

        m_EmotionIcon = ChatLogic.Instance.GetEmotionIconById(101);
        // An existing loader is released if it holds a different atlas. Otherwise it is kept, so
        // the atlas is not loaded twice.
        if (m_AtlasLoader != null && m_AtlasLoader.AtlasName != "biaoqing")
        {
            m_AtlasLoader.ReleaseAtlas();
            m_AtlasLoader = null;
        }
        if (m_AtlasLoader == null)
        {
            m_AtlasLoader = AtlasLoader.LoadAtlas("biaoqing");
        }
        // Resetting the flag makes Update apply the icon again once the atlas is ready.
        m_IconSet = false;

    }

    private void OnDisable()
    {
        EventManager.RemoveU2UEventListener<string>("U2U_Chat_ClickEmotion", OnClickEmotion);
        EventManager.RemoveU2UEventListener<string>("U2U_Chat_ClickNormalChat", OnClickNormalChat);
        EventManager.RemoveU2UEventListener<string>("U2U_Chat_ClickNearestChat", OnClickNearestChat);
        EventManager.RemoveU2UEventListener<PlayerChatReq>("U2U_Chat_SendVoice", OnSendVoice);
        EventManager.RemoveL2UEventListener<ulong>("L2U_Friend_FriendInfoChangeNtf", Process_FriendInfoChangeNtf);

        // Releases the atlas on disable, so OnEnable normally loads it afresh.
        if (m_AtlasLoader != null)
        {
            m_AtlasLoader.ReleaseAtlas();
            m_AtlasLoader = null;
        }

    }

    private bool JudgeRecord() 
    {
        return ChatLevelLimit.VoiceChatLevelLimitByChannel(EChatChannel.Private, m_FriendControl.CurId);
    }

    private void Process_FriendInfoChangeNtf(ulong infoId)
    {
        // Only notifications about the friend on screen trigger a refresh. The id must be present
        // in WrapFriends.
        if (m_FriendInfo != null && m_FriendInfo.id == infoId)
        {

            RefreshPlayerInfo(FriendLogic.Instance.WrapFriends[infoId]);
        }
    }

    private void Update()
    {
        // The atlas loads asynchronously, so this polls each frame and applies the icon only once.
        if (!m_IconSet)
        {
            if (m_AtlasLoader != null && m_AtlasLoader.AssetReady)
            {
                SetIconSprite(m_AtlasLoader.GetSprite(m_EmotionIcon));
                m_IconSet = true;
            }
        }
    }

    public void OnShowPopupPanel()
    {
        CommonUI.Instance.EmotionPopupControl.ShowUI(null, null, true);
    }

    private void OnSendVoice(PlayerChatReq req)
    {
        if (!JudgeAndSendOfflineChat(m_FriendControl.CurId, req.message))
        {
            ChatLogic.Instance.SendPlayerChatReq(EChatChannel.Private, true, m_FriendControl.CurId, req.message, req.voiceUrl, req.voiceSeconds);//voice              
        }
    }

    public void OnSend()
    {
        // Matches a UTF-16 surrogate pair, that is any character outside the Basic Multilingual
        // Plane. For example "a😀b" becomes "ab".
        string pattern = @"[\uD800-\uDBFF][\uDC00-\uDFFF]";
        string chatText = m_SendText.text;
        chatText = Regex.Replace(chatText, pattern, string.Empty, RegexOptions.IgnoreCase);
        
        // If the level limit fails, the method returns before the input is cleared, so the typed
        // text stays in the field.
        if (!ChatLevelLimit.ChatLevelLimitByChannel(EChatChannel.Private, m_FriendControl.CurId)) 
        {
            return;
        }

        if (chatText != string.Empty)
        {
            if (!JudgeAndSendOfflineChat(m_FriendControl.CurId, chatText))
            {
                ChatLogic.Instance.SendPlayerChatReq(EChatChannel.Private, false, m_FriendControl.CurId, chatText);//normal
                Debug.Log("发送服务器私聊   " + m_FriendControl.CurId);
            }

            // Only non-empty text is stored in the recent-chat list.
            ChatLogic.Instance.AddNearestChat(chatText);
        }
        else
        {
            CommonUI.Instance.BubbleTips.Push("Please input chat contents.");
        }
        // The input is cleared both after a send and after the empty-input tip.
        m_SendText.text = string.Empty;
    }

    private bool JudgeAndSendOfflineChat(ulong id, string message)
    {
        return false;
    }

    private void RefreshPlayerInfo(WrapFriendInfo info)
    {
        // A remark name, when one is set, is shown before the real name in parentheses.
        if (!string.IsNullOrEmpty(info.friendInfo.remarksName))
        {
            m_RealName.text = "Talking with " + info.friendInfo.remarksName + "(" + info.friendInfo.name + ")";
        }
        else
        {
            m_RealName.text = "Talking with " + info.friendInfo.name;
        }



        // Location is shown only for online friends. The None state shows just its name; other
        // states are formatted together with the scene index.
        if (info.friendInfo.isOnline)
        {
            m_Location.gameObject.SetActive(true);
            if (info.friendInfo.position.inSceneState == (int)EDanceSceneState.None)
            {
                m_Location.text = GetFriendStateName((EDanceSceneState)info.friendInfo.position.inSceneState);
            }
            else
            {
                m_Location.text = SystemTips.GetTipsContent("Friend_LocationMessage", info.friendInfo.position.sceneIndex.ToString(), GetFriendStateName((EDanceSceneState)info.friendInfo.position.inSceneState));
            }
        }
        else
        {
            m_Location.gameObject.SetActive(false);
        }

        ERelationType type = FriendLogic.Instance.GetRelationById(info.friendInfo.id);
        // For friends, the label comes from the SocialCallStaticData entry with the friend's call
        // id. Without one, it shows "Lover" only if this friend is the main player's lover, and is
        // empty otherwise. Non-friends are labelled "Stranger".
        if (type == ERelationType.Friend)
        {
            var callData = StaticDataVisitor.Instance.GetDataById<SocialCallStaticData>(info.friendInfo.call);
            if (callData == null)
            {
                CoupleData data = CoupleLogic.Instance.MyCoupleData.GetCoupleData();
                if (data != null && info.friendInfo.id == data.GetLoverId(GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId))
                {
                    m_CallName.text = "Lover";
                }
                else
                {
                    m_CallName.text = string.Empty;
                }
            }
            else
            {
                m_CallName.text = callData.Name;
            }
            // Shown only when the friend has a puid, that puid is in MomoFriends, and the friend
            // is offline.
            m_MMOfflineImg.gameObject.SetActive(!string.IsNullOrEmpty(info.friendInfo.puid) && FriendLogic.Instance.MomoFriends.ContainsKey(info.friendInfo.puid) && !info.friendInfo.isOnline);
        }
        else
        {
            m_CallName.text = "Stranger";
            m_MMOfflineImg.gameObject.SetActive(false);
        }
    }

    public void RefreshUI(WrapFriendInfo info)
    {
        RefreshPlayerInfo(info);

        m_HalfChatLayout.RefreshChatNtf(info.privateChats);

        // Stored after the refresh; Process_FriendInfoChangeNtf compares against this to filter
        // notifications.
        m_FriendInfo = info.friendInfo;
    }

    public void HandleChatNtf(ChatInfo ntf)
    {
        m_HalfChatLayout.HandleChatNtf(ntf);
    }

    private string GetFriendStateName(EDanceSceneState state)
    {
        // None, Waiting and Playing keep their own names. Any other state is shown as Waiting. The
        // tip key is built from the enum name, for example "DanceSceneState_Playing".
        switch (state)
        {
            case EDanceSceneState.None:
            case EDanceSceneState.Waiting:
            case EDanceSceneState.Playing:
                break;
            default:
                state = EDanceSceneState.Waiting;
                break;
        }
        return SystemTips.GetTipsContent("DanceSceneState_" + state);
    }

    private void SetIconSprite(Sprite sprite)
    {
        if (sprite != null)
        {
            // A null sprite is ignored, and the sprite is not reassigned when the current one
            // already has the same name.
            if (m_ImgIcon.sprite == null || m_ImgIcon.sprite.name != sprite.name)
            {
                m_ImgIcon.sprite = sprite;
            }
        }
    }
}
