using System.Collections;
using Protocols;
using UnityEngine;

/// The guild battle's window (UI_GuildBattle) that EnterGBScene shows: the stages with their info above them, my
/// group's challenge info, the stage info, the ranking and live records, and a challenge's result on coming back.
public class GuildBattleControl : UIWindow
{
    [SerializeField]
    private GBStageInfoControl[] m_StageInfoControls = null;
    [SerializeField]
    private GBChallengeInfo m_ChallengeInfo = null;
    [SerializeField]
    private GBStageInfoView m_StageInfoView = null;
    [SerializeField]
    private GBRankRecordView m_RankRecordView = null;
    [SerializeField]
    private GBChallengeResultView m_ChallengeResultView = null;

    protected override void OnDoEnable()
    {
        EventManager.AddL2UEventListener<DanceGroupWarMainUIStateNtf>("L2U_GuildBattle_WarMainUIStateNtf", OnHandleMainUIStateNtf);
    }

    protected override void OnDoDisable()
    {
        EventManager.RemoveL2UEventListener<DanceGroupWarMainUIStateNtf>("L2U_GuildBattle_WarMainUIStateNtf", OnHandleMainUIStateNtf);
    }

    protected override void PrepareToShow(object uiData)
    {
        GlobalDefine.s_CurPlayerLocation = EPlayerLocation.GBSCENE;
        m_StageInfoView.gameObject.SetActive(false);
        m_RankRecordView.SetViewVisible(false);
        DanceGroupWarChallengeResultNtf result = uiData as DanceGroupWarChallengeResultNtf;
        if (result != null)
        {
            m_ChallengeResultView.ShowView(result);
        }
        else
        {
            m_ChallengeResultView.HideView();
        }
    }

    public void OnClickRankBtn()
    {
        DanceGroupWarOpenRankingListUIReq req = new DanceGroupWarOpenRankingListUIReq();
        req.opCode = 1;
        ClientNet.SendMessage(req);
    }

    public void OnClickCloseBtn()
    {
        GameMain.maingame.StartCoroutine(BackToWorld());
    }

    /// As the wait room's way out does: a challenge left its dance stage loaded, so the world scene loads again before its window shows.
    private IEnumerator BackToWorld()
    {
        UIManager.DestroyAllUI();
        IEnumerator itor = SceneLoader.LoadStageScene("NewWorldMap");
        while (itor.MoveNext()) yield return null;
        MSceneBehaviour.Current.GetComponent<WorldScene>().ReFreshBuildingStaus();
        itor = UIManager.ShowUIAsync(EWndID.UI_World);
        while (itor.MoveNext()) yield return null;
    }

    private void OnHandleMainUIStateNtf(DanceGroupWarMainUIStateNtf ntf)
    {
        for (int i = 0; i < m_StageInfoControls.Length; i++)
        {
            if (ntf.stageIconInfos != null && i < ntf.stageIconInfos.Count)
            {
                m_StageInfoControls[i].Refresh(ntf.stageIconInfos[i]);
            }
            else
            {
                m_StageInfoControls[i].HideView();
            }
        }
        m_ChallengeInfo.ShowView(ntf.dgBaseInfo);
    }
}
