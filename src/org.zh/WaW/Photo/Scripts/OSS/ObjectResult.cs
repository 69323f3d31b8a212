/*
 * Holds the results a loader exposes. GetPhotoResult collects listed photo paths and their names,
 * and UploadPhotoResult decodes a JSON reply through MiniJSON.
 */
using System;
using System.Collections.Generic;
using System.Collections;

public class GetPhotoResult
{
    public ErrorCode errCode;
    public List<string> picturePaths = new List<string>();
    public List<string> pictureNameList = new List<string>();
    public void AddPicture(string picturePath)
    {
        picturePaths.Add(picturePath);
        // Keeps the third "/"-separated part, so "42/3/abc" gives "abc"; a path with fewer than
        // two "/" throws IndexOutOfRangeException.
        pictureNameList.Add(picturePath.Split('/')[2]);
    }

    public int PictureCount
    {
        get
        {
            return pictureNameList.Count;
        }
    }

    public void Clear()
    {
        // Reset to ErrorCode.Max until a listing sets Succeed or PicNotFound.
        errCode = ErrorCode.Max;
        picturePaths.Clear();
        pictureNameList.Clear();
    }
}

public class UploadPhotoResult
{
    public UInt64 role_id;
    public UInt32 platform;
    public string errCode;
    public string picturePath;

    public void Serialize(string info)
    {
        Hashtable ht = MiniJSON.jsonDecode(info) as Hashtable;
        errCode = ht["errCode"] as string;
        role_id = UInt64.Parse(ht["role_id"].ToString());
        platform = UInt32.Parse(ht["platform"].ToString());
        picturePath = ht["picturePath"] as string;
    }

    public void Clear()
    {
        role_id = 0;
        platform = 0;
        errCode = String.Empty;
        picturePath = String.Empty;
    }
}
