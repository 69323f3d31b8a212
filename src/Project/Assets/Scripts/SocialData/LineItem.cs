/*
 * One row in a server-line list: the controller sets it up once, RefreshData fills it with a
 * line's name and load state, and clicking asks the controller to select that line. RefreshData
 * must run before OnChangeLine or JudgeSelect, because both read the stored line info.
 */
using UnityEngine;
using UnityEngine.UI;
using Protocols;

/// <summary>
/// 线路
/// </summary>
public class LineItem : MonoBehaviour
{
    /// <summary>选中时显示的精灵</summary>
    [SerializeField]
    private Image m_SelectSpr;
    /// <summary>文本名称</summary>
    [SerializeField]
    private Text m_TxtLineName;

    /// <summary>线路状态数组</summary>
    [SerializeField]
    private Sprite[] m_StateSprs;
    /// <summary>线路状态</summary>
    [SerializeField]
    private Image m_ImageState;
    /// <summary>线路状态</summary>
    [SerializeField]
    private Text m_StateText;

    /// <summary>线路控制器</summary>
    private LinesCtrl m_LineCtrl;
    /// <summary>线路信息</summary>
    private GameLineInfo m_LineInfo;

    /// <summary>
    /// 设置模板（LineControl使用）
    /// </summary>
    /// <param name="m_ParentTrans"></param>
    /// <param name="linectrl"></param>
    public void InitTemplate(Transform m_ParentTrans, LinesCtrl linectrl)
    {
        // The template stays hidden under the given parent with a reset transform until
        // RefreshData shows it.
        gameObject.SetActive(false);
        RectTransform rTran = GetComponent<RectTransform>();
        rTran.SetParent(m_ParentTrans);
        rTran.localScale = Vector3.one;
        rTran.localRotation = Quaternion.identity;
        rTran.anchoredPosition3D = Vector3.zero;
        m_LineCtrl = linectrl;
    }

    /// <summary>
    /// 赋值
    /// </summary>
    public void RefreshData(GameLineInfo lineInfo)
    {
        m_LineInfo = lineInfo;
        m_TxtLineName.text = lineInfo.Name;
        // Full uses state sprite 2, Normal uses 1 and Idle uses 0, so the array needs at least
        // three entries. Any other state keeps the previous sprite and text.
        switch (lineInfo.State)
        {
            case EGameLineState.Full:
                m_ImageState.sprite = m_StateSprs[2]; m_StateText.text = "<color=#ff0000ff>(Busy)</color>";
                break;
            case EGameLineState.Normal:
                m_ImageState.sprite = m_StateSprs[1]; m_StateText.text = "<color=#f0e68cff>(Congested)</color>";
                break;
            case EGameLineState.Idle:
                m_ImageState.sprite = m_StateSprs[0]; m_StateText.text = "<color=#7fff00ff>(Smooth)</color>";
                break;
        }
        gameObject.SetActive(true);
    }

    public void OnChangeLine()
    {
        // Passes only the line id; the controller decides what selecting it does.
        m_LineCtrl.SlelectLine(m_LineInfo.Id);
    }

    public void JudgeSelect()
    {
        var curLineIndex = GamePlayer.MainPlayer.PlayerAttr.AttrData.CurLineId;
        // The highlight is on only for the main player's current line.
        m_SelectSpr.gameObject.SetActive(curLineIndex == m_LineInfo.Id);
    }

    public void HideSelf()
    {
        // Drops the line info while hidden, so the row must be refreshed before it is used again.
        m_LineInfo = null;
        gameObject.SetActive(false);
    }
}
