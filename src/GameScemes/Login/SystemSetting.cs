/*
 * Reads gate port, heartbeat rate, platform and server list from a JSON file once, on the first
 * getter call. Anything missing keeps its built-in default: port 10000, rate 30, the internal
 * platform, an empty list. A missing or malformed file is logged and not read again.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

// The client's own settings, read from Config/SystemSetting.json beside the game.
public class SystemSetting
{
    private static bool s_Loaded = false;
    private static int s_GatePort = 10000;
    private static int s_HeartRate = 30;
    private static string s_Platform = Protocols.EPID.Internal.ToString();
    private static List<ServerInfo> s_ServerList = new List<ServerInfo>();

    public static int GatePort
    {
        get { Load(); return s_GatePort; }
    }

    public static int HeartRate
    {
        get { Load(); return s_HeartRate; }
    }

    /// The phone platform the game runs on (EPID's name); the internal one when the file names none.
    public static string Platform
    {
        get { Load(); return s_Platform; }
    }

    public static List<ServerInfo> ServerList
    {
        get { Load(); return s_ServerList; }
    }

    private static void Load()
    {
        if (s_Loaded)
        {
            return;
        }
        // Set before reading, so a failed read is not retried and the defaults stand.
        s_Loaded = true;
        string path = GlobalDefine.s_ConfDir + "/SystemSetting.json";
        if (!File.Exists(path))
        {
            Debug.LogError("SystemSetting: no file " + path);
            return;
        }
        Hashtable setting = MiniJSON.jsonDecode(File.ReadAllText(path)) as Hashtable;
        if (setting == null)
        {
            Debug.LogError("SystemSetting: bad file " + path);
            return;
        }
        // GatePort is read before the list, so a server without its own port uses the file's gate
        // port.
        s_GatePort = GetInt(setting, "GatePort", s_GatePort);
        s_HeartRate = GetInt(setting, "HeartRate", s_HeartRate);
        string platform = setting["Platform"] as string;
        if (!string.IsNullOrEmpty(platform))
        {
            s_Platform = platform;
        }
        ArrayList servers = setting["ServerList"] as ArrayList;
        if (servers == null)
        {
            return;
        }
        // m_GetIndex is the position in the JSON array, and skipped non-object entries still
        // count, so indexes can have gaps.
        for (int i = 0; i < servers.Count; i++)
        {
            Hashtable server = servers[i] as Hashtable;
            if (server == null)
            {
                continue;
            }
            ServerInfo info = new ServerInfo();
            info.m_GetIndex = i;
            info.m_ServerId = GetInt(server, "serverid", 0);
            // The sorting id falls back to serverid; the string id below also falls back to
            // serverid, as text, when sectionid is absent.
            info.m_ServerSortedId = GetInt(server, "id", info.m_ServerId);
            info.m_ServerState = GetInt(server, "state", 0);
            info.m_ServerRecommend = GetInt(server, "section", 0);
            // name, str and ip stay null when they are missing or not strings.
            info.m_ServerName = server["name"] as string;
            info.m_ServerDes = server["str"] as string;
            info.m_ServerIp = server["ip"] as string;
            info.m_ServerPort = GetInt(server, "port", s_GatePort);
            info.m_StrServerMMId = (server["sectionid"] ?? info.m_ServerId).ToString();
            s_ServerList.Add(info);
        }
    }

    private static int GetInt(Hashtable table, string key, int defaultValue)
    {
        int value;
        object obj = table[key];
        // The value goes through ToString, so a JSON number and a numeric string both parse; a
        // missing value, or one that isn't an integer such as 1.5, gives the default.
        return obj != null && int.TryParse(obj.ToString(), out value) ? value : defaultValue;
    }
}
