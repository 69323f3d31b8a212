using UnityEngine;

// Stand-in for the bridge into the Android platform SDK (SDKManager, AutoUpdate, share, speech): the SDK is not
// here, so every call does nothing and returns nothing (no servers, no phone info, not signed in, nothing paid).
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
