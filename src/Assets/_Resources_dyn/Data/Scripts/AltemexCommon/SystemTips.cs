/*
 * Looks up display texts by key and formats them. GetTipsContent scans the table for a matching
 * code and falls back to the key itself; the intro and information helpers call it with fixed
 * keys, and GetLoadingContent makes its own scan.
 */
using System;
using System.Collections.Generic;
using StaticData;

// Texts by key from the ErrorCodeStaticData table (code = key, content = text with {0}.. places), read through
// StaticDataVisitor each time so that rows the server expands at login count too.
public class SystemTips
{
    private static Random s_Random = new Random();

    private static string FindContent(string key)
    {
        // Linear scan on every call; when codes repeat, the first matching row wins. Null means
        // not found, which is distinct from a row with empty content.
        foreach (ErrorCodeStaticData data in StaticDataVisitor.Instance.GetDataEnumerator<ErrorCodeStaticData>())
        {
            if (data != null && data.code == key)
            {
                return data.content ?? string.Empty;
            }
        }
        return null;
    }

    public static string GetTipsContent(string key, params object[] args)
    {
        string content = key != null ? FindContent(key) : null;
        if (content == null)
        {
            // An unknown key is shown as the key text itself, and a null key as an empty string.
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
        List<string> loadingTips = new List<string>();
        foreach (ErrorCodeStaticData data in StaticDataVisitor.Instance.GetDataEnumerator<ErrorCodeStaticData>())
        {
            if (data != null && data.code != null && data.code.StartsWith("Loading_"))
            {
                loadingTips.Add(data.content ?? string.Empty);
            }
        }
        // Picks one Loading_ row at random on each call; with no such rows, the result is an empty
        // string.
        return loadingTips.Count > 0 ? loadingTips[s_Random.Next(loadingTips.Count)] : string.Empty;
    }

    public static string GetInformationTip()
    {
        return GetTipsContent("Information");
    }
}
