/*
 * Kept alive across scene loads, this component handles voice chat results that arrive as single
 * string arguments. One is the end of voice playback. The other is a finished recording, given as
 * JSON with its url, length in seconds and converted text, which becomes a chat request broadcast
 * to the chat module.
 */
using UnityEngine;
using System.Collections;
using Protocols;

public class ChatCallbackManager : MonoBehaviour
{
    /// <summary>
    /// One request object is reused and broadcast each time, so a listener that keeps it sees its
    /// fields overwritten by the next recording.
    /// </summary>
    PlayerChatReq m_PlayerChatReq;
    
    void Awake()
    {
        DontDestroyOnLoad(this);
        m_PlayerChatReq = new PlayerChatReq();
    }

    bool m_UrlReady = false;
    bool m_SecReady = false;

    void OnPlayVoiceEnd(string url)
    {
        //播放结束后，发送播放完成消息;并且恢复其他背景音乐播放
        Debug.Log("OnPlayVoiceEnd = " + url);
        // Acts only when a voice is marked as playing; the broadcast carries that stored url, not
        // the one passed in.
        if (ChatLogic.Instance.CurPlayingVoiceUrl != null)
        {
            //停止播放
            Messenger<string>.Broadcast("U2U_Chat_PlayVoiceEnd", ChatLogic.Instance.CurPlayingVoiceUrl, MessengerMode.DONT_REQUIRE_LISTENER);
            ChatLogic.Instance.CurPlayingVoiceUrl = null;
            BgMusicManager.Instance.ResumeCurMusic();
            BgMusicManager.Instance.ResumeMatchMusic();
        }
    }

    //录制成功，拿到录制的url，发送给服务器
    void OnCaptureUrl(string info)
    {
        Debug.Log("OnCaptureUrl = " + info);
        
        //录音成功后获取到的语音信息,  url,秒数,文字转换
        object ho = MiniJSON.jsonDecode(info);
        Hashtable ht = null;
        if (ho is Hashtable) ht = ho as Hashtable;

        if (ht != null && ht.ContainsKey("url") && ht.ContainsKey("seconds") && ht.ContainsKey("text"))
        {
            int seconds = int.Parse(ht["seconds"] as string);
            // Recordings shorter than one second show a "too short" toast and are not sent.
            if (seconds < 1)
            {
                PCommonLogic.ShowToast("语音时间太短");
                return;
            }
            m_PlayerChatReq.voiceUrl = ht["url"] as string;
            m_PlayerChatReq.voiceSeconds = int.Parse(ht["seconds"] as string);
            m_PlayerChatReq.message = ht["text"] as string;
            EventManager.BroadcastU2UEvent<PlayerChatReq>("U2U_Chat_SendVoice", m_PlayerChatReq, MessengerMode.DONT_REQUIRE_LISTENER);

            PCommonLogic.ShowToast("发送成功");
            // A recording of exactly 60 seconds also calls AfterRecord on the record UI after it
            // is sent.
            if (seconds == 60)
            {
                CommonUI.Instance.CommonRecord.AfterRecord();
            }
        }
        else
        {
            Debug.LogError("Voice info's format error.");
        }
    }

    void OnRecordEnd(string timeOut)
    {
        Debug.Log("OnRecordEnd = " + timeOut);
    }
}
