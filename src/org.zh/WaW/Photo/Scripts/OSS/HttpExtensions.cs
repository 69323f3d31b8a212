using System;
using System.Globalization;
using System.Net;
using System.Security.Cryptography;
using System.Text;

public static class HttpExtensions
{
    public static string GetServerUTCTime()
    {
        return ServerTime.Instance.CurServerTime.ToUniversalTime().ToString("r", CultureInfo.InvariantCulture);
    }

    public static string UrlEncode(string value)
    {
        return Uri.EscapeDataString(value);
    }

    public static void AddInternal(WebHeaderCollection headers, string name, string value)
    {
        headers[name] = value;
    }

    public static string HmacSha1Sign(string key, string data)
    {
        using (HMACSHA1 hmac = new HMACSHA1(Encoding.UTF8.GetBytes(key)))
        {
            return Convert.ToBase64String(hmac.ComputeHash(Encoding.UTF8.GetBytes(data)));
        }
    }

    public static long ConvertDateTimeInt(DateTime time)
    {
        return (long)(time.ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
    }
}
