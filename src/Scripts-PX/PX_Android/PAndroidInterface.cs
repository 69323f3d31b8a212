using UnityEngine;

// The game's bridge to the phone platform's SDK (SDKManager, AutoUpdate, share, speech): each call reaches the Java
// class named through Unity's bridge (AndroidJavaClass, AndroidJavaObject), and the platform answers from there.
public class PAndroidInterface
{
    public static void CallMethod(string className, string methodName, params object[] args)
    {
        using (AndroidJavaObject jo = new AndroidJavaObject(className))
        {
            jo.Call(methodName, args);
        }
    }

    public static void CallMethod(AndroidJavaObject jo, string methodName, params object[] args)
    {
        jo.Call(methodName, args);
    }

    public static T CallMethod<T>(AndroidJavaObject jo, string methodName, params object[] args)
    {
        return jo.Call<T>(methodName, args);
    }

    public static void CallStaticMethod(string className, string methodName, params object[] args)
    {
        using (AndroidJavaClass jc = new AndroidJavaClass(className))
        {
            jc.CallStatic(methodName, args);
        }
    }

    public static T CallStaticMethod<T>(string className, string methodName, params object[] args)
    {
        using (AndroidJavaClass jc = new AndroidJavaClass(className))
        {
            return jc.CallStatic<T>(methodName, args);
        }
    }

    public static T GetStaticField<T>(string className, string fieldName)
    {
        using (AndroidJavaClass jc = new AndroidJavaClass(className))
        {
            return jc.GetStatic<T>(fieldName);
        }
    }
}
