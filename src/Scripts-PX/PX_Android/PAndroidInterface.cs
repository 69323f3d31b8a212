using UnityEngine;

// Stand-in for the bridge into the Android platform SDK (SDKManager, AutoUpdate, share, speech): the SDK is not
// here, so every call does nothing and returns nothing (no servers, no phone info, not signed in, nothing paid),
// but for a switch of account, where the platform signs out and answers through the game's logout callback.
public class PAndroidInterface
{
    public static void CallMethod(string className, string methodName, params object[] args)
    {
    }

    public static void CallMethod(AndroidJavaObject jo, string methodName, params object[] args)
    {
    }

    public static T CallMethod<T>(AndroidJavaObject jo, string methodName, params object[] args)
    {
        return default(T);
    }

    public static void CallStaticMethod(string className, string methodName, params object[] args)
    {
        if (methodName == "SendUnityMessage" && Equals(args[0], (int)PEventMessage.SwitchAccount))
        {
            GameMain.maingame.SendMessage("OnMessageLogout", string.Empty);
        }
    }

    public static T CallStaticMethod<T>(string className, string methodName, params object[] args)
    {
        return default(T);
    }

    public static T GetStaticField<T>(string className, string fieldName)
    {
        return default(T);
    }
}
