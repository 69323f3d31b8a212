/*
 * Sends a find-guild request for the id typed into the search field, after checking the input. The
 * request is built before validation, but it is sent only when the text is non-empty and made of
 * digits; otherwise a tip is shown instead.
 */
using UnityEngine;
using UnityEngine.UI;
using Protocols;
using StaticData;

/// <summary>
/// 搜索结果界面
/// </summary>
public class SearchDGGroup : MonoBehaviour {
    [SerializeField]
    private InputField m_SearchDGid;
    [SerializeField]
    private DanceGroupPagination m_DGPagination;

    /// <summary>
    /// 搜索按钮
    /// </summary>
    public void OnSearchClick()
    {
        // TryParse leaves groupId at 0 on failure. Whether the request is sent depends only on the
        // emptiness and digit checks below.
        uint groupId = 0;
        uint.TryParse(m_SearchDGid.text, out groupId);
        FindDanceGroupReq findDGID = new FindDanceGroupReq();
        findDGID.GroupId = groupId;
        // 判断输入id非数字
        bool rightFlag = true;
        foreach (char temp in m_SearchDGid.text)
        {
            int num = temp;
            if (num < '0' || num > '9')
            {
                rightFlag = false;
                break;
            }
        }
        if (m_SearchDGid.text.Length > 0)
        {
            if (!rightFlag)
            {
                CommonUI.Instance.TipsBox.ShowOKTipsBox(new TipsBoxContent(SystemTips.GetTipsContent("DG_OnlyNumberId"), string.Empty), null);
                return;
            }
            ClientNet.SendMessage(findDGID);
        }
        else
        {
            CommonUI.Instance.BubbleTips.Push(SystemTips.GetTipsContent("DG_IdIsEmpty"));
        }
    }
}
