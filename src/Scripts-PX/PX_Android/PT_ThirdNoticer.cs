using System.Collections.Generic;

// Keeps the callbacks that the platform SDK's messages are handed to, by message name.
public class PT_ThirdNoticer
{
    private static Dictionary<string, PCallback<string>> s_MessageCallbacks = new Dictionary<string, PCallback<string>>();

    public static void RegisterMessageCallback(string msgKey, PCallback<string> cb)
    {
        s_MessageCallbacks[msgKey] = cb;
    }

    public static void RemoveAllMessageCallback()
    {
        s_MessageCallbacks.Clear();
    }

    // The SDK's side: a message it sends back is handed to the callback registered under its name.
    public static void Notify(string msgKey, string msg)
    {
        PCallback<string> cb;
        if (s_MessageCallbacks.TryGetValue(msgKey, out cb))
        {
            cb(msg);
        }
    }
}
