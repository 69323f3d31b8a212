/*
 * Holds the temporary storage credential, endpoints and bucket decoded from the picture server's
 * JSON reply. OSSPhotoLoader keeps one shared instance and reads its fields to sign every bucket
 * request.
 */
using UnityEngine;
using System.Collections;
using System;

public class StSToken
{
	string errCode;
	public int Status;
	public string AccessKeyId;
	public string AccessKeySecret;
	public string SecurityToken;
	public string Expiration;
	public string EndPoiont;
	public string BucketName;
    public string CallbackUrl;
    public string ImgEndPoiont;
    public DateTime ExpriationTime;
    public static bool s_IsLoading;
    public ErrorCode errorCode = ErrorCode.Max;
    	
	public void Serialize(String info)
	{
		Debug.Log("=====StSToken");
	    Hashtable ht = MiniJSON.jsonDecode (info) as Hashtable;
	    try
	    {
			errCode = ht["errCode"] as string;
			// The errCode string must match an ErrorCode name exactly, and any other string gives
			// ErrorCode.Loaded. A missing value throws inside the try, which leaves the remaining
			// fields unassigned.
			if (Enum.IsDefined(typeof(ErrorCode), errCode))
			{
				errorCode = (ErrorCode)Enum.Parse(typeof(ErrorCode), errCode);
			}else{
				Debug.LogError("GetStSToken failed errorCode:" + errorCode);
				errorCode = ErrorCode.Loaded;
			}
			float status;
			// Status is read as a float and truncated, so "3" and "3.0" both give 3; an
			// unparseable value leaves the previous Status.
			if(float.TryParse(ht["Status"].ToString(), out status))
				Status = (int)status;
			AccessKeyId = ht["AccessKeyId"] as string;
	        AccessKeySecret = ht["AccessKeySecret"] as string;
	        SecurityToken = ht["SecurityToken"] as string;
	        Expiration = ht["Expiration"] as string;
	        // When parsing fails, TryParse leaves ExpriationTime at DateTime.MinValue, and reading
	        // of the other fields continues.
	        if(!DateTime.TryParse(Expiration, out ExpriationTime))
	        {
	            Debug.LogError("GetStSToken ExpriationTime Failed:" + Expiration);
	        }
		EndPoiont = ht["EndPoiont"] as string;
		BucketName = ht["BucketName"] as string;
        CallbackUrl = ht["CallbackUrl"] as string;
        ImgEndPoiont = ht["ImgEndPoiont"] as string;
	    }
	    catch (Exception ex)
	    {
	        Debug.LogError(ex.Message);
	    }
	}

	/// <summary>
	/// Resets the strings and Status; errorCode, ImgEndPoiont and ExpriationTime keep their values.
	/// </summary>
	void Clear()
	{
		errCode = string.Empty;
		Status = 0;
		AccessKeyId = string.Empty;
		AccessKeySecret = string.Empty;
		SecurityToken = string.Empty;
		Expiration = string.Empty;
		EndPoiont= string.Empty;
		BucketName= string.Empty;
        CallbackUrl = string.Empty;
	}
}
