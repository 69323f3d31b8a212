/*
 * Handles a text input panel: SetViewVisible(true) empties the field, and cancel only hides it. A
 * non-empty confirm passes the text to OnConfirmAction and then to OnCompletedAction before
 * hiding. OnDisable empties the field whenever the panel is deactivated.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 输入框view
/// </summary>
public class CoupleInputView : MonoBehaviour
{
    [SerializeField]
    private InputField m_InputField;
    public Action<string> OnCompletedAction;
    public Action<string> OnConfirmAction;

    public void SetViewVisible(bool flag)
    {
        if (flag)
        {
            m_InputField.text = string.Empty;
        }
    }

    #region Button Event Handle

    /// <summary>
    /// 确认按钮点击
    /// </summary>
    public void OnConfirmBtnClick()
    {
        var inputTxt = m_InputField.text;
        // Empty input keeps the panel open and calls neither callback.
        if (!string.IsNullOrEmpty(inputTxt))
        {
            if (null != OnConfirmAction)
            {
                OnConfirmAction(inputTxt);
            }
            if (null != OnCompletedAction)
            {
                OnCompletedAction(inputTxt);
            }
            HideSelf();
        }
    }

    /// <summary>
    /// 取消按钮点击
    /// </summary>
    public void OnCancelBtnClick()
    {
        HideSelf();
    }

    #endregion

    private void HideSelf()
    {
        gameObject.SetActive(false);
    }

    private void DestroySelf()
    {
        Destroy(gameObject);
    }

    // 关闭界面时清空输入框
    private void OnDisable()
    {
        m_InputField.text = string.Empty;
    }
}
