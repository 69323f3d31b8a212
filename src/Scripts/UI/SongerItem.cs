/*
 * Draws one row of the ranking: a business card built from the player's data, the score, and the
 * rank shown either as a trophy image for ranks 1 to 3 or as two digit images. InitUI must run
 * before RefreshUI or HideSelf, because it creates the card instance that both of them use. The
 * card is created only once per row, even when InitUI is called again.
 */
using UnityEngine;
using UnityEngine.UI;

public class SongerItem : MonoBehaviour
{
    [SerializeField]
    private GameObject m_ImgRankTxtGo;  //使用数值图
    [SerializeField]
    private Image[] m_ImgTxtRank;       //数值图
    [SerializeField]
    private Image m_ImgRank;        //使用奖杯图
    [SerializeField]
    private Sprite[] m_SprRanks;
    [SerializeField]
    private Sprite[] m_SprNums;     //排名数量0-9
    [SerializeField]
    private BusinessCardItem m_PreBusinessCard;
    [SerializeField]
    private Transform m_CardPoint;
    [SerializeField]
    private Text m_TxtScore;
    private BusinessCardItem m_BusinessCardItem;

    /// <summary>
    /// Parents the row under the grid, resets its rect transform, and clones the card template
    /// under m_CardPoint.
    /// </summary>
    public void InitUI(Transform mParent)
    {
        RectTransform rTrans = GetComponent<RectTransform>();
        rTrans.SetParent(mParent);
        GlobalFunc.InitialRectTransform(rTrans);
        if (m_BusinessCardItem == null)
        {
            m_BusinessCardItem = (Instantiate(m_PreBusinessCard.gameObject) as GameObject).GetComponent<BusinessCardItem>();
            m_BusinessCardItem.InitTemplate(m_CardPoint.GetComponent<RectTransform>());
        }
    }
    /// <summary>
    /// Copies the player fields into a new card info object, sets the rank and score, and then
    /// makes the row visible.
    /// </summary>
    public void RefreshUI(Protocols.SongScoreRankInfo info, int rankId)
    {
        BusinessCardInfo cardInfo = new BusinessCardInfo();
        cardInfo.IsVIP = info.playerInfo.isVIP;
        cardInfo.Level = info.playerInfo.level;
        cardInfo.RoleId = info.playerInfo.id;
        cardInfo.RoleName = info.playerInfo.name;
        cardInfo.Sex = info.playerInfo.sex;
        cardInfo.VIPLevel = info.playerInfo.vipLevel;
        m_BusinessCardItem.RefreshUI(cardInfo);
        SetRankVale(rankId);
        m_TxtScore.text = info.score.ToString();
        HideSelf(false);
    }

    /// <summary>
    /// Hiding also clears the card's data; showing reactivates the row and its card.
    /// </summary>
    public void HideSelf(bool hide)
    {
        if (hide)
        {
            m_BusinessCardItem.ClearData();
            gameObject.SetActive(false);
        }
        else
        {
            gameObject.SetActive(true);
            m_BusinessCardItem.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// 设置排名
    /// </summary>
    void SetRankVale(int rankId)
    {
        // Ranks 1 to 3 use m_SprRanks[rank - 1] at native size. Other ranks are drawn as digits:
        // rank 27 gives tens digit 2 and ones digit 7, while rank 8 has tens digit 0, so the tens
        // image is hidden.
        if (rankId <= 3)
        {
            m_ImgRankTxtGo.SetActive(false);
            m_ImgRank.sprite = GetRankSprite(rankId);
            m_ImgRank.gameObject.SetActive(true);
            m_ImgRank.SetNativeSize();
        }
        else
        {
            m_ImgRankTxtGo.SetActive(true);
            int tensDigit = (rankId / 10) % 10;
            m_ImgTxtRank[0].gameObject.SetActive(tensDigit != 0);
            m_ImgTxtRank[0].sprite = GetRankNumSpr(tensDigit);
            int onesDigit = rankId % 10;
            m_ImgTxtRank[1].sprite = GetRankNumSpr(onesDigit);
            m_ImgRank.gameObject.SetActive(false);
        }
    }

    Sprite GetRankSprite(int index)
    {
        if (index <= 3)
        {
            return m_SprRanks[index - 1];
        }
        Debug.LogError("index is not available: " + index);
        return null;
    }

    /// <summary>
    /// Maps a single digit to its image in m_SprNums; a value of 10 or more logs an error and
    /// returns null.
    /// </summary>
    Sprite GetRankNumSpr(int index)
    {
        if (index < 10)
        {
            return m_SprNums[index];
        }
        Debug.LogError("index is not available: " + index);
        return null;
    }
}
