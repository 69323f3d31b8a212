/*
 * A mall category toggle; setting its type also shows the tip text keyed by "Mall_" plus that
 * type.
 */
using UnityEngine;
using UnityEngine.UI;

public class MallGoodsToggleItem : MonoBehaviour
{
    [SerializeField]
    private string m_ToggleType;
    [SerializeField]
    private Text m_NameText;

    public string ToggleType
    {
        get { return m_ToggleType; }
        set
        {
            m_ToggleType = value;
            m_NameText.text = SystemTips.GetTipsContent("Mall_" + value);
        }
    }
}
