/*
 * One row of the wish star ranking. RefreshUI shows a medal for ranks 1 to 3 and the star count,
 * and fills the add-friend item from the ranking's player info. It shows the expand button only
 * for other players, loads the face, and then requests fresh base info for that player. While
 * enabled, the row listens for base info results and applies only those whose id matches
 * m_PlayerId, so rows for other players ignore them.
 */
using Protocols;
using UnityEngine;
using UnityEngine.UI;

public class WishRankingItem : MonoBehaviour
{
    [SerializeField]
    private Image m_FirstImg;

    [SerializeField]
    private Image m_SecondImg;

    [SerializeField]
    private Image m_ThirdImg;

    [SerializeField]
    private AddFriendItem m_AddFriendItem;

    [SerializeField]
    private Text m_LightNumTxt;

    [SerializeField]
    private FaceItem m_FaceItem;

    [SerializeField]
    private GameObject m_ExpendBtn;

    private ulong m_PlayerId;

    public void RefreshUI(int rankingIdx, WishStarRanking wishStarRanking)
    {
        // Rank is 1-based; 0 or anything above 3 hides all three medals.
        switch (rankingIdx)
        {
            case 1:
                {
                    m_FirstImg.gameObject.SetActive(true);
                    m_SecondImg.gameObject.SetActive(false);
                    m_ThirdImg.gameObject.SetActive(false);
                }

                break;
            case 2:
                {
                    m_FirstImg.gameObject.SetActive(false);
                    m_SecondImg.gameObject.SetActive(true);
                    m_ThirdImg.gameObject.SetActive(false);
                }

                break;
            case 3:
                {
                    m_FirstImg.gameObject.SetActive(false);
                    m_SecondImg.gameObject.SetActive(false);
                    m_ThirdImg.gameObject.SetActive(true);
                }

                break;
            default:
                {
                    m_FirstImg.gameObject.SetActive(false);
                    m_SecondImg.gameObject.SetActive(false);
                    m_ThirdImg.gameObject.SetActive(false);
                }

                break;
        }

        m_LightNumTxt.text = SystemTips.GetTipsContent("Wish_LightNum", new string[] { wishStarRanking.wishStar.ToString() });

        m_PlayerId = wishStarRanking.playerInfo.id;
        RefreshPlayerBaseInfo(wishStarRanking.playerInfo);

        // The main player's own row has no expand button.
        if (m_PlayerId == GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId)
        {
            m_ExpendBtn.SetActive(false);
        }
        else
        {
            m_ExpendBtn.SetActive(true);
            // Expand opens the operate panel for this row's player.
            m_AddFriendItem.OnExpendAction = OnExpend;
        }

        m_FaceItem.InitImageItem(m_PlayerId, wishStarRanking.playerInfo.sex);

        // The reply arrives through the L2U_Common_GetPlayerBaseInfo event, which this row only
        // hears while enabled.
        GetPlayerBaseInfoReq req = new GetPlayerBaseInfoReq();
        req.playerId = m_PlayerId;
        ClientNet.SendMessage(req);
    }

    private void RefreshPlayerBaseInfo(PlayerBaseInfo playerInfo)
    {
        // A new FriendInfo replaces the previous one, first from the ranking data, then again from
        // the base info reply.
        m_AddFriendItem.FriendInfo = new FriendInfo()
        {
            headIcon = playerInfo.headIcon,
            id = playerInfo.id,
            level = playerInfo.level,
            name = playerInfo.name,
            sex = playerInfo.sex,
            vipLevel = playerInfo.vipLevel,
            isVIP = playerInfo.isVIP
        };
    }

    private void OnExpend()
    {
        CommonUI.Instance.OperatePanel.InitView(EOperateFromType.Wish, null, m_PlayerId);
    }

    private void OnEnable()
    {
        EventManager.AddL2UEventListener<PlayerBaseInfo>("L2U_Common_GetPlayerBaseInfo", HandleGetPlayerBaseInfo);
    }

    private void OnDisable()
    {
        EventManager.RemoveL2UEventListener<PlayerBaseInfo>("L2U_Common_GetPlayerBaseInfo", HandleGetPlayerBaseInfo);
        // Releases the face image loaded in RefreshUI.
        m_FaceItem.RelaseImage();
    }

    private void HandleGetPlayerBaseInfo(PlayerBaseInfo info)
    {
        // Every row receives every base info event, so only the matching player's info is applied.
        if (info.id == m_PlayerId)
        {
            RefreshPlayerBaseInfo(info);
        }
    }
}
