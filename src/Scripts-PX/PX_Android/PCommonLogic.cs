/*
 * Bridges the game to the Android platform SDK through static calls. Most Send* methods forward
 * one PEventMessage value as an int to the SDK manager's SendUnityMessage. CallPlatformMethod
 * instead packs a method name and its string arguments into one array for the SDK's generic
 * invoke. Replies come back as strings: RegisterMessageCallback files each handler under its
 * method name with PT_ThirdNoticer. InitMessageCallBack registers the standing set of handlers,
 * while CaptureTexture registers its result handler on each call. StrPlatform must be set before
 * PlatformID is meaningful.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Protocols;

/// <summary>
/// 平台切换升级：该类在市场化场景升级的时候发生改变，内部的方法由于需要回调所以使用静态方法实现
/// </summary>
public class PCommonLogic
{
	//渠道ID
    private static EPID m_PlatformId;
    static string m_StrPlatform;

    //游戏平台标识
    public static EPID PlatformID
    {
        get
        {
            // Before StrPlatform is set, this is default(EPID), the enum's zero value.
            return m_PlatformId;
        }
    }

    public static string StrPlatform 
    {
        set 
        {
            m_StrPlatform = value;
            // The two literal names are matched exactly before the general lookup. Enum.IsDefined
            // is case-sensitive, so only an exact member name reaches Enum.Parse. Anything else,
            // such as a misspelled name, falls back to Internal with an error log.
            if (value == "Internal")
            {
                m_PlatformId = EPID.Internal;
            }
            else if (value == "MOMO")
            {
                m_PlatformId = EPID.MOMO;
            }
            else if (Enum.IsDefined(typeof(EPID), value))
            {
                m_PlatformId = (EPID)Enum.Parse(typeof(EPID), value, true);
            }
            else
            {
                Debug.LogError("the platfromid get from third is not exist:" + value + "  than we set platformid=EPID.Internal");
                m_PlatformId = EPID.Internal;
            }
        }
    }

	// 获取当前设备平台
	public static EDeviceOS CurDeviceOS
	{
		get
		{
			// Returns Android on every call; the PC assignment is overwritten.
			EDeviceOS eCurDevOS = EDeviceOS.PC;
			eCurDevOS = EDeviceOS.Android;
			return eCurDevOS;
		}
	}

    /// <summary>
    /// 发送显示登陆界面消息
    /// </summary>
    public static void SendLoginMessage()
    {
        SendPlatformMessage(PEventMessage.Login);
    }

	public static void SendPaymentMessage(){
		SendPlatformMessage( PEventMessage.Payment);
	}

    /// <summary>
    /// 发送用户中心的消息
    /// </summary>
    public static void SendUserCenterMessage()
    {
        SendPlatformMessage(PEventMessage.UserCenter);
    }

    /// <summary>
    /// 发送退出登录的消息，第三方平台没有退出处理时执行回调
    /// </summary>
    public static void SendLoginOutMessage(PCallback cb)
    {
        bool hasThirdExit = false;
        // Asks the SDK whether it handles exit itself; cb runs only when it doesn't, so when the
        // platform has its own exit the callback is not invoked here.
        hasThirdExit = PAndroidInterface.CallStaticMethod<bool>("com.ixlefen.common.inface.SDKManager", "hasThirdExit");
        if (!hasThirdExit && cb != null)
        {
            cb();
        }
    }
	
	///发起绑定账号
	public static void SendBindAccountMessage()
	{
		SendPlatformMessage( PEventMessage.BindAccount );
	}

    public static void SendSwitchAccountMessage()
    {
        SendPlatformMessage(PEventMessage.SwitchAccount);
    }
	
	/// 发起分享（邀请好友
	public static void SendInviteFriendMessage()
	{
		SendPlatformMessage( PEventMessage.InviteFriend );
	}
	
	/// 进入游戏（只针对N多平台调用一次
	public static void SendEnterWorldMessage()
	{
		SendPlatformMessage( PEventMessage.EnterWorld );
	}
	
	/// 退出游戏（只针对N多平台调用一次
	public static void SendExitWorldMessage()
	{
		SendPlatformMessage( PEventMessage.ExitWorld );
	}
	
	/// 通知SDK游戏官方客服现在不可用请使用客服平台
	public static void SendContactUsMessage()
	{
		SendPlatformMessage( PEventMessage.ContactUs );
	}

    /// 发文聊天室（只针对N多平台调用一次
    public static void SendMatchMessage()
    {
        SendPlatformMessage(PEventMessage.Match);
    }

    /// 发送公告
    public static void SendAnnouncementMessage()
    {
        SendPlatformMessage(PEventMessage.Announcement);
    }

    /// 通知SDK开启积分墙功能
    public static void SendIntegralWallMessage()
    {
        SendPlatformMessage(PEventMessage.IntegralWall);
    }

    /// 通知SDK开启防沉迷系统功能
    public static void SendAntiAddictionMessage()
    {
        SendPlatformMessage(PEventMessage.AntiAddiction);
    }

    //通知SDK开启VIP界面
    public static void SendVIPMessage()
    {
        SendPlatformMessage(PEventMessage.VIP);
    }

    /// 通知SDK查看上传头像审核结果
    public static void SendUploadPhotoMessage()
    {
        SendPlatformMessage(PEventMessage.UploadPhotoNotice);
    }

    /// 调用平台分享功能
    public static void SendShareMessage()
    {
        SendPlatformMessage(PEventMessage.Share);
    }

    /// <summary>
    /// <para>发送当前玩家的人物属性给sdk</para>
    /// <para>该接口目前是0003有效</para>
    /// <para>请务必在游戏载入后/切换服务器后尽可能及时地更新SDK中玩家属性信息</para>
    /// </summary>
    /// <param name="userInfo">要传递的用户信息</param>
    public static void SendUserInfoMessage(PUserInfo userInfo)
    {
        // A null info or an empty ToString result is logged and nothing is sent; otherwise the
        // string goes to the SDK's setUserInfo through CallPlatformMethod.
        if (null == userInfo)
        {
            Debug.LogError("Platform SetUserInfo error, PUserInfo can not be null.");
            return;
        }
        string strMessage = userInfo.ToString();
        if (!String.IsNullOrEmpty(strMessage))
        {
            CallPlatformMethod("setUserInfo", strMessage);
        }
        else
        {
            Debug.LogError("Platform SetUserInfo error, Param can not be null.");
        }
    }

	/// <summary>
	/// 向安卓平台发送消息
	/// </summary>
	/// <param name="nWhat"></param>
    public static void SendPlatformMessage(PEventMessage nWhat)
	{
        // The enum is passed as its int value, so reordering PEventMessage changes what the SDK
        // receives.
        PAndroidInterface.CallStaticMethod("com.ixlefen.common.inface.SDKManager", "SendUnityMessage", (int)nWhat);
	}

	//安卓平台需要处理的方法
	public static void CallPlatformMethod( string methodName, params string[] args)
	{
        // Builds {methodName, arg1, arg2, ...}; for example ("getMomoInfo", "42") becomes
        // {"getMomoInfo", "42"}. Wrapping the array in object[] keeps a params object[] parameter
        // from spreading it into separate arguments.
        int nLength = 1;
        if (null != args) nLength += args.Length;
        string[] strObjs = new string[nLength];
        strObjs[0] = methodName;
        for (int i = 0; i < args.Length; i++)
            strObjs[i + 1] = args[i];
        PAndroidInterface.CallStaticMethod("com.ixlefen.common.inface.SDKManager", "invoke", new object[] { strObjs });
	}

    public static string CallPlatformMethodString(string methodName, params string[] args)
    {
        string returnString = string.Empty;

        int nLength = 1;
        if (null != args) nLength += args.Length;
        string[] strObjs = new string[nLength];
        strObjs[0] = methodName;
        for (int i = 0; i < args.Length; i++)
            strObjs[i + 1] = args[i];

        return returnString;
    }

	/// <summary>
	/// 获取Android平台手机sd卡根目录
	/// 动态加载资源目录，增加支持多机型处理
	/// </summary>
	public static string GetAndroidSDCardDir()
	{
		string strAndroidSDCardPath = null;

        // The using block disposes the Java object reference once its path string has been read.
        using (AndroidJavaObject androidjo = PAndroidInterface.CallStaticMethod<AndroidJavaObject>("android.os.Environment", "getExternalStorageDirectory"))
		{
			strAndroidSDCardPath = PAndroidInterface.CallMethod<String>(androidjo,"toString");
		}

		return strAndroidSDCardPath;
	}

	#region 开始Android号专用

	/// <summary>
	/// 获取Android平台手机sd卡根目录
	/// 开始Android号专用
	/// </summary>
	/// <returns></returns>
	public static string GetStorageDir()
	{
		string strAndroidSDCardPath = "mnt/sdcard";
        // The "mnt/sdcard" value is replaced by whatever the update class's getSDPath returns.
        strAndroidSDCardPath = PAndroidInterface.CallStaticMethod<String>("com.ixlefen.autoupdate.AutoUpdate", "getSDPath");

		return strAndroidSDCardPath;
	}

	#endregion

	/// <summary>
	/// Show tips by Toast
	/// </summary>
	/// <param name="tips"></param>
	public static void ShowToast( string tips )
	{
		using(AndroidJavaObject activity = PAndroidInterface.GetStaticField<AndroidJavaObject>("com.unity3d.player.UnityPlayer","currentActivity"))
		{
			PAndroidInterface.CallMethod(activity, "showToast", tips);
		}
	}

    private static void CaptureTexture(PCallback<string> OnCaptureTextureResult, int type, string savePath, Vector2 aspetRatio, Vector2 clipOriSize, List<PhotoTargetInfo> list)
    {
        // The result handler is registered before the request goes out, so the reply, keyed by the
        // handler's method name, has a receiver.
        RegisterMessageCallback(OnCaptureTextureResult);

        string photoInfoStr = string.Empty;
        // Serialized with MiniJSON into one string such as
        // {"type":1,"savePath":...,"aspetRatioX":10,...,"photolist":[{"photoName":...,"widthPixel":...,"heightPixel":...}]}.
        // These key spellings are what the activity's captureTexture receives.
        Hashtable paramMap = new Hashtable();
        paramMap.Add("type", type);
        paramMap.Add("savePath", savePath);
        paramMap.Add("aspetRatioX", aspetRatio.x);
        paramMap.Add("aspetRatioY", aspetRatio.y);
        paramMap.Add("clipwidth", clipOriSize.x);
        paramMap.Add("clipheight", clipOriSize.y);

        ArrayList arrayList = new ArrayList();

        for (int i = 0; i < list.Count; i++)
        {
            Hashtable arrayItemMap = new Hashtable();
            arrayItemMap.Add("photoName", list[i].PhotoName);
            arrayItemMap.Add("widthPixel", list[i].PhotoSize.x);
            arrayItemMap.Add("heightPixel", list[i].PhotoSize.y);
            arrayList.Add(arrayItemMap);
        }
        paramMap.Add("photolist", arrayList);

        photoInfoStr = MiniJSON.jsonEncode(paramMap);
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("captureTexture", photoInfoStr);
            }
        }
    }

    public static void CaptureTexture(PCallback<string> OnCaptureTextureResult, ECaptureType type, List<PhotoTargetInfo> list)
    {
        // The folder is created if needed and then cleared by ReleasePhotoDir before the request
        // is sent.
        string savePath = GlobalDefine.AppDir + GlobalDefine.s_PhotoThirdMidDir + "/";
        if (!Directory.Exists(savePath)) Directory.CreateDirectory(savePath);

        //清空该文件夹下的所有图片
        PhotoFtpLoader.ReleasePhotoDir(savePath, true);

        // Fixed values: a 10:10 aspect ratio and a 300x300 clip size, sent as aspetRatioX/Y and
        // clipwidth/clipheight.
        Vector2 aspetRatio = Vector2.one * 10;
        Vector2 clipOriSize = Vector2.one * 300;
        CaptureTexture(OnCaptureTextureResult, (int)type, savePath, aspetRatio, clipOriSize, list);
    }

    /// <summary>
    /// 获得游戏中玩家详细信息（第三方平台）
    /// </summary>
    /// <param name="momoUseId"></param>
    public static void GetMMPlayerInfo(string momoUseId)
    {
        CallPlatformMethod("getMomoInfo",momoUseId);
    }

    /// <summary>
    /// 获得自己的mm 信息
    /// </summary>
    public static void GetSelfMMInfo()
    {
        CallPlatformMethod("getUserInfo");
    }

    public static void InitMessageCallBack()
    {
        // Each handler is keyed by its method name, so renaming one changes the key under which
        // platform replies find it.
        RegisterMessageCallback(new PCallback<string>(LoginLogic.loginLogic.OnGetMMUserInfo));//收到墨墨的信息回调
        RegisterMessageCallback(new PCallback<string>(OnGetMMPlayerInfo));
        RegisterMessageCallback(new PCallback<string>(ShareLogic.Instance.OnGetShareResultCallBack));//处理分享的结果
        RegisterMessageCallback(new PCallback<string>(ShareLogic.Instance.OnInviteSuccess));
        RegisterMessageCallback(new PCallback<string>(CommonLogic.Instance.OnGetProductList));//得到现金商品
        RegisterMessageCallback(new PCallback<string>(OnResume));
        RegisterMessageCallback(new PCallback<string>(OnPause));
        RegisterMessageCallback(new PCallback<string>(CommonLogic.Instance.IOSPayFailed));
    }

    public static void OnGetMMPlayerInfo(string msg)
    {
        // Parses the reply into an MMInfo and broadcasts it to the UI as L2U_OnGetMMPlayerInfo.
        MMInfo mmInfo = new MMInfo();
        mmInfo.Serialize(msg);
        EventManager.BroadcastL2UEvent<MMInfo>("L2U_OnGetMMPlayerInfo", mmInfo);
    }

    public static void OnResume(string msg)
    {
        Debug.Log("==OnResume  : " + msg);
        int _flag;
        // A numeric msg maps 0 to false and any other value to true; for example "1" broadcasts
        // P2U_GameResume with true. Non-numeric text broadcasts nothing.
        bool _result = Int32.TryParse(msg, out _flag);
        if (_result)
        {
            EventManager.BroadcastP2UEvent<bool>("P2U_GameResume", _flag == 0 ? false : true);
        }
    }

    public static void OnPause(string msg)
    {
        EventManager.BroadcastP2UEvent("P2U_GamePause");
    }

    public static void RegisterMessageCallback(PCallback<string> cb)
    {
        if (null != cb)
        {
            // The key is the delegate's method name only; for example OnResume registers as
            // "OnResume", and the declaring class isn't part of it.
            string msgKey = cb.Method.Name;
            Debug.Log("messageKey:888 " + msgKey);
            PT_ThirdNoticer.RegisterMessageCallback(msgKey, cb);
        }
    }

    public static void RemoveAllMessageCallback()
    {
        PT_ThirdNoticer.RemoveAllMessageCallback();
    }
}

/// <summary>
/// One requested photo: its name and pixel size become photoName, widthPixel and heightPixel in
/// CaptureTexture's photolist.
/// </summary>
public class PhotoTargetInfo
{
    public string PhotoName { get; set; }
    public Vector2 PhotoSize { get; set; }
}
