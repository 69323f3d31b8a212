/*
 * The dance group doodle panel. InitDanceGroupDoodleBox reads the cached doodle info and sets the
 * progress bar, the counts, the brush buttons and the reward button. A brush click or a reward
 * click only sends a request. The panel does not re-read the info afterwards: FinishDrawDoodle
 * shows a bubble tip, and OnGetDoodleRewardSuccess hides the reward button. Nothing changes if the
 * cached info is null.
 */
using Protocols;
using UnityEngine;
using UnityEngine.UI;

public class DanceGroupDoodle : MonoBehaviour
{
    [SerializeField]
    private Image m_DoodleProgress;
    [SerializeField]
    private Text m_PercentText;
    [SerializeField]
    private Text m_AvailableCountText;
    [SerializeField]
    private Button[] m_BrushBtns;
    [SerializeField]
    private Button m_RewardBtn;

    public void InitDanceGroupDoodleBox()
    {
        DGActivityDoodleInfoBody info = MyDanceGroupData.s_MyDanceGroupData.GetDoodleInfoBody();
        if (info == null)
        {
            return;
        }
        // CompletedPercent runs from 0 to 100, and the fill from 0 to 1. For example, 45 gives
        // 0.45.
        m_DoodleProgress.fillAmount = info.CompletedPercent / 100f;
        m_PercentText.text = info.CompletedPercent + "%";
        m_AvailableCountText.text = info.AvailableDoodleCount.ToString();
        for (int i = 0; i < m_BrushBtns.Length; i++)
        {
            // Brushes work only while doodles remain and the picture is unfinished. For example, 3
            // doodles left at 100% leaves every brush disabled.
            m_BrushBtns[i].interactable = info.AvailableDoodleCount > 0 && info.CompletedPercent < 100;
        }
        // The reward button is shown only once the picture is complete and its reward has not been
        // drawn.
        m_RewardBtn.gameObject.SetActive(info.CompletedPercent >= 100 && !info.HasDrawnFinishReward);
    }

    public void OnClickBrush(int brushType)
    {
        DoodleDGActivityDoodleReq req = new DoodleDGActivityDoodleReq();
        req.GroupId = GamePlayer.MainPlayer.PlayerAttr.AttrData.DanceGroupId;
        // The int from the button's handler is cast straight to the brush type.
        req.BrushType = (EDGActivityDoodleBrushTypes)brushType;
        ClientNet.SendMessage(req);
    }

    public void FinishDrawDoodle(EDGActivityDoodleBrushTypes type)
    {
        CommonUI.Instance.BubbleTips.Push("Doodled with the " + type + " brush");
    }

    public void OnClickGetReward()
    {
        DrawDGActivityDoodleFinishRewardReq req = new DrawDGActivityDoodleFinishRewardReq();
        req.GroupId = GamePlayer.MainPlayer.PlayerAttr.AttrData.DanceGroupId;
        ClientNet.SendMessage(req);
    }

    public void OnGetDoodleRewardSuccess()
    {
        m_RewardBtn.gameObject.SetActive(false);
    }

    public void OnClickClose()
    {
        gameObject.SetActive(false);
    }
}
