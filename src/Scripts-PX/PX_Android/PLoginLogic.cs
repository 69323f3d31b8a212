using UnityEngine;
using Protocols;
using System.Collections;

public class PLoginLogic
{
    public static string GetServerInfo()
    {
        string serverInfo = string.Empty;
        using (AndroidJavaObject jo = PAndroidInterface.GetStaticField<AndroidJavaObject>("com.unity3d.player.UnityPlayer", "currentActivity"))
        {
            serverInfo = PAndroidInterface.CallMethod<string>(jo, "getServers");
        }
        return serverInfo;
    }

    public static PPhoneInfo GetPhotoInfo()
    {
        PPhoneInfo phoneInfo = new PPhoneInfo();
        string photoInfoStr = string.Empty;
        using (AndroidJavaObject jo = PAndroidInterface.GetStaticField<AndroidJavaObject>("com.unity3d.player.UnityPlayer", "currentActivity"))
        {
            photoInfoStr = PAndroidInterface.CallMethod<string>(jo, "getPhoneInfo");
        }
        Debug.Log("========GetPhotoInfo:"+photoInfoStr);
        phoneInfo.Serialize(photoInfoStr);
        return phoneInfo;
    }
}


public class PPhoneInfo
{
    public string PhoneModelName { get; set; }
    public string PhoneReleaseVersion { get; set; }
    public string ChannelName { get; set; }

    public void Serialize(string photoInfostr)
    {
        Hashtable paramMap = MiniJSON.jsonDecode(photoInfostr) as Hashtable;

        if (null == paramMap) { Debug.LogError("have not get phoneInfo:" + photoInfostr); return; }

        if(paramMap.ContainsKey("model"))
            PhoneModelName = paramMap["model"] as string ?? string.Empty;
        else
        {
            Debug.LogError("have not get model name:" + photoInfostr);
        }

        if(paramMap.ContainsKey("release"))
            PhoneReleaseVersion = paramMap["release"] as string ?? string.Empty;
        else
        {
            Debug.LogError("have not get release version:" + photoInfostr);
        }

        if (paramMap.ContainsKey("channel"))
            ChannelName = paramMap["channel"] as string ?? string.Empty;
        else
        {
            Debug.LogError("have not get channel name:" + photoInfostr);
        }
    }
}
