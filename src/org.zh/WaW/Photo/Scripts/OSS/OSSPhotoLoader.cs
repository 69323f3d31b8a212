/*
 * Fetches a temporary credential, then lists, uploads, copies, downloads, probes and deletes a
 * role's photos in an object-storage bucket over HttpWebRequest. Loaders are cached in a shared
 * static dictionary with reference counts. A static factory method finds or configures a loader;
 * the caller runs the matching instance coroutine and later calls RelaseLoader. The asynchronous
 * coroutines set m_Progress to 10 and start a request whose callback sets statusCode and raises
 * m_Progress to 90; they then yield each frame until it reaches 90, and only after that set 100
 * and m_Sucessed. Every bucket request is signed by CreateSignature from fields of the static
 * stsToken, so GetStsToken must have filled that token first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.IO;
using System.Xml;
using UnityEngine;

public class OSSPhotoLoader
{
    /// <summary>
    /// Handshake between a coroutine and its response callback: 0 when idle or reset, 10 once a
    /// request starts, 90 when a callback or synchronous call has finished or failed, and 100 once
    /// the coroutine has read the outcome.
    /// </summary>
    public float m_Progress;
    private System.String m_ErrorMsg = String.Empty;
    /// <summary>
    /// Raw body of the last download or listing, filled by ReadResponse; it is set to null when
    /// reading the response fails.
    /// </summary>
    public System.Byte[] m_Bytes;
    /// <summary>
    /// Written only at the end of a coroutine, from the final outcome; RelaseLoader resets it to
    /// false.
    /// </summary>
    public System.Boolean m_Sucessed;
	
    private UnityEngine.Texture2D m_Texture;
    /// <summary>
    /// Number of callers holding this loader. It is 1 at construction and rises on each cache hit
    /// in a factory method. RelaseLoader lowers it and drops the loader from the cache when it
    /// reaches zero.
    /// </summary>
    private Int32 m_AssetRefer;
    /// <summary>
    /// Key under which the loader is cached; for the plain-URL download it is also the URL that
    /// DownloadPhoto requests.
    /// </summary>
    private String m_key = String.Empty;
    private String m_ObjectName = String.Empty;
    private ulong m_roleId;
    private EPhotoType m_photoType;
    private int m_platform;
    /// <summary>
    /// Outcome of the last request on this loader, written by callbacks, catch blocks and
    /// synchronous calls. It starts as OK and carries over between coroutines on the same loader,
    /// so UploadPhoto sends nothing after an earlier failure.
    /// </summary>
    private HttpStatusCode statusCode = HttpStatusCode.OK;
    /// <summary>
    /// Chooses DownloadPhoto's path: false fetches m_key as a plain URL, true builds a signed
    /// bucket request.
    /// </summary>
    private bool isOSSPhoto;
    private EPhotoSize m_PhotoSize;
    private int m_AuthiSessionId;

    /// <summary>
    /// Private so loaders come only from the factory methods; the count starts at 1 for the caller
    /// that triggers the creation.
    /// </summary>
    private OSSPhotoLoader()
    {
        this.m_AssetRefer = 1;
    }

    /// <summary>
    /// Decodes m_Bytes on the first read after they arrive and keeps the texture. The 512x512 size
    /// is only initial, because LoadImage resizes the texture to the image. The property returns
    /// null while m_Bytes is null, and bytes stored after the texture exists are not decoded again.
    /// </summary>
    public UnityEngine.Texture2D GetTexture
    {
        get
        {
            if (this.m_Texture == null && this.m_Bytes != null)
            {
                this.m_Texture = new Texture2D(512, 512);
                this.m_Texture.LoadImage(this.m_Bytes);
            } 
            return m_Texture;
        }
    }		

    /// <summary>
    /// One cache shared by all factory methods, each with its own key format; for example,
    /// objectName "abc", size Big and roleId 42 give "abc_Big_42" in DownLoadPhoto.
    /// </summary>
    private static Dictionary<System.String, OSSPhotoLoader> s_AllPhotoLoader = new Dictionary<String,OSSPhotoLoader>();
    public GetPhotoResult m_PhotoListResult = new GetPhotoResult();
    public UploadPhotoResult m_UploadPhotoResult = new UploadPhotoResult();
    /// <summary>
    /// Credential shared by all loaders; ResponseGetSTSToken fills it and every signed request
    /// reads from it.
    /// </summary>
    public static StSToken stsToken = new StSToken();

    /// <summary>
    /// Returns the cached loader for this role, photo type and LoginLogic's current ServerZoneId,
    /// or creates one. For a new loader, m_platform is parsed from serverZoneId, so a non-numeric
    /// zone id throws FormatException before anything is cached.
    /// </summary>
    public static OSSPhotoLoader GetPhotoList(ulong roleId, EPhotoType photoType, string serverZoneId)
    {
        OSSPhotoLoader loader = null;
		String key = roleId + "_" + photoType + "_" + LoginLogic.loginLogic.ServerZoneId;
        if (s_AllPhotoLoader.ContainsKey(key))
        {
            loader = s_AllPhotoLoader[key];
            loader.m_AssetRefer++;
        } 
        else
        {
            loader = new OSSPhotoLoader();
            loader.m_key = key;
            loader.m_roleId = roleId;
            loader.m_photoType = photoType;
            loader.m_platform = int.Parse(serverZoneId);
            s_AllPhotoLoader.Add(key, loader);
        }
        return loader;
    }

    /// <summary>
    /// Cached under the bare object name, while m_ObjectName gets GlobalDefine.PHOTO_EXTENSION
    /// appended; the upload writes to that extended name.
    /// </summary>
    public static OSSPhotoLoader UploadPhoto(string objectName, string serverZoneId)
    {
        OSSPhotoLoader loader = null;
        string key = objectName;
        if (s_AllPhotoLoader.ContainsKey(key))
        {
            loader = s_AllPhotoLoader[key];
            loader.m_AssetRefer++;
        }
        else
        {
            loader = new OSSPhotoLoader();
            loader.m_key = key;
            loader.m_ObjectName = objectName + GlobalDefine.PHOTO_EXTENSION;
            loader.m_platform = int.Parse(serverZoneId);
            s_AllPhotoLoader.Add(key, loader);
        }
        return loader;
    }

    /// <summary>
    /// Cached under the URL itself, which DownloadPhoto later requests unchanged.
    /// </summary>
    public static OSSPhotoLoader DownLoadPhoto(string imageURL)
    {
        OSSPhotoLoader loader = null;
        string key = imageURL;
        if (s_AllPhotoLoader.ContainsKey(key))
        {
            loader = s_AllPhotoLoader[key];
            loader.m_AssetRefer++;
        }
        else
        {
            loader = new OSSPhotoLoader();
            loader.m_key = imageURL;
            loader.isOSSPhoto = false;
            s_AllPhotoLoader.Add(key, loader);
        }
        return loader;
    }

    /// <summary>
    /// Keyed by object name, size and role, so one photo at two sizes gets two loaders with
    /// separate bytes.
    /// </summary>
    public static OSSPhotoLoader DownLoadPhoto(string objectName, EPhotoType photoType, EPhotoSize photoSize, ulong roleId)
    {
        OSSPhotoLoader loader = null;
        string key = objectName + "_" + photoSize + "_" + roleId;
        if (s_AllPhotoLoader.ContainsKey(key))
        {
            loader = s_AllPhotoLoader[key];
            loader.m_AssetRefer++;
        }
        else
        {
            loader = new OSSPhotoLoader();
			loader.m_key = key;
            loader.isOSSPhoto = true;
            loader.m_PhotoSize = photoSize;
            loader.m_roleId = roleId;
            loader.m_ObjectName = objectName + GlobalDefine.PHOTO_EXTENSION;
            loader.m_photoType = photoType;
            s_AllPhotoLoader.Add(key, loader);
        }
        return loader;
    }

    /// <summary>
    /// Key is roleId, serverZoneId and objectName joined by "_"; here the zone id only shapes the
    /// key and is not parsed into m_platform.
    /// </summary>
    public static OSSPhotoLoader RemovePhotoLoader(EPhotoType photoType, string objectName, ulong roleId, string serverZoneId)
    {
        OSSPhotoLoader loader = null;
        String key = roleId + "_" + serverZoneId + "_" + objectName;
        if (s_AllPhotoLoader.ContainsKey(key))
        {
            loader = s_AllPhotoLoader[key];
            loader.m_AssetRefer++;
        }
        else
        {
            loader = new OSSPhotoLoader();
            loader.m_key = key;
            loader.m_ObjectName = objectName + GlobalDefine.PHOTO_EXTENSION;
            loader.m_roleId = roleId;
            loader.m_photoType = photoType;
            s_AllPhotoLoader.Add(key, loader);
        }
        return loader;
    }

    private static OSSPhotoLoader stsTokenLoader;
    /// <summary>
    /// Builds a fresh loader on every call, outside the cache, and keeps only the latest one in
    /// stsTokenLoader; int.Parse throws on a non-numeric serverZoneId.
    /// </summary>
    public static OSSPhotoLoader GetStsTokenLoader(ulong roleId, string serverZoneId, int authSessionId)
    {
        stsTokenLoader = new OSSPhotoLoader();
        stsTokenLoader.m_roleId = roleId;
        stsTokenLoader.m_AuthiSessionId = authSessionId;
        stsTokenLoader.m_platform = int.Parse(serverZoneId);
        return stsTokenLoader;
    }
	
	/// <summary>
	/// Cached by object name and role; LoadObjectMeta later probes "roleId/photoType/objectName"
	/// with the extension appended.
	/// </summary>
	public static OSSPhotoLoader GetObjectMeta(string objectName, EPhotoType photoType, ulong roleId)
    {
	    OSSPhotoLoader loader = null;
        string key = objectName + "_" + roleId;
        if (s_AllPhotoLoader.ContainsKey(key))
        {
            loader = s_AllPhotoLoader[key];
            loader.m_AssetRefer++;
        }
        else
        {
            loader = new OSSPhotoLoader();
			loader.m_key = key;
            loader.isOSSPhoto = true;
            loader.m_roleId = roleId;
            loader.m_ObjectName = objectName + GlobalDefine.PHOTO_EXTENSION;
            loader.m_photoType = photoType;
            s_AllPhotoLoader.Add(key, loader);
        }
        return loader;
    }

    /// <summary>
    /// Posts role, platform and session id to the picture server and waits for ResponseGetSTSToken
    /// to fill the shared stsToken.
    /// </summary>
    public IEnumerator GetStsToken()
    {
        // For example, roleId 42, platform 1 and session 7 give the host URL followed by
        // "sts?roleId=42&platform=1&sessionId=7".
        string url = LoginLogic.loginLogic.PictureServerHostUrl + "sts?" + "roleId=" + m_roleId + "&platform=" + m_platform + "&sessionId=" + m_AuthiSessionId;
        m_Progress = 10;
        try
        {
            HttpWebRequest request = WebRequest.Create(url) as HttpWebRequest;
            Dictionary<string, string> headData = new Dictionary<string, string>();
            headData[HttpHeaders.HttpMethod] = HttpMethod.POST.ToString();
            request.Method = headData[HttpHeaders.HttpMethod];
            // The request is passed as the callback state so the callback can end that same
            // request.
            request.BeginGetResponse(new AsyncCallback(ResponseGetSTSToken), request);
        }
        catch (WebException webEx)
        {
            HttpWebResponse rsp = webEx.Response as HttpWebResponse;
            this.statusCode = rsp.StatusCode;
            DebugWriteErrorMsg(rsp);
        }
        catch (Exception ex)
        {
            this.statusCode = HttpStatusCode.BadRequest;
            Debug.LogError(ex.Message);
        }

        // This check runs right after the request starts, so it catches synchronous failures and
        // any failure left by an earlier call. A later callback failure still ends the loop,
        // because RequestRefused sets m_Progress to 90; m_Sucessed is then re-read from
        // statusCode.
        if (this.statusCode == HttpStatusCode.OK)
        {
            while (m_Progress < 90)
            {
                yield return null;
            }

            m_Progress = 100;
            m_Sucessed = this.statusCode == HttpStatusCode.OK;
        }
        else
        {
            m_Progress = 0;
            // Marks the shared token with ErrorCode.Loaded, the same code Serialize uses for an
            // unknown error string.
            stsToken.errorCode = ErrorCode.Loaded;
        }
    }    
	

    /// <summary>
    /// Lists bucket objects whose keys start with "roleId/photoType"; for example, role 42 and
    /// photo type 3 give the prefix "42/3". ResponseGetPhotoList parses the reply into
    /// m_PhotoListResult.
    /// </summary>
    public IEnumerator GetPhotoList()
    {
        try
        {
            m_Progress = 10;
            Dictionary<string, string> headData = new Dictionary<string, string>();
            headData[HttpHeaders.HttpMethod] = HttpMethod.GET.ToString();
            headData[HttpHeaders.ContentMD5] = String.Empty;
            headData[HttpHeaders.ContentType] = String.Empty;
            headData[HttpHeaders.Date] = HttpExtensions.GetServerUTCTime();
            headData[HttpHeaders.XSecurityToken] = stsToken.SecurityToken;
            headData[HttpHeaders.BucketName] = stsToken.BucketName;
            // An empty object name makes both the URI path and the signed resource end at
            // "/bucket/". The prefix query added below is not part of the signed string.
            headData[HttpHeaders.OjbectName] = String.Empty;
            headData[HttpHeaders.AccessKeyId] = stsToken.AccessKeyId;
            headData[HttpHeaders.AccessKeySecret] = stsToken.AccessKeySecret;

            String endPoint = headData[HttpHeaders.BucketName] + "." + stsToken.EndPoiont;
            String uri = "https://" + stsToken.EndPoiont + "/" + headData[HttpHeaders.BucketName] + "/" + headData[HttpHeaders.OjbectName];
            uri = uri + "?prefix=" + HttpExtensions.UrlEncode(m_roleId + "/" + (int)m_photoType);
            Uri webUri = new Uri(uri);
            HttpWebRequest request = WebRequest.Create(webUri) as HttpWebRequest;
            request.Method = headData[HttpHeaders.HttpMethod];

            // The Date header sent below is read back from headData, so it is the same string that
            // was signed, not a second call to GetServerUTCTime.
            String Signature = CreateSignature(headData);

            HttpExtensions.AddInternal(request.Headers, HttpHeaders.Authorization, "OSS " + headData[HttpHeaders.AccessKeyId] + ":" + Signature);
            HttpExtensions.AddInternal(request.Headers, HttpHeaders.ContentType, headData[HttpHeaders.ContentType]);
            HttpExtensions.AddInternal(request.Headers, HttpHeaders.Date, headData[HttpHeaders.Date]);
            HttpExtensions.AddInternal(request.Headers, HttpHeaders.XSecurityToken, headData[HttpHeaders.XSecurityToken]);

            request.BeginGetResponse(new AsyncCallback(ResponseGetPhotoList), request);
        }
        catch (WebException webEx)
        {
            HttpWebResponse rsp = webEx.Response as HttpWebResponse;
            this.statusCode = rsp.StatusCode;
            DebugWriteErrorMsg(rsp);
        }
        catch (Exception ex)
        {
            this.statusCode = HttpStatusCode.BadRequest;
            Debug.LogError(ex.Message);
        }

        // There is no failure branch here. After an early failure the coroutine ends with
        // m_Progress at 10 and m_Sucessed unchanged.
        if (this.statusCode == HttpStatusCode.OK)
        {
            while (m_Progress < 90)
            {
                yield return null;
            }

            m_Progress = 100;
            m_Sucessed = this.statusCode == HttpStatusCode.OK;
        }
    }    
	
	/// <summary>
	/// Stores bytes at "roleId/photoType/m_ObjectName". When sourceObjectName is given, it instead
	/// asks the service to copy that object within the same bucket and sends no bytes.
	/// </summary>
	public IEnumerator UploadPhoto(byte[] bytes, EPhotoType photoType, ulong roleId, String sourceObjectName = "")
    {
        this.m_roleId = roleId;
        m_Progress = 10;
        // Skipped entirely when an earlier request on this loader left a non-OK status; the
        // coroutine then ends at once with m_Progress at 10.
        if (this.statusCode == HttpStatusCode.OK)
        {
            try
            {
                Dictionary<string, string> headData = new Dictionary<string, string>();
                headData[HttpHeaders.HttpMethod] = HttpMethod.PUT.ToString();
                headData[HttpHeaders.ContentMD5] = String.Empty;
                headData[HttpHeaders.ContentType] = "image/png";
                headData[HttpHeaders.Date] = HttpExtensions.GetServerUTCTime();
                headData[HttpHeaders.OjbectName] = roleId + "/" + (int)photoType + "/" + m_ObjectName;
                headData[HttpHeaders.XSecurityToken] = stsToken.SecurityToken;
                headData[HttpHeaders.BucketName] = stsToken.BucketName;
                headData[HttpHeaders.AccessKeyId] = stsToken.AccessKeyId;
                headData[HttpHeaders.AccessKeySecret] = stsToken.AccessKeySecret;
                // A copy adds the CopySource entry, and CreateSignature folds it into the signed
                // string because it checks for that key.
                if (!String.IsNullOrEmpty(sourceObjectName))
                {
                    headData[HttpHeaders.CopySource] = "/" + stsToken.BucketName + "/" + sourceObjectName + GlobalDefine.PHOTO_EXTENSION;
                    Debug.Log("upload  headData[HttpHeaders.CopySource]:" + headData[HttpHeaders.CopySource]);
                }

                Debug.Log("upload  headData[HttpHeaders.OjbectName]:" + headData[HttpHeaders.OjbectName]);
                String endPoint = headData[HttpHeaders.BucketName] + "." + stsToken.EndPoiont;
                Uri webUri = new Uri("https://" + endPoint.Substring(headData[HttpHeaders.BucketName].Length + 1) + "/" + headData[HttpHeaders.BucketName] + "/" + headData[HttpHeaders.OjbectName]);
                HttpWebRequest request = WebRequest.Create(webUri) as HttpWebRequest;
                request.Method = headData[HttpHeaders.HttpMethod];

                String Signature = CreateSignature(headData);

                // Content-Length is set only when a body is written, because a copy sends none.
                if (String.IsNullOrEmpty(sourceObjectName))
                {
                    HttpExtensions.AddInternal(request.Headers, HttpHeaders.ContentLength, bytes.Length.ToString());
                }
                HttpExtensions.AddInternal(request.Headers, HttpHeaders.ContentType, headData[HttpHeaders.ContentType]);
                HttpExtensions.AddInternal(request.Headers, HttpHeaders.HOST, endPoint);
                HttpExtensions.AddInternal(request.Headers, HttpHeaders.Date, headData[HttpHeaders.Date]);
                HttpExtensions.AddInternal(request.Headers, HttpHeaders.Authorization, "OSS " + headData[HttpHeaders.AccessKeyId] + ":" + Signature);
                HttpExtensions.AddInternal(request.Headers, HttpHeaders.XSecurityToken, headData[HttpHeaders.XSecurityToken]);
                if (!String.IsNullOrEmpty(sourceObjectName))
                {
                    HttpExtensions.AddInternal(request.Headers, HttpHeaders.CopySource, headData[HttpHeaders.CopySource]);
                }

                // A plain upload writes the body synchronously, then waits for the reply in
                // ResponseUploadPhoto. A copy blocks on GetResponse and sets m_Progress to 90
                // itself, so the wait loop below ends at once.
                if (String.IsNullOrEmpty(sourceObjectName))
                {
                    Stream myRequestStream = request.GetRequestStream();
                    BinaryWriter writer = new BinaryWriter(myRequestStream);
                    writer.Write(bytes);
                    writer.Close();
                    myRequestStream.Close();
                    request.BeginGetResponse(new AsyncCallback(ResponseUploadPhoto), request);
                }
                else
                {
                    HttpWebResponse rsp = request.GetResponse() as HttpWebResponse;
                    statusCode = rsp.StatusCode;
                    rsp.Close();
                    m_Progress = 90;
                }
            }
            catch (WebException webEx)
            {
                HttpWebResponse rsp = webEx.Response as HttpWebResponse;
                this.statusCode = rsp.StatusCode;
                DebugWriteErrorMsg(rsp);
            }
            catch (Exception ex)
            {
                this.statusCode = HttpStatusCode.BadRequest;
                Debug.LogError(ex.Message);
            }
        }

        if (this.statusCode == HttpStatusCode.OK)
        {
            while (m_Progress < 90)
            {
                yield return null;
            }

            m_Progress = 100;
            m_Sucessed = this.statusCode == HttpStatusCode.OK;
        }

    }

    /// <summary>
    /// Fills m_Bytes through ResponseDownLoadPhoto. The source is either the plain URL in m_key,
    /// sent as an unsigned POST, or the signed bucket object. Read the image afterwards through
    /// GetTexture.
    /// </summary>
    public IEnumerator DownloadPhoto()
    {
        if (!isOSSPhoto)
        {
            m_Progress = 10;
            try
            {
                HttpWebRequest request = WebRequest.Create(m_key) as HttpWebRequest;
                Dictionary<string, string> headData = new Dictionary<string, string>();
                headData[HttpHeaders.HttpMethod] = HttpMethod.POST.ToString();
                request.Method = headData[HttpHeaders.HttpMethod];
                request.BeginGetResponse(new AsyncCallback(ResponseDownLoadPhoto), request);
            }
            catch (WebException webEx)
            {
                HttpWebResponse rsp = webEx.Response as HttpWebResponse;
                this.statusCode = rsp.StatusCode;
                DebugWriteErrorMsg(rsp);
            }
            catch (Exception ex)
            {
                this.statusCode = HttpStatusCode.BadRequest;
                Debug.LogError(ex.Message);
            }

            if (this.statusCode == HttpStatusCode.OK)
            {
                while (m_Progress < 90)
                {
                    yield return null;
                }

                m_Progress = 100;
                m_Sucessed = this.statusCode == HttpStatusCode.OK;
            }

        }
        else
        {
            m_Progress = 10;

            try
            {
                Dictionary<string, string> headData = new Dictionary<string, string>();
                headData[HttpHeaders.HttpMethod] = HttpMethod.GET.ToString();
                headData[HttpHeaders.ContentMD5] = String.Empty;
                headData[HttpHeaders.ContentType] = "image/png";
                headData[HttpHeaders.Date] = HttpExtensions.GetServerUTCTime();

                // Every size other than Big appends a suffix to the object name, and that suffix
                // is also part of the signed resource.
                string sizeStr = m_PhotoSize == EPhotoSize.Big ? string.Empty : "@50p";
                headData[HttpHeaders.OjbectName] = m_roleId + "/" + (int)m_photoType + "/" + m_ObjectName + sizeStr;
                headData[HttpHeaders.XSecurityToken] = stsToken.SecurityToken;
                headData[HttpHeaders.BucketName] = stsToken.BucketName;
                headData[HttpHeaders.AccessKeyId] = stsToken.AccessKeyId;
                headData[HttpHeaders.AccessKeySecret] = stsToken.AccessKeySecret;
                Debug.Log("headData[HttpHeaders.OjbectName]:" + headData[HttpHeaders.OjbectName]);
                // Downloads go to ImgEndPoiont rather than EndPoiont; the Substring again leaves
                // just that endpoint as the URI host.
                String endPoint = headData[HttpHeaders.BucketName] + "." + stsToken.ImgEndPoiont;
                Uri webUri = new Uri("https://" + endPoint.Substring(headData[HttpHeaders.BucketName].Length + 1) + "/" + headData[HttpHeaders.BucketName] + "/" + headData[HttpHeaders.OjbectName]);
                HttpWebRequest request = WebRequest.Create(webUri) as HttpWebRequest;
                request.Method = headData[HttpHeaders.HttpMethod];

                String Signature = CreateSignature(headData);


                HttpExtensions.AddInternal(request.Headers, HttpHeaders.Authorization, "OSS " + headData[HttpHeaders.AccessKeyId] + ":" + Signature);
                HttpExtensions.AddInternal(request.Headers, HttpHeaders.ContentMD5, headData[HttpHeaders.ContentMD5]);
                HttpExtensions.AddInternal(request.Headers, HttpHeaders.ContentType, headData[HttpHeaders.ContentType]);
                HttpExtensions.AddInternal(request.Headers, HttpHeaders.Date, headData[HttpHeaders.Date]);
                HttpExtensions.AddInternal(request.Headers, HttpHeaders.XSecurityToken, headData[HttpHeaders.XSecurityToken]);

                request.BeginGetResponse(new AsyncCallback(ResponseDownLoadPhoto), request);
            }
            catch (WebException webEx)
            {
                HttpWebResponse rsp = webEx.Response as HttpWebResponse;
                this.statusCode = rsp.StatusCode;
                DebugWriteErrorMsg(rsp);
            }
            catch (Exception ex)
            {
                this.statusCode = HttpStatusCode.BadRequest;
                Debug.LogError(ex.Message);
            }

            if (this.statusCode == HttpStatusCode.OK)
            {
                while (m_Progress < 90)
                {
                    yield return null;
                }

                m_Progress = 100;
                m_Sucessed = this.statusCode == HttpStatusCode.OK;
            }
        }
    }
	
	/// <summary>
	/// Sends a synchronous HEAD for the object to learn whether it exists without reading it. This
	/// blocks the calling frame until the service answers.
	/// </summary>
	public IEnumerator LoadObjectMeta()
    {
        m_Progress = 10;

        try
        {
            Dictionary<string, string> headData = new Dictionary<string, string>();
            headData[HttpHeaders.HttpMethod] = HttpMethod.HEAD.ToString();
            headData[HttpHeaders.ContentMD5] = String.Empty;
            headData[HttpHeaders.ContentType] = "image/png";
            headData[HttpHeaders.Date] = HttpExtensions.GetServerUTCTime();

            headData[HttpHeaders.OjbectName] = m_roleId + "/" + (int)m_photoType + "/" + m_ObjectName;
            headData[HttpHeaders.XSecurityToken] = stsToken.SecurityToken;
            headData[HttpHeaders.BucketName] = stsToken.BucketName;
            headData[HttpHeaders.AccessKeyId] = stsToken.AccessKeyId;
            headData[HttpHeaders.AccessKeySecret] = stsToken.AccessKeySecret;
            Debug.Log("headData[HttpHeaders.OjbectName]:" + headData[HttpHeaders.OjbectName]);
            String endPoint = headData[HttpHeaders.BucketName] + "." + stsToken.EndPoiont;
            Uri webUri = new Uri("https://" + endPoint.Substring(headData[HttpHeaders.BucketName].Length + 1) + "/" + headData[HttpHeaders.BucketName] + "/" + headData[HttpHeaders.OjbectName]);
            HttpWebRequest request = WebRequest.Create(webUri) as HttpWebRequest;
            request.Method = headData[HttpHeaders.HttpMethod];

            String Signature = CreateSignature(headData);

            HttpExtensions.AddInternal(request.Headers, HttpHeaders.Authorization, "OSS " + headData[HttpHeaders.AccessKeyId] + ":" + Signature);
            HttpExtensions.AddInternal(request.Headers, HttpHeaders.Date, headData[HttpHeaders.Date]);
            HttpExtensions.AddInternal(request.Headers, HttpHeaders.XSecurityToken, headData[HttpHeaders.XSecurityToken]);
            
            HttpWebResponse rsp = request.GetResponse() as HttpWebResponse;
            this.statusCode = rsp.StatusCode;
            rsp.Close();
            m_Progress = 90;
        }
        catch (WebException webEx)
        {
            HttpWebResponse rsp = webEx.Response as HttpWebResponse;
            this.statusCode = rsp.StatusCode;
            DebugWriteErrorMsg(rsp);
        }
        catch (Exception ex)
        {
            this.statusCode = HttpStatusCode.BadRequest;
            Debug.LogError(ex.Message);
        }

        // OK means present and NotFound means absent, and both end at 100. Any other status leaves
        // m_Progress at 10 and m_Sucessed unchanged, so an error stays distinguishable from a
        // missing photo.
        if (this.statusCode == HttpStatusCode.OK)
        {
            while (m_Progress < 90)
            {
                yield return null;
            }

            m_Progress = 100;
            m_Sucessed = true;
        }else if(this.statusCode == HttpStatusCode.NotFound)
        {
            m_Progress = 100;
            m_Sucessed = false;
        }
    }

    /// <summary>
    /// Waits one frame, then sends a synchronous signed DELETE. Only an OK status sets m_Progress
    /// to 100 and m_Sucessed; otherwise m_Progress stays at 10.
    /// </summary>
    public IEnumerator RemovePhoto()
    {
        yield return null;

        m_Progress = 10;
        try
        {
            Dictionary<string, string> headData = new Dictionary<string, string>();
            headData[HttpHeaders.HttpMethod] = HttpMethod.DELETE.ToString();
            headData[HttpHeaders.ContentMD5] = String.Empty;
            headData[HttpHeaders.ContentType] = String.Empty;
            headData[HttpHeaders.Date] = HttpExtensions.GetServerUTCTime();
            headData[HttpHeaders.OjbectName] = m_roleId + "/" + (int)m_photoType + "/" + m_ObjectName;
            headData[HttpHeaders.XSecurityToken] = stsToken.SecurityToken;
            headData[HttpHeaders.BucketName] = stsToken.BucketName;
            headData[HttpHeaders.AccessKeyId] = stsToken.AccessKeyId;
            headData[HttpHeaders.AccessKeySecret] = stsToken.AccessKeySecret;

            Debug.Log("delete    headData[HttpHeaders.OjbectName]:" + headData[HttpHeaders.OjbectName]);
            String endPoint = headData[HttpHeaders.BucketName] + "." + stsToken.EndPoiont;
            Uri webUri = new Uri("https://" + endPoint.Substring(headData[HttpHeaders.BucketName].Length + 1) + "/" + headData[HttpHeaders.BucketName] + "/" + headData[HttpHeaders.OjbectName]);
            HttpWebRequest request = WebRequest.Create(webUri) as HttpWebRequest;
            request.Method = headData[HttpHeaders.HttpMethod];

            String Signature = CreateSignature(headData);

            HttpExtensions.AddInternal(request.Headers, HttpHeaders.Authorization, "OSS " + headData[HttpHeaders.AccessKeyId] + ":" + Signature);
            HttpExtensions.AddInternal(request.Headers, HttpHeaders.Date, headData[HttpHeaders.Date]);
            HttpExtensions.AddInternal(request.Headers, HttpHeaders.XSecurityToken, headData[HttpHeaders.XSecurityToken]);

            HttpWebResponse rsp = request.GetResponse() as HttpWebResponse;
            this.statusCode = rsp.StatusCode;
            rsp.Close();
        }
        catch (WebException webEx)
        {
            HttpWebResponse rsp = webEx.Response as HttpWebResponse;
            this.statusCode = rsp.StatusCode;
            DebugWriteErrorMsg(rsp);
        }
        catch (Exception ex)
        {
            this.statusCode = HttpStatusCode.BadRequest;
            Debug.LogError(ex.Message);
        }

        if (this.statusCode == HttpStatusCode.OK)
        {
            m_Progress = 100;
            m_Sucessed = true;
        }
    }

    /// <summary>
    /// Call once for each factory call that returned this loader. At zero it clears both results,
    /// resets progress and removes the m_key entry; m_Bytes and any texture stay on the object. A
    /// later factory call with the same key then builds a new loader.
    /// </summary>
    public void RelaseLoader()
    {
        this.m_AssetRefer--;
        if (this.m_AssetRefer <= 0)
        {
            m_PhotoListResult.Clear();
            m_UploadPhotoResult.Clear();
            this.m_Sucessed = false;
            this.m_Progress = 0;
            s_AllPhotoLoader.Remove(this.m_key);
        }
    }

    /// <summary>
    /// Parses the whole body as JSON into the shared stsToken before setting 90 and OK, so the
    /// coroutine finds the token filled when it leaves its loop. Any exception, including the
    /// WebException EndGetResponse raises for an error status, goes to RequestRefused. Serialize
    /// catches its own parsing errors, so a malformed body still ends here as OK.
    /// </summary>
    private void ResponseGetSTSToken(System.IAsyncResult ar)
    {
        HttpWebRequest request = ar.AsyncState as HttpWebRequest;
        try
        {
            using (HttpWebResponse rsp = request.EndGetResponse(ar) as HttpWebResponse)
            {
                using (Stream stream = rsp.GetResponseStream())
                {
                    using (StreamReader reader = new StreamReader(stream))
                    {
                        string rawResponse = reader.ReadToEnd();
                        stsToken.Serialize(rawResponse);
                        reader.Close();
                    }

                    stream.Close();
                }
                rsp.Close();
            }
        }
        catch (Exception ex)
        {
            RequestRefused(ex);
            return;
        }
        m_Progress = 90;
        statusCode = HttpStatusCode.OK;
    }

    /// <summary>
    /// Reads the reply body to the end and discards it; reaching the end without an exception is
    /// what marks the upload OK.
    /// </summary>
    private void ResponseUploadPhoto(System.IAsyncResult ar)
    {
        HttpWebRequest request = ar.AsyncState as HttpWebRequest;
        try
        {
            using (HttpWebResponse rsp = request.EndGetResponse(ar) as HttpWebResponse)
            {
                using (Stream stream = rsp.GetResponseStream())
                {

                    using (StreamReader reader = new StreamReader(stream))
                    {
                        string rawResponse = reader.ReadToEnd();

                        reader.Close();
                    }

                    stream.Close();
                }
                rsp.Close();
            }
        }
        catch (Exception ex)
        {
            RequestRefused(ex);
            return;
        }
        m_Progress = 90;
        statusCode = HttpStatusCode.OK;
    }

    /// <summary>
    /// ReadResponse leaves the body in m_Bytes. On failure it has already reported through
    /// RequestRefused, so nothing more is set here.
    /// </summary>
    private void ResponseDownLoadPhoto(System.IAsyncResult ar)
    {
        HttpWebRequest request = ar.AsyncState as HttpWebRequest;
        if (!ReadResponse(request, ar))
        {
            return;
        }
        // Abort runs only after the body has been fully read and closed, so m_Bytes is unaffected.
        request.Abort();
        m_Progress = 90;
        statusCode = HttpStatusCode.OK;
    }

    /// <summary>
    /// Parses the XML listing held in m_Bytes. For each child of the root named
    /// HttpHeaders.Contents, the text of its HttpHeaders.KeyName children, with the photo extension
    /// removed, goes to m_PhotoListResult.
    /// </summary>
    private void ResponseGetPhotoList(System.IAsyncResult ar)
    {
        HttpWebRequest request = ar.AsyncState as HttpWebRequest;
        if (!ReadResponse(request, ar))
        {
            return;
        }
        request.Abort();
        using (MemoryStream ms = new MemoryStream(m_Bytes))
        {
            using (StreamReader reader = new StreamReader(ms))
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.Load(reader);

                XmlElement root = xmlDoc.DocumentElement;

                {
                    XmlNodeList xmlNodes = root.ChildNodes;

                    // Clearing first resets errCode to ErrorCode.Max, so a listing with no
                    // matching keys ends as PicNotFound rather than keeping an earlier result.
                    m_PhotoListResult.Clear();
                    foreach (XmlNode node in xmlNodes)
                    {
                        if (node.Name == HttpHeaders.Contents)
                        {
                            foreach (XmlNode subNode in node.ChildNodes)
                            {
                                if (subNode.Name == HttpHeaders.KeyName)
                                {
                                    // Replace removes every occurrence of the extension, not only
                                    // a trailing one; AddPicture then keeps the third
                                    // "/"-separated part as the name.
                                    m_PhotoListResult.AddPicture(subNode.InnerText.Replace(GlobalDefine.PHOTO_EXTENSION, String.Empty));
                                }
                            }
                        }

                    }

                    if (m_PhotoListResult.PictureCount > 0)
                    {
                        m_PhotoListResult.errCode = ErrorCode.Succeed;
                    }
                    else
                    {
                        m_PhotoListResult.errCode = ErrorCode.PicNotFound;
                    }
                    // Status and progress are set only after the whole parse, so the waiting
                    // coroutine reads a complete list.
                    statusCode = HttpStatusCode.OK;
                    m_Progress = 90;
                }

            }

            ms.Close();
        }
    }

    // Ends the request and reads its answer to the end into m_Bytes; a refused request leaves m_Bytes null.
    private bool ReadResponse(HttpWebRequest request, System.IAsyncResult ar)
    {
        try
        {
            using (HttpWebResponse rsp = request.EndGetResponse(ar) as HttpWebResponse)
            {
                using (Stream stream = rsp.GetResponseStream())
                {
                    using (MemoryStream ms = new MemoryStream())
                    {
                        // Copies in 4096-byte chunks until Read returns 0, so a body of any length
                        // is collected; an empty body gives a zero-length array, not null.
                        byte[] buffer = new byte[4096];
                        int c;
                        while ((c = stream.Read(buffer, 0, buffer.Length)) > 0)
                        {
                            ms.Write(buffer, 0, c);
                        }
                        m_Bytes = ms.ToArray();
                    }
                    stream.Close();
                }
                rsp.Close();
            }
            return true;
        }
        catch (Exception ex)
        {
            m_Bytes = null;
            RequestRefused(ex);
            return false;
        }
    }

    /// <summary>
    /// Marks a failed callback as BadRequest but still moves m_Progress to 90, which lets the
    /// waiting coroutine leave its loop instead of yielding forever.
    /// </summary>
    private void RequestRefused(Exception ex)
    {
        Debug.LogError(ex.Message);
        statusCode = HttpStatusCode.BadRequest;
        m_Progress = 90;
    }

    /// <summary>
    /// Logs the status together with the body the service returned in its error response.
    /// </summary>
    private void DebugWriteErrorMsg(HttpWebResponse res)
    {
        Stream stream = res.GetResponseStream();
        StreamReader sr = new StreamReader(stream);
        string err = sr.ReadToEnd();
        sr.Close();
        Debug.LogError("ErrorCode: " + res.StatusCode + "  " + err);
    }
    
	/// <summary>
	/// Builds the string to sign: method, Content-MD5, Content-Type and Date, each followed by a
	/// newline, then an optional CopySource line, the security-token line and "/bucket/object". It
	/// returns HttpExtensions.HmacSha1Sign of that string keyed by AccessKeySecret. For a listing,
	/// the string is "GET\n\n\n" plus the date, "\n", the token line and "\n/bucket/".
	/// </summary>
	public static String CreateSignature(Dictionary<string, string> headData)
    {
		string strToSignature = headData[HttpHeaders.HttpMethod];
		strToSignature += "\n";
		strToSignature += headData[HttpHeaders.ContentMD5];
		strToSignature += "\n";
		strToSignature += headData[HttpHeaders.ContentType];
		strToSignature += "\n";
		strToSignature += headData[HttpHeaders.Date];
		strToSignature += "\n";

        // The order of these lines is part of the signed value, so reordering them yields a
        // different signature.
        if (headData.ContainsKey(HttpHeaders.CopySource))
        {
            strToSignature += HttpHeaders.CopySource;
            strToSignature += ":";
            strToSignature += headData[HttpHeaders.CopySource];
            strToSignature += "\n";
        }

        strToSignature += HttpHeaders.XSecurityToken;
        strToSignature += ":";
        strToSignature += headData[HttpHeaders.XSecurityToken];
        strToSignature += "\n";
        strToSignature += "/";
        strToSignature += headData[HttpHeaders.BucketName];
        strToSignature += "/";
        strToSignature += headData[HttpHeaders.OjbectName];

        string signData = HttpExtensions.HmacSha1Sign(headData[HttpHeaders.AccessKeySecret], strToSignature);
        return signData;
    }
}
