/*
 * Both methods share through one Java sharePhoto method: WeChat passes only the file path, and
 * microblog adds content, platform and a UI flag defaulting to "0".
 */
using UnityEngine;
using Protocols;

public class PShareLogic
{
    public static void Share2MicroBlog(string filePath, string shareContent, string platform, string shareuiFlag = "0")
    {
        PAndroidInterface.CallMethod("com.ixlefen.share.IxlefenShareWeiBoInterface", "sharePhoto", filePath, shareContent, platform, shareuiFlag);
    }

    public static void Share2WeChat(string filePath)
    {
        PAndroidInterface.CallMethod("com.ixlefen.share.IxlefenShareWeiBoInterface", "sharePhoto", filePath);
    }
}
