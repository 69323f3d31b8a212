/*
 * Name-edit popup. ShowView prefills the current name and stores a callback. Confirm trims the
 * input and rejects an empty result with a tip, leaving the popup open; otherwise it passes the
 * trimmed name to the callback and hides.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ModifyNameView : MonoBehaviour
{
    [SerializeField]
    private InputField m_NameInput;
    [SerializeField]
    private Text m_ItemNameText;

    private Action<string> m_ConfirmAction;

    public void ShowView(string curName, string itemName, Action<string> confirmAction)
    {
        m_ConfirmAction = confirmAction;
        m_NameInput.text = curName;
        m_ItemNameText.text = itemName;
        gameObject.SetActive(true);
    }

    public void OnClickConfirm()
    {
        // A name made only of spaces trims to empty and is rejected below.
        string name = m_NameInput.text.Trim();
        if (string.IsNullOrEmpty(name))
        {
            CommonUI.Instance.BubbleTips.Push("Please input a name");
            return;
        }
        if (m_ConfirmAction != null)
        {
            m_ConfirmAction(name);
        }
        gameObject.SetActive(false);
    }

    public void OnClickCancel()
    {
        gameObject.SetActive(false);
    }
}
