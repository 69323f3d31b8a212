/*
 * Reads login-time data from the current Unity activity: the server list as a raw string, and
 * device details as JSON. PPhoneInfo.Serialize turns that JSON into model, release and channel
 * properties.
 */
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
            // Returned unparsed; the caller gets whatever string the activity's getServers
            // produces.
            serverInfo = PAndroidInterface.CallMethod<string>(jo, "getServers");
        }
        return serverInfo;
    }

    public static PPhoneInfo GetPhoneInfo()
    {
        PPhoneInfo phoneInfo = new PPhoneInfo();
        string phoneInfoStr = string.Empty;
        using (AndroidJavaObject jo = PAndroidInterface.GetStaticField<AndroidJavaObject>("com.unity3d.player.UnityPlayer", "currentActivity"))
        {
            phoneInfoStr = PAndroidInterface.CallMethod<string>(jo, "getPhoneInfo");
        }
        Debug.Log("========GetPhoneInfo:"+phoneInfoStr);
        phoneInfo.Serialize(phoneInfoStr);
        return phoneInfo;
    }
}


public class PPhoneInfo
{
    public string PhoneModelName { get; set; }
    public string PhoneReleaseVersion { get; set; }
    public string ChannelName { get; set; }

    public void Serialize(string phoneInfoStr)
    {
        // A reply that doesn't decode to a JSON object is logged and leaves every property unset.
        Hashtable paramMap = MiniJSON.jsonDecode(phoneInfoStr) as Hashtable;

        if (null == paramMap) { Debug.LogError("have not get phoneInfo:" + phoneInfoStr); return; }

        // Each key is optional: a missing key is logged and leaves its property unchanged, while a
        // present non-string value becomes an empty string.
        if(paramMap.ContainsKey("model"))
            PhoneModelName = paramMap["model"] as string ?? string.Empty;
        else
        {
            Debug.LogError("have not get model name:" + phoneInfoStr);
        }

        if(paramMap.ContainsKey("release"))
            PhoneReleaseVersion = paramMap["release"] as string ?? string.Empty;
        else
        {
            Debug.LogError("have not get release version:" + phoneInfoStr);
        }

        if (paramMap.ContainsKey("channel"))
            ChannelName = paramMap["channel"] as string ?? string.Empty;
        else
        {
            Debug.LogError("have not get channel name:" + phoneInfoStr);
        }
    }
}
