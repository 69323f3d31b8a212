/*
 * Drives the login panel. It restores saved credentials and remember toggles from PlayerSetting,
 * checks that the typed account and password are not empty, and sends a UserLoginReq through
 * ClientNet. After sending, it opens a wait box keyed to the login response. The register
 * sub-panel is hidden on awake and opened through OnSignIn. A create-account response event feeds
 * straight into the same kind of login request, and a login-failed event clears both fields.
 * Listeners exist only between OnDoEnable and OnDoDisable, and a guest path sends GuestLoginReq
 * after a confirmation box.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoginControl : UIWindow
{
	[SerializeField]
	private InputField m_InputAccount;
	[SerializeField]
	private InputField m_InputPassword;
	[SerializeField]
	private Toggle m_ToggleSaveAccount;
	[SerializeField]
	private Toggle m_ToggleSavePW;
	[SerializeField]
	private RegisterControl m_RegisterUI; // 注册界面
	[SerializeField]
	private GameObject m_LoginUI;         // 登录界面
	[SerializeField]
	private GameObject m_QuickLoginBtn;   // 游客直接登录按钮

	protected override void OnDoAwake()
	{
		ShowLoinUI();
		// Keeps this window and its field values alive across scene loads.
		DontDestroyOnLoad(gameObject);
		InitToggleState();
		_InitAcc();

		// 只有内测版本直接登录按钮才会开启
		if (PCommonLogic.PlatformID == Protocols.EPID.Internal)
		{
			m_QuickLoginBtn.gameObject.SetActive(true);
		}
		else
		{
			m_QuickLoginBtn.SetActive(false);
		}
	}

	#region 生命周期
	protected override void OnDoEnable()
	{
		EventManager.AddL2UEventListener("L2U_Login_UserLoginFailed", OnHandleLoginFailed);
		EventManager.AddL2UEventListener<string, string, ushort>("L2U_Login_CreateAccountRsp", OnHandleCreateAccountRsp);
	}

	protected override void OnDoDisable()
	{
		EventManager.RemoveL2UEventListener("L2U_Login_UserLoginFailed", OnHandleLoginFailed);
		EventManager.RemoveL2UEventListener<string, string, ushort>("L2U_Login_CreateAccountRsp", OnHandleCreateAccountRsp);
	}
	#endregion

	#region 自动注册
	public void OnCreateAccountRandom()
	{
	}
	#endregion

	#region 
	/// <summary>
	/// Logs in right after an account is created. It uses the account, password and platform type
	/// carried by the event instead of the input fields. It also sets puid to the account name,
	/// which OnLogin leaves unset. A missing PhoneInfo yields empty model and channel names.
	/// </summary>
	private void OnHandleCreateAccountRsp(string account, string pwd, ushort platformType)
	{
		var info = LoginLogic.loginLogic.PhoneInfo;
		Protocols.UserLoginReq req = new Protocols.UserLoginReq();
		req.account = account;
		req.password = pwd;
		req.platformType = platformType;
		req.puid = account;
		req.os = PCommonLogic.CurDeviceOS;

		req.PhoneModelName = info != null ? info.PhoneModelName : string.Empty;
		req.ChannelName = info != null ? info.ChannelName : string.Empty;

		ClientNet.SendMessage(req);

		// 打开等待提示框
		NetWaitControl.StartWaiting(Protocols.ProtoID.CMD_LOGIN_USERLOGIN_RSP);
	}
	#endregion

	#region 登录
	private void OnHandleLoginFailed()
	{
		m_InputAccount.text = string.Empty;
		m_InputPassword.text = string.Empty;
	}

	private void InitToggleState()
	{
		m_ToggleSaveAccount.isOn = PlayerSetting.RemeberAccount;
		m_ToggleSavePW.isOn = PlayerSetting.RemeberPwd; 
	}

	/// <summary>
	/// 打开注册界面
	/// </summary>
	public void OnSignIn()
	{
		m_RegisterUI.PrepareReg();
	}

	/// <summary>
	/// 登录
	/// </summary>
	public void OnLogin()
	{
		// The account is checked before the password, so when both are empty only the
		// empty-account tip is shown.
		if (m_InputAccount.text.Length > 0)
		{
			if (m_InputPassword.text.Length > 0)
			{
				// The typed credentials are handed to LoginLogic before the request goes out.
				LoginLogic.loginLogic.RemeberTempAcc(m_InputAccount.text, m_InputPassword.text);

				var info = LoginLogic.loginLogic.PhoneInfo;
				Protocols.UserLoginReq req = new Protocols.UserLoginReq();
				req.account = m_InputAccount.text;
				req.password = m_InputPassword.text;
				req.platformType = (ushort)PCommonLogic.PlatformID;
				req.os = PCommonLogic.CurDeviceOS;

				req.ChannelName = info != null ? info.ChannelName : string.Empty;
				req.PhoneModelName = info != null ? info.PhoneModelName : string.Empty;
				ClientNet.SendMessage(req);

				// 打开等待提示框
				NetWaitControl.StartWaiting(Protocols.ProtoID.CMD_LOGIN_USERLOGIN_RSP);
			}
			else
			{
				CommonUI.Instance.TipsBox.ShowOKTipsBox(new TipsBoxContent(SystemTips.GetTipsContent("Login_MainEmptyPwd")));
			}
		}
		else
		{
			CommonUI.Instance.TipsBox.ShowOKTipsBox(new TipsBoxContent(SystemTips.GetTipsContent("Login_MainEmptyAcc")));
		}
	}

	public void ShowLoinUI()
	{
		m_RegisterUI.gameObject.SetActive(false);
		m_LoginUI.SetActive(true);
	}

	private void _InitAcc()
	{
		// LoginLogic always receives the saved credentials, while the input fields are filled only
		// when the matching remember flag is set. For example, RemeberAccount true and RemeberPwd
		// false shows the account with an empty password box.
		LoginLogic.loginLogic.StrAccount = PlayerSetting.Account;
		LoginLogic.loginLogic.StrPwd = PlayerSetting.AccountPwd;

		m_InputAccount.text = PlayerSetting.RemeberAccount ? PlayerSetting.Account : string.Empty;
		m_InputPassword.text = PlayerSetting.RemeberPwd ? PlayerSetting.AccountPwd : string.Empty;
	}

	/// <summary>
	/// 记录账号密码的 toggle
	/// </summary>
	public void OnChangeRemeberAccountState(bool bRemember)
	{
		// Writes the flag at once; InitToggleState and _InitAcc read it again on the next awake.
		PlayerSetting.RemeberAccount = bRemember;
	}

	public void OnChangeRemeberPwdState(bool bRemember)
	{
		PlayerSetting.RemeberPwd = bRemember;
	}
	#endregion
	
	#region 游客直接登录
	public void OnClickQuickLogic()
	{
		// Only asks for confirmation; OnClickOk sends the guest request when the player accepts.
		CommonUI.Instance.TipsBox.ShowYesNoTipsBox(new TipsBoxContent(SystemTips.GetTipsContent("LoginIn_Tourist")), OnClickOk);
	}
	private void OnClickOk()
	{
		Protocols.GuestLoginReq msg = new Protocols.GuestLoginReq();
		ClientNet.SendMessage(msg);
	}
	#endregion
}
