/*
 * Popup for the outcome of one guild battle challenge, driven by a
 * DanceGroupWarChallengeResultNtf. A win shows the earned stars and the guild's star total, and if
 * the stage was taken it also shows an occupy label in a taller panel. A loss hides the win group
 * and shows a lose label. Both paths then fill the player's name, face and remaining challenge
 * times, activate the popup and bring it to the front.
 */
using UnityEngine;
using UnityEngine.UI;
using Protocols;

public class GBChallengeResultView : MonoBehaviour
{
    [SerializeField]
    private Transform m_Panel = null;
    [SerializeField]
    private Transform m_Content = null;
    [SerializeField]
    private Text m_PlayerNameTxt = null;
    [SerializeField]
    private FaceItem m_FaceItem = null;
    [SerializeField]
    private GameObject m_WinGroup = null;
    [SerializeField]
    private Image m_WinLogo = null;
    [SerializeField]
    private Sprite[] m_WinSpriteArr = null;
    [SerializeField]
    private GameObject[] m_RatingStars = null;
    [SerializeField]
    private Text m_RewardTxt = null;
    [SerializeField]
    private Text m_CurrentTxt = null;
    [SerializeField]
    private Text m_OccupyLabel = null;
    [SerializeField]
    private Text m_LoseLabel = null;
    [SerializeField]
    private Text m_ChallengeTimesTxt = null;

    public void ShowView(DanceGroupWarChallengeResultNtf ntf)
    {
        if (ntf.winOrLose == true)
        {
            // Shows one star object per star earned. A star count at or above the array length
            // lights all of them.
            for (int i = 0; i < m_RatingStars.Length; i++)
            {
                m_RatingStars[i].SetActive(i < ntf.starCount);
            }
            m_RewardTxt.text = "x" + ntf.starCount;
            m_CurrentTxt.text = "x" + ntf.guildStarCount;
            m_WinGroup.SetActive(true);
            m_LoseLabel.gameObject.SetActive(false);
            // Element 0 of m_WinSpriteArr is the win logo and element 1 is the loss logo.
            m_WinLogo.sprite = m_WinSpriteArr[0];
            //是否夺取到关卡
            if (ntf.isOccupy == true)
            {
                // Heights of 344 and 238 make room for the extra occupy label. The non-occupy and
                // loss layouts use 314 and 198.
                m_Panel.GetComponent<RectTransform>().sizeDelta = new Vector2(0, 344);
                m_Content.GetComponent<RectTransform>().sizeDelta = new Vector2(406, 238);
                m_OccupyLabel.gameObject.SetActive(true);
                m_OccupyLabel.text = SystemTips.GetTipsContent("GuildBattle_OccupyStage");
            }
            else
            {
                m_Panel.GetComponent<RectTransform>().sizeDelta = new Vector2(0, 314);
                m_Content.GetComponent<RectTransform>().sizeDelta = new Vector2(406, 198);
                m_OccupyLabel.gameObject.SetActive(false);
            }
        }
        else
        {
            m_WinGroup.SetActive(false);
            m_LoseLabel.gameObject.SetActive(true);
            m_LoseLabel.text = SystemTips.GetTipsContent("GuildBattle_ChallengeLose");

            // Sizes are set in the loss case too, since the popup may be reused after a win with
            // an occupy that enlarged it.
            m_Panel.GetComponent<RectTransform>().sizeDelta = new Vector2(0, 314);
            m_Content.GetComponent<RectTransform>().sizeDelta = new Vector2(406, 198);
            m_OccupyLabel.gameObject.SetActive(false);
            m_WinLogo.sprite = m_WinSpriteArr[1];
        }

        m_PlayerNameTxt.text = GamePlayer.MainPlayer.PlayerAttr.AttrData.Name;
        m_FaceItem.InitImageItem(GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId, GamePlayer.MainPlayer.PlayerAttr.AttrData.Sex);
        m_ChallengeTimesTxt.text =SystemTips.GetTipsContent("GuildBattle_ChallengeTimes",new string[]{GuildBattleLogic.Instance.LeftChallengeTimes.ToString(),GuildBattleLogic.Instance.TotalChallengeTimes.ToString()});
        SetViewVisible(true);
        // Moves the popup to the last sibling so it draws above the other panels.
        this.gameObject.transform.SetAsLastSibling();
    }

    public void HideView()
    {
        SetViewVisible(false);
    }

    /// <summary>
    /// Confirm only hides the popup; nothing is sent.
    /// </summary>
    public void OnConfirmBtnClick()
    {
        HideView();
    }

    private void SetViewVisible(bool flag)
    {
        gameObject.SetActive(flag);
    }
}
