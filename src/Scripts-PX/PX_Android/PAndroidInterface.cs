using UnityEngine;

// The game's calls into the Android platform SDK (through Unity's Java bridge); off Android they do nothing and return nothing.
public class PAndroidInterface
{
    private static bool IsAndroid
    {
        get { return Application.platform == RuntimePlatform.Android; }
    }

    public static void CallMethod(string className, string methodName, params object[] args)
    {
        if (IsAndroid)
        {
            using (AndroidJavaObject jo = new AndroidJavaObject(className))
            {
                jo.Call(methodName, args);
            }
        }
    }

    public static void CallMethod(AndroidJavaObject jo, string methodName, params object[] args)
    {
        if (IsAndroid && jo != null)
        {
            jo.Call(methodName, args);
        }
    }

    public static T CallMethod<T>(AndroidJavaObject jo, string methodName, params object[] args)
    {
        if (IsAndroid && jo != null)
        {
            return jo.Call<T>(methodName, args);
        }
        return default(T);
    }

    public static void CallStaticMethod(string className, string methodName, params object[] args)
    {
        if (IsAndroid)
        {
            using (AndroidJavaClass jc = new AndroidJavaClass(className))
            {
                jc.CallStatic(methodName, args);
            }
        }
    }

    public static T CallStaticMethod<T>(string className, string methodName, params object[] args)
    {
        if (IsAndroid)
        {
            using (AndroidJavaClass jc = new AndroidJavaClass(className))
            {
                return jc.CallStatic<T>(methodName, args);
            }
        }
        return default(T);
    }

    public static T GetStaticField<T>(string className, string fieldName)
    {
        if (IsAndroid)
        {
            using (AndroidJavaClass jc = new AndroidJavaClass(className))
            {
                return jc.GetStatic<T>(fieldName);
            }
        }
        return default(T);
    }
}
