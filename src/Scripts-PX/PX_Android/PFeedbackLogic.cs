/*
 * Opens the current Unity activity's showFeedBackDialog with the given account and server IDs,
 * disposing the activity reference afterwards.
 */
using UnityEngine;
using Protocols;

public class PFeedbackLogic
{
    public static void ShowFeedback(string accountId, string serverId)
    {
        using (AndroidJavaObject jo = PAndroidInterface.GetStaticField<AndroidJavaObject>("com.unity3d.player.UnityPlayer", "currentActivity"))
        {
            PAndroidInterface.CallMethod(jo, "showFeedBackDialog",accountId, serverId);
        }
    }
}
