/*
 * Shows an emoji sprite and a beat-rank sprite for one player in response to two event-manager
 * events, and hides each after one second. OnEnable and OnDisable add and remove both listeners,
 * with a flag that prevents double registration. The handlers ignore events whose player id
 * differs from GamePlayer's RoleId, cancel any pending hide, then show the new sprite. Sprites are
 * looked up by name in serialized arrays; an unmapped enum value or a missing sprite hides that
 * image instead.
 */
using UnityEngine;

public class PlayerEmoji : MonoBehaviour
{
    /// <summary>
    /// Assigned from outside. While it is null, both handlers ignore every event, and Start applies
    /// its scale only if this is set before Start runs.
    /// </summary>
    public GamePlayer GamePlayer { get; set; }

    [SerializeField]
    private SpriteRenderer m_EmojiImg;      // 表情图片
    [SerializeField]
    private SpriteRenderer m_RankImg;       // Rank图片
    [SerializeField]
    private TextMesh m_CountText;           // Perfect连击次数

    [SerializeField]
    private Sprite[] m_EmojiSprites;        // 表情图集

    [SerializeField]
    private Sprite[] m_RankSprites;         // Rank图集

    private bool m_IsEventsRegistered;

    private void ShowEmoji(EAutoEmoji emoji)
    {
        Sprite emojiSprite = GetEmojiByType(emoji);
        if (emojiSprite != null )
        {
            m_EmojiImg.sprite = emojiSprite;
            m_EmojiImg.gameObject.SetActive(true);

            m_EmojiImg.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);

            // Rotation is reset first so each ping-pong tween of 30 degrees on Y over 0.5 s starts
            // from facing forward; HideEmoji later removes the tween component.
            TweenRotation.Tween(m_EmojiImg.gameObject, new Vector3(0, 30, 0), true, EaseType.Linear, LoopType.Pingpong, 0.5f);
            Invoke("HideEmoji", 1f);
        }
        else
        {
            m_EmojiImg.gameObject.SetActive(false);
        }
    }

    private void HideEmoji()
    {
        Destroy(m_EmojiImg.GetComponent<TweenRotation>());
        m_EmojiImg.gameObject.SetActive(false);
    }

    private void ShowRank(EMatchBeatRank rank, int count)
    {
        Sprite rankSprite = GetRankByType(rank);
        if (rankSprite != null)
        { 
            m_RankImg.sprite = rankSprite;
            m_RankImg.gameObject.SetActive(true);

            // The count is shown only for Perfect; for example, Perfect with count 5 displays
            // "x5", and any other rank clears the text.
            m_CountText.text = rank == EMatchBeatRank.Perfect ? "x" + count : string.Empty;

            Invoke("HideRank", 1f);
        }
        else
        {
            m_RankImg.gameObject.SetActive(false);
        }
    }

    private void HideRank()
    {
        m_RankImg.gameObject.SetActive(false);
    }

    /// <summary>
    /// Maps the enum to a sprite name and searches the array linearly by name; an unmapped value or
    /// a name not in the array returns null.
    /// </summary>
    private Sprite GetEmojiByType(EAutoEmoji emoji)
    {
        string name;
        switch (emoji)
        {
            case EAutoEmoji.Cool:
                name = "biaoqing_ku";
                break;
            case EAutoEmoji.Naughty:
                name = "biaoqing_ts";
                break;
            case EAutoEmoji.Surprised:
                name = "biaoqing_jk";
                break;
            case EAutoEmoji.Tear:
                name = "biaoqing_ll";
                break;
            default:
                name = string.Empty;
                break;
        }

        if (!string.IsNullOrEmpty(name))
        {
            for (int i = 0; i < m_EmojiSprites.Length; i++)
            {
                if (name == m_EmojiSprites[i].name)
                {
                    return m_EmojiSprites[i];
                }
            }
        }

        return null;
    }

    private Sprite GetRankByType(EMatchBeatRank rank)
    {
        string name;
        switch (rank)
        {
            case EMatchBeatRank.Perfect:
                name = "Kge_perfect";
                break;
            case EMatchBeatRank.Great:
                name = "Kge_great";
                break;
            case EMatchBeatRank.Good:
                name = "Kge_good";
                break;
            case EMatchBeatRank.Bad:
                name = "Kge_bad";
                break;
            case EMatchBeatRank.Miss:
                name = "Kge_miss";
                break;
            default:
                name = string.Empty;
                break;
        }

        if (!string.IsNullOrEmpty(name))
        {
            for (int i = 0; i < m_RankSprites.Length; i++)
            {
                if (name == m_RankSprites[i].name)
                {
                    return m_RankSprites[i];
                }
            }
        }

        return null;
    }

    void Start()
    {
        m_EmojiImg.gameObject.SetActive(false);
        // Starts hidden and drops any tween component left on the emoji object.
        Destroy(m_EmojiImg.GetComponent<TweenRotation>());

        m_RankImg.gameObject.SetActive(false);

        // The 0.5 scale is divided by GlobalDefine.s_RoleManScale for boys and kept at 0.5
        // otherwise.
        if (GamePlayer != null && GamePlayer.PlayerAttr != null)
            transform.localScale = GamePlayer.PlayerAttr.AttrData.IsBoy() ? new Vector3(0.5f / GlobalDefine.s_RoleManScale, 0.5f / GlobalDefine.s_RoleManScale, 0.5f / GlobalDefine.s_RoleManScale) : new Vector3(0.5f, 0.5f, 0.5f);
    }

    void OnEnable()
    {
        if (!m_IsEventsRegistered)
        {
            EventManager.AddU2UEventListener<ulong, EAutoEmoji>("U2U_Dance_ShowAutoEmoji", OnShowEmoji);
            EventManager.AddU2UEventListener<ulong, EMatchBeatRank, int>("U2U_Dance_ShowRank", OnShowRank);
            m_IsEventsRegistered = true;
        }
    }

    void OnDisable()
    {
        if (m_IsEventsRegistered)
        {
            EventManager.RemoveU2UEventListener<ulong, EAutoEmoji>("U2U_Dance_ShowAutoEmoji", OnShowEmoji);
            EventManager.RemoveU2UEventListener<ulong, EMatchBeatRank, int>("U2U_Dance_ShowRank", OnShowRank);
            m_IsEventsRegistered = false;
        }
    }

    private void OnShowEmoji(ulong playerId, EAutoEmoji emoji)
    {
        if (GamePlayer != null && GamePlayer.PlayerAttr.AttrData.RoleId == playerId)
        {
            // Cancelling before showing restarts the one-second timer, so rapid events keep the
            // emoji visible until one second after the latest one.
            CancelInvoke("HideEmoji");
            ShowEmoji(emoji);
        }
    }

    private void OnShowRank(ulong playerId, EMatchBeatRank rank, int count)
    {
        if (GamePlayer != null && GamePlayer.PlayerAttr.AttrData.RoleId == playerId)
        {
            // Same pattern as the emoji handler: the pending HideRank is cancelled so the new rank
            // gets a full second on screen.
            CancelInvoke("HideRank");
            ShowRank(rank, count);
        }
    }
}
