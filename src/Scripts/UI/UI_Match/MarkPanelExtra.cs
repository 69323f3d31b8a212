/*
 * Writes comboCount and continuousPCount as plain numbers into two labels.
 */
using UnityEngine;
using UnityEngine.UI;

public class MarkPanelExtra : MonoBehaviour
{
    [SerializeField]
    private Text m_ComboText;
    [SerializeField]
    private Text m_ContinuousPText;

    public void RefreshMarkExtra(int comboCount, int continuousPCount)
    {
        m_ComboText.text = comboCount.ToString();
        m_ContinuousPText.text = continuousPCount.ToString();
    }
}
