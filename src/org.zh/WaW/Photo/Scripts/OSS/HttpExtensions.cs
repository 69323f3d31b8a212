using System;
using System.Globalization;
using System.Net;
using System.Security.Cryptography;
using System.Text;

public static class HttpExtensions
{
    private static readonly DateTime s_UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    // The request date in RFC 1123 form (GMT), taken from the server's clock as the signature demands.
    public static string GetServerUTCTime()
    {
        return ServerTime.Instance.CurServerTime.ToUniversalTime().ToString("r", CultureInfo.InvariantCulture);
    }

    public static string UrlEncode(string value)
    {
        return Uri.EscapeDataString(value);
    }

    // Sets a header, the restricted ones (Content-Type, Content-Length, Date, Host) included.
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

    // Seconds since 1970-01-01 UTC.
    public static long ConvertDateTimeInt(DateTime time)
    {
        return (long)(time.ToUniversalTime() - s_UnixEpoch).TotalSeconds;
    }
}
