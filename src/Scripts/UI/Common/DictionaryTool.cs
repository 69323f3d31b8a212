/*
 * Static helpers that read typed values from a string-keyed object dictionary. They return a
 * default (empty string, 0, false, None or a fixed date) when the dictionary is null, the key is
 * empty or the key is missing. Most parse the value's ToString text, so numbers stored as strings
 * or as boxed numbers both work, and unparsable text also yields the default. The sex and
 * constellation readers instead unbox directly.
 */
using System.Collections.Generic;
using Protocols;

public class DictionaryTool
{
    public static string TryGetString(Dictionary<string, object> dic, string key)
    {
        if (dic != null && !string.IsNullOrEmpty(key) && dic.ContainsKey(key))
        {
            return dic[key].ToString();
        }
        return string.Empty;
    }

    public static ESex TryGetSex(Dictionary<string, object> dic, string key)
    {
        if (dic != null && !string.IsNullOrEmpty(key) && dic.ContainsKey(key))
        {
            // The value must be a boxed Int32; any other boxed type, even a long or a string,
            // throws InvalidCastException on unboxing.
            return (ESex)(System.Int32)dic[key];
        }
        return ESex.None;
    }

    public static long TryGetLong(Dictionary<string, object> dic, string key)
    {
        if (dic != null && !string.IsNullOrEmpty(key) && dic.ContainsKey(key))
        {
            long result;
            // Parsing the text means "42" and a boxed 42 both give 42, while "4.2" fails and gives
            // 0.
            if (long.TryParse(dic[key].ToString(), out result)) return result;
        }
        return 0;
    }

    public static ulong TryGetULong(Dictionary<string, object> dic, string key)
    {
        if (dic != null && !string.IsNullOrEmpty(key) && dic.ContainsKey(key))
        {
            ulong result;
            if (ulong.TryParse(dic[key].ToString(), out result)) return result;
        }
        return 0;
    }

    public static int TryGetInt(Dictionary<string, object> dic, string key)
    {
        if (dic != null && !string.IsNullOrEmpty(key) && dic.ContainsKey(key))
        {
            int result;
            if (int.TryParse(dic[key].ToString(), out result)) return result;
        }
        return 0;
    }
    public static uint TryGetUInt32(Dictionary<string, object> dic, string key)
    {
        if (dic != null && !string.IsNullOrEmpty(key) && dic.ContainsKey(key))
        {
            uint result;
            if (uint.TryParse(dic[key].ToString(), out result)) return result;
        }
        return 0;
    }

    public static System.DateTime TryGetDate(Dictionary<string, object> dic, string key)
    {
        if (dic != null && !string.IsNullOrEmpty(key) && dic.ContainsKey(key))
        {
            System.DateTime result;
            // DateTime.TryParse uses the current culture, so the accepted text formats depend on
            // it.
            if (System.DateTime.TryParse(dic[key].ToString(), out result)) return result;
        }
        return new System.DateTime(1990, 1, 1);
    }

    public static bool TryGetBool(Dictionary<string, object> dic, string key)
    {
        if (dic != null && !string.IsNullOrEmpty(key) && dic.ContainsKey(key))
        {
            byte result;
            // Example: "1" or "7" give true, "0" gives false, and "true", "-1" or "300" fail the
            // byte parse and give false.
            if (byte.TryParse(dic[key].ToString(), out result))
            {
                if (result != 0) return true;
            }
        }
        return false;
    }

    public static EConstellation TryGetConstellation(Dictionary<string, object> dic, string key)
    {
        if (dic != null && !string.IsNullOrEmpty(key) && dic.ContainsKey(key))
        {
            return (EConstellation)(System.Int32)dic[key];
        }
        return EConstellation.None;
    }

    public static EBloodType TryGetBloodType(Dictionary<string, object> dic, string key)
    {
        if (dic != null && !string.IsNullOrEmpty(key) && dic.ContainsKey(key))
        {
            int temp;
            // There is no range check, so "9" yields (EBloodType)9 whether or not that value is
            // defined.
            if (int.TryParse(dic[key].ToString(), out temp)) return (EBloodType)temp;
        }
        return EBloodType.None;
    }
}
