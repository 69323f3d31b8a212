using System;
using System.Collections.Generic;
using StaticData;

// Texts by key from the ErrorCodeStaticData table (code = key, content = text with {0}.. places).
public class SystemTips
{
    private static Dictionary<string, string> s_Contents = null;
    private static List<string> s_LoadingKeys = null;
    private static Random s_Random = new Random();

    private static Dictionary<string, string> Contents
    {
        get
        {
            if (s_Contents == null || s_Contents.Count == 0)
            {
                s_Contents = new Dictionary<string, string>();
                s_LoadingKeys = new List<string>();
                foreach (ErrorCodeStaticData data in StaticDataVisitor.Instance.GetDataEnumerator<ErrorCodeStaticData>())
                {
                    if (data != null && !string.IsNullOrEmpty(data.code))
                    {
                        s_Contents[data.code] = data.content ?? string.Empty;
                        if (data.code.StartsWith("Loading_"))
                        {
                            s_LoadingKeys.Add(data.code);
                        }
                    }
                }
            }
            return s_Contents;
        }
    }

    public static string GetTipsContent(string key, params object[] args)
    {
        string content;
        if (key == null || !Contents.TryGetValue(key, out content))
        {
            return key ?? string.Empty;
        }
        if (args == null || args.Length == 0)
        {
            return content;
        }
        try
        {
            return string.Format(content, args);
        }
        catch (FormatException)
        {
            return content;
        }
    }

    public static string GetIntroContent(string key)
    {
        return GetTipsContent("Intro_" + key);
    }

    public static string GetLoadingContent()
    {
        if (Contents.Count == 0 || s_LoadingKeys.Count == 0)
        {
            return string.Empty;
        }
        return GetTipsContent(s_LoadingKeys[s_Random.Next(s_LoadingKeys.Count)]);
    }

    public static string GetInformationTip()
    {
        return GetTipsContent("Information");
    }
}
