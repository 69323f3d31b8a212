/*
 * One entry of the waiting-room music list. InitUI fills it from a RoomMusicInfo and remembers the
 * owning MusicListWnd: label, BPM, scrolling name, minutes:seconds duration, singer, icon, and the
 * collect or uncollect button. Clicks either send collect or uncollect requests to the server or
 * hand this item back to the list window for selection. RefreshMusicItem and ChangeCheckState both
 * show the check mark only when the given id matches this song.
 */
using UnityEngine;
using UnityEngine.UI;
using Protocols;

/*
 * 歌曲列表
 */
public class WaitRoomMusicItem : MonoBehaviour
{
    [SerializeField]
    private Text m_MusicNameText;

    [SerializeField]
    private Text m_MusicSingerText;

    [SerializeField]
    private Text m_MusicTimeText;

    [SerializeField]
    private Text m_MusicBpmText;

    [SerializeField]
    private Image m_MusicLable;

    [SerializeField]
    private Sprite m_NewSprite;

    [SerializeField]
    private Sprite m_HotSprite;

    [SerializeField]
    private Image m_MusicIcon;

    [SerializeField]
    private Sprite m_OffShelfSprite;

    [SerializeField]
    private GameObject m_CollectButton;

    [SerializeField]
    private GameObject m_UnCollectButton;

    [SerializeField]
    private Image m_CheckImg;

    public MusicListWnd m_MusicListWnd;
    public RoomMusicInfo MusicInfo { get; set; }

    public void InitUI(MusicListWnd musicListWnd, RoomMusicInfo data)
    {
        MoveText moveText = m_MusicNameText.transform.parent.gameObject.GetComponent<MoveText>();
        if (moveText != null)
        {
            moveText.Deactive();
        }

        m_MusicListWnd = musicListWnd;
        MusicInfo = data;

        // Only Hot and New get a label; any other value hides the image.
        if (data.MusicLable == EMusicLable.Hot)
        {
            m_MusicLable.enabled = true;
            m_MusicLable.sprite = m_HotSprite;
        }
        else if (data.MusicLable == EMusicLable.New)
        {
            m_MusicLable.enabled = true;
            m_MusicLable.sprite = m_NewSprite;
        }
        else
        {
            m_MusicLable.enabled = false;
        }

        // The cast truncates, so a BPM of 128.7 shows as "BPM:128".
        m_MusicBpmText.text = "BPM:" + (int)data.MusicBpm;
        m_MusicNameText.transform.parent.gameObject.AddComponent<MoveText>().InitRollInfo(data.MusicName, m_MusicNameText);
        // Minutes = (t - t % 60) / 60 and seconds = t % 60, with no zero padding: 185 gives
        // "Time:3:5", and 185.5 gives "Time:3:5.5".
        m_MusicTimeText.text = "Time:" + (data.MusicTime - data.MusicTime % 60f) / 60f + ":" + data.MusicTime % 60f;
        m_MusicSingerText.text = data.SongerName;

        // 判断是否下架
        if (data.m_MusicFlag == EMusicFlag.SoldOut)
        {
            m_MusicIcon.sprite = m_OffShelfSprite;
        }
        else
        {
            AtlasLoader atlasLoader = MusicData.GetMusicIconLoader(data.MusicID);
            if (atlasLoader != null)
            {
                Sprite iconSprite = atlasLoader.GetSprite(data.MusicIcon);
                if (iconSprite != null)
                {
                    m_MusicIcon.sprite = iconSprite;
                }
                else
                {
                    Debug.LogError("do not have the icon :" + data.MusicIcon);
                }
            }
        }

        if (MusicData.GetIsCollectById(data.MusicID))
        {
            m_CollectButton.SetActive(true);
            m_UnCollectButton.SetActive(false);
        }
        else
        {
            m_CollectButton.SetActive(false);
            m_UnCollectButton.SetActive(true);
        }
    }

    public void RefreshMusicItem(int curMusicId)
    {
        m_CheckImg.gameObject.SetActive(MusicInfo.MusicID == curMusicId);
    }

    public void OnClickSelect()
    {
        // Sold-out songs cannot be selected.
        if (MusicInfo.m_MusicFlag != EMusicFlag.SoldOut)
        {
            m_MusicListWnd.OnSelectMusic(this);
        }
    }

    public void OnClickCollectButton()
    {
        // Only sends the request; this item does not swap the collect buttons itself.
        CollectSongReq req = new CollectSongReq();
        req.songId = MusicInfo.MusicID;
        ClientNet.SendMessage(req);
    }

    public void OnClickUnCollectButton()
    {
        UnCollectSongReq req = new UnCollectSongReq();
        req.songId = MusicInfo.MusicID;
        ClientNet.SendMessage(req);
    }

    public void ChangeCheckState(int curMusicId)
    {
        m_CheckImg.gameObject.SetActive(MusicInfo.MusicID == curMusicId);
    }

}
