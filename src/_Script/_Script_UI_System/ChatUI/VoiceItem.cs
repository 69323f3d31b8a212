/*
 * A clickable voice chat bubble. It sizes itself from the message length, switches playback
 * through ChatLogic and background music, and shows playing and unread icons. It listens for the
 * play-end event only while enabled, to clear the playing icon when its own URL finishes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class VoiceItem : MonoBehaviour
{
    [SerializeField]
    private Text m_SecondTxt;   //语音时间
    [SerializeField]
    private RectTransform m_NormalImg;  //正常态Icon
    [SerializeField]
    private RectTransform m_PlayingImg; //正在播放Icon
    [SerializeField]
    private RectTransform m_UnreadImg;  //未读Icon

    private bool m_IsPlaying;   //是否正在播放
    private bool m_Unread = false;  //是否未读
    private ChatInfo m_ChatNtf; //语音消息体

    void OnEnable()
    {
        EventManager.AddU2UEventListener<string>("U2U_Chat_PlayVoiceEnd", OnPlayVoiceEnd);
    }

    void OnDisable()
    {
        EventManager.RemoveU2UEventListener<string>("U2U_Chat_PlayVoiceEnd", OnPlayVoiceEnd);
    }

    /// <summary>
    /// Other bubbles get the same event, so it compares URLs and only the matching item stops its
    /// playing icon.
    /// </summary>
    void OnPlayVoiceEnd(string url)
    {
        if (VoiceUrl == url)
        {
            IsPlaying = false;
        }
    }

    /// <summary>
    /// Null unless a voice message was given, so OnClick and OnPlayVoiceEnd do nothing for an empty
    /// item.
    /// </summary>
    public string VoiceUrl
    {
        get
        {
            if (m_ChatNtf != null && m_ChatNtf.IsVoice)
            {
                return m_ChatNtf.PlayerChatReq.voiceUrl;
            }
            return null;
        }
    }

    public bool IsPlaying
    {
        get { return m_IsPlaying; }
        set
        {
            m_IsPlaying = value;
            m_PlayingImg.gameObject.SetActive(m_IsPlaying);
        }
    }

    public bool Unread
    {
        get { return m_Unread; }
        set
        {
            m_Unread = value;
            m_UnreadImg.gameObject.SetActive(m_Unread);
        }
    }
    //《=====================================自定义================================》

    public void RefreshUI(ChatInfo chatNtf, float lineWidth)
    {
        if (chatNtf.IsVoice)
        {
            m_ChatNtf = chatNtf;
            m_SecondTxt.text = chatNtf.PlayerChatReq.voiceSeconds + "\'\'";
            // 60s满屏
            int showsec = Mathf.Max(chatNtf.PlayerChatReq.voiceSeconds, 15);
            showsec = Mathf.Min(showsec, 60);
            RectTransform rect = this.gameObject.GetComponent<RectTransform>();
            Vector2 dt = rect.sizeDelta;
            dt.x = lineWidth * showsec / 60;
            rect.sizeDelta = dt;
        }
    }

    public void OnClick(BaseEventData data)
    {
        if (m_ChatNtf != null)
        {
            // Only starts this voice when nothing is playing. If any voice is playing, even
            // another item's, a click stops it instead.
            if (ChatLogic.Instance.CurPlayingVoiceUrl == null)
            {
                if (VoiceUrl != null)
                {


                    PSpeechLogic.PlaySpeech(VoiceUrl);
                    BgMusicManager.Instance.PauseCurMusic();
                    BgMusicManager.Instance.PauseMatchMusic();

                    ChatLogic.Instance.CurPlayingVoiceUrl = VoiceUrl;
                    IsPlaying = true;

                    ChatLogic.Instance.AddReadedVoice(VoiceUrl);
                    Unread = false;
                }
            }
            else
            {
                ChatLogic.Instance.StopVoice();
                BgMusicManager.Instance.ResumeCurMusic();
                BgMusicManager.Instance.ResumeMatchMusic();
            }
        }
    }
}
