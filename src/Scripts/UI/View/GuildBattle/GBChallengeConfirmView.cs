/*
 * Confirmation dialog for challenging a guild battle stage. ShowView stores the stage id and fills
 * the player's name, face and challenge-times text. The confirm button then sends a
 * start-challenge request for that stored stage.
 */
using UnityEngine;
using UnityEngine.UI;
using Protocols;

public class GBChallengeConfirmView : MonoBehaviour
{
    [SerializeField]
    private FaceItem m_FaceItem = null;
    [SerializeField]
    private Text m_PlayerNameTxt = null;
    [SerializeField]
    private Text m_TimesTxt = null;
    [SerializeField]
    private Text m_TipTxt = null;

    /// <summary>
    /// 挑战的关卡ID
    /// </summary>
    private int m_StageId = 0;

    public void ShowView(int stageId)
    {
        m_StageId = stageId;
        m_PlayerNameTxt.text = GamePlayer.MainPlayer.PlayerAttr.AttrData.Name;
        m_FaceItem.InitImageItem(GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId, GamePlayer.MainPlayer.PlayerAttr.AttrData.Sex);
        // The tip template is filled with the left and total challenge times read from
        // GuildBattleLogic.
        m_TimesTxt.text =SystemTips.GetTipsContent("GuildBattle_ChallengeTimes", new string[] { GuildBattleLogic.Instance.LeftChallengeTimes.ToString(), GuildBattleLogic.Instance.TotalChallengeTimes.ToString() });
        m_TipTxt.text = SystemTips.GetTipsContent("GuildBattle_ChallengeConfirmViewTip");
        SetViewVisible(true);
    }

    public void HideView()
    {
        SetViewVisible(false);
    }

    public void OnConfirmBtnClick()
    {
        Protocols.DanceGroupWarStartChallengeReq req = new DanceGroupWarStartChallengeReq();
        req.roleId = GamePlayer.MainPlayer.PlayerAttr.AttrData.RoleId;
        req.StageId = m_StageId;
        ClientNet.SendMessage(req);

        // Waits for the start-challenge response. The dialog is not hidden here.
        NetWaitControl.StartWaiting(Protocols.ProtoID.CMD_DANCEGROUP_WarStartChallengeRsp);
    }


    private void SetViewVisible(bool flag)
    {
        this.gameObject.SetActive(flag);
    }

    void OnDisable()
    {
        // Releases the face image each time the dialog is deactivated. ShowView loads it again on
        // the next open.
        m_FaceItem.RelaseImage();
    }
}
