/*
 * Oath-edit popup. On confirm it passes the input text unchanged to the stored callback, with no
 * check, so an empty oath is accepted; cancel only hides it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ModifyOathView : MonoBehaviour
{
    [SerializeField]
    private InputField m_OathInput;

    private Action<string> m_ConfirmAction;

    public void ShowView(string curOath, Action<string> confirmAction)
    {
        m_ConfirmAction = confirmAction;
        m_OathInput.text = curOath;
        gameObject.SetActive(true);
    }

    public void OnClickConfirm()
    {
        if (m_ConfirmAction != null)
        {
            m_ConfirmAction(m_OathInput.text);
        }
        gameObject.SetActive(false);
    }

    public void OnClickCancel()
    {
        gameObject.SetActive(false);
    }
}
