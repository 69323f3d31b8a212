/*
 * Keeps the login choices as key=value lines in one text file. The file is read once into a static
 * dictionary on first access and rewritten whole on every change.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

// What the player chose on this device, kept in PlayerSetting.txt under Application.persistentDataPath.
public class PlayerSetting
{
    /// <summary>
    /// Null until the first get or set. Load fills it only once, so later edits to the file by
    /// anything else are not seen.
    /// </summary>
    private static Dictionary<string, string> s_Values = null;

    public static string Account
    {
        get { return GetValue("Account", string.Empty); }
        set { SetValue("Account", value); }
    }

    public static string AccountPwd
    {
        get { return GetValue("AccountPwd", string.Empty); }
        set { SetValue("AccountPwd", value); }
    }

    public static bool RemeberAccount
    {
        // With the key absent, account remembering defaults to on and password remembering to off.
        get { return GetValue("RemeberAccount", "1") == "1"; }
        set { SetValue("RemeberAccount", value ? "1" : "0"); }
    }

    public static bool RemeberPwd
    {
        get { return GetValue("RemeberPwd", "0") == "1"; }
        set { SetValue("RemeberPwd", value ? "1" : "0"); }
    }

    public static int LastServerIdFirst
    {
        // -1 when never set. int.Parse throws if the stored text is not a number.
        get { return int.Parse(GetValue("LastServerIdFirst", "-1")); }
        set { SetValue("LastServerIdFirst", value.ToString()); }
    }

    public static int LastServerIdSecond
    {
        get { return int.Parse(GetValue("LastServerIdSecond", "-1")); }
        set { SetValue("LastServerIdSecond", value.ToString()); }
    }

    private static string FilePath
    {
        get { return Application.persistentDataPath + "/PlayerSetting.txt"; }
    }

    private static string GetValue(string key, string defaultValue)
    {
        Load();
        string value;
        return s_Values.TryGetValue(key, out value) ? value : defaultValue;
    }

    private static void SetValue(string key, string value)
    {
        Load();
        // Line breaks are stripped because each entry must stay on one line. A value containing a
        // newline would otherwise split into a second, bogus line.
        s_Values[key] = (value ?? string.Empty).Replace("\n", string.Empty).Replace("\r", string.Empty);
        List<string> lines = new List<string>();
        foreach (var pair in s_Values)
        {
            lines.Add(pair.Key + "=" + pair.Value);
        }
        Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
        // Every set writes all entries, not only the changed one.
        File.WriteAllLines(FilePath, lines);
        if (!OperatingSystem.IsWindows())
        {
            // it may hold the remembered password: readable by this user alone
            File.SetUnixFileMode(FilePath, UnixFileMode.UserRead | UnixFileMode.UserWrite);
        }
    }

    private static void Load()
    {
        if (s_Values != null)
        {
            return;
        }
        s_Values = new Dictionary<string, string>();
        if (File.Exists(FilePath))
        {
            foreach (string line in File.ReadAllLines(FilePath))
            {
                // Lines are split at the first '=', so a value may contain '=' ("Account=a=b"
                // gives a=b) but a key may not. Lines with nothing before '=' are skipped.
                int index = line.IndexOf('=');
                if (index > 0)
                {
                    s_Values[line.Substring(0, index)] = line.Substring(index + 1);
                }
            }
        }
    }
}
