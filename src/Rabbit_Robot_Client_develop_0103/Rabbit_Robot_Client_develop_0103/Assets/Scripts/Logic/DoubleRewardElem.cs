/*
 * One row of the double-reward list: InitUI shows the row's time range and adds a 28x28 buff icon
 * for ExpBonusBuffId under m_RecttBuffPos.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 经验加成单项
/// </summary>
public class DoubleRewardElem : MonoBehaviour
{
    [SerializeField]    
    private Text m_TxtTimeRange;
    [SerializeField]    
    private BuffItem m_PreBuffItem;
    [SerializeField]
    private RectTransform m_RecttBuffPos;

    /// <summary>
    /// 初始化经验加成Elem组件
    /// </summary>
	/// <param name="data">加成信息配表</param>
    public void InitUI(StaticData.DoubleWeekendStaticData data)
    {
        m_TxtTimeRange.text = data.BeginTime + " - " + data.EndTime;

        GameObject go = GameObject.Instantiate(m_PreBuffItem.gameObject) as GameObject;
        BuffItem buff = go.GetComponent<BuffItem>();
        RectTransform buffPos = buff.GetComponent<RectTransform>();
        buffPos.SetParent(m_RecttBuffPos);
        // The icon's RectTransform is reset by GlobalFunc.InitialRectTransform after parenting and
        // then given its fixed size; only the buff id comes from the config, and Timeout is
        // DateTime.MinValue.
        GlobalFunc.InitialRectTransform(buffPos);
        buffPos.sizeDelta = Vector2.one * 28;

        buff.BuffData = new Protocols.BuffData() { Id = data.ExpBonusBuffId, Timeout = DateTime.MinValue };

    }
}
