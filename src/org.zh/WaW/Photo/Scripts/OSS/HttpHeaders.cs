public static class HttpHeaders
{
    public const string Authorization = "Authorization";
    public const string ContentType = "Content-Type";
    public const string ContentMD5 = "Content-MD5";
    public const string ContentLength = "Content-Length";
    public const string Date = "Date";
    public const string HOST = "Host";
    public const string XSecurityToken = "x-oss-security-token";
    public const string CopySource = "x-oss-copy-source";

    // Keys of the signing data only, never sent as headers.
    public const string HttpMethod = "HttpMethod";
    public const string BucketName = "BucketName";
    public const string OjbectName = "ObjectName";
    public const string AccessKeyId = "AccessKeyId";
    public const string AccessKeySecret = "AccessKeySecret";

    // Element names of the object list (ListBucketResult) answer.
    public const string Contents = "Contents";
    public const string KeyName = "Key";
}
