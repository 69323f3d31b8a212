/*
 * Account registration panel that takes the place of the login UI: PrepareReg clears the three
 * inputs and swaps the login UI out for this panel, and OnBack swaps them back. OnRegister stops
 * at the first failed check with a tip: an empty account, an empty password, or a confirmation
 * that differs. Otherwise it sends a create-account request with the platform id and waits for the
 * response.
 */
using Protocols;
using UnityEngine;
using UnityEngine.UI;

public class RegisterControl : MonoBehaviour
{
    [SerializeField]
    private InputField m_InputAccount;
    [SerializeField]
    private InputField m_InputPassword;
    [SerializeField]
    private InputField m_InputConfirmPassword;
    [SerializeField]
    private GameObject m_LoginUI;

    public void PrepareReg()
    {
        m_InputAccount.text = string.Empty;
        m_InputPassword.text = string.Empty;
        m_InputConfirmPassword.text = string.Empty;
        m_LoginUI.SetActive(false);
        gameObject.SetActive(true);
    }

    public void OnRegister()
    {
        if (m_InputAccount.text.Length == 0)
        {
            CommonUI.Instance.TipsBox.ShowOKTipsBox(new TipsBoxContent(SystemTips.GetTipsContent("Login_MainEmptyAcc")));
            return;
        }
        if (m_InputPassword.text.Length == 0)
        {
            CommonUI.Instance.TipsBox.ShowOKTipsBox(new TipsBoxContent(SystemTips.GetTipsContent("Login_MainEmptyPwd")));
            return;
        }
        // The comparison is exact and case-sensitive; the confirmation text itself is never sent.
        if (m_InputPassword.text != m_InputConfirmPassword.text)
        {
            CommonUI.Instance.TipsBox.ShowOKTipsBox(new TipsBoxContent("The two passwords do not match"));
            return;
        }
        CreateAccountReq req = new CreateAccountReq();
        req.account = m_InputAccount.text;
        req.password = m_InputPassword.text;
        req.platformType = (ushort)PCommonLogic.PlatformID;
        ClientNet.SendMessage(req);
        NetWaitControl.StartWaiting(ProtoID.CMD_LOGIN_CREATE_ACCOUNT_RSP);
    }

    public void OnBack()
    {
        gameObject.SetActive(false);
        m_LoginUI.SetActive(true);
    }
}
