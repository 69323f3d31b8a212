/*
 * Handles photo files on local disk: reference-counted loaders shared per save path, name and
 * size, loading a photo file into a texture, writing downloaded bytes to disk, and pruning photo
 * directories. File paths are built as savePath/photoName_size plus GlobalDefine.PHOTO_EXTENSION,
 * where size is the EPhotoSize member name. PhotoInfo builds and parses photoName strings made of
 * three underscore-separated parts: a hash, a role id and a numeric EPhotoType. A name that does
 * not parse is refused by the local check and by the save. Once the save counter passes 100, the
 * next successful write trims several photo directories to about 10 MiB of their newest files.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.IO;

public class PhotoFtpLoader
{
    /// <summary>
    /// Must split on '_' into exactly three valid parts for PhotoInfo.CreatePhotoInfo to accept it.
    /// </summary>
    private string m_PhotoName = string.Empty;  //id_type_time
    private string m_SavePath = string.Empty;

    /// <summary>
    /// Starts at 1 in the constructor, rises on each LoadPhoto that finds this loader registered,
    /// and falls in RelaseLoader.
    /// </summary>
    private int m_AssetRefer;
    private EPhotoSize m_PhotoSize;

    /// <summary>
    /// Static and shared by all loaders; SaveAsLocalTexture compares it with 100.
    /// </summary>
    public static int s_SaveOPCount = 0;    //存储了多少次文件,每过一定次数，清理就的文件夹
    public PhotoFtpLoader(string photoName, string savePath,EPhotoSize photoSize)
    {
        m_PhotoName = photoName;
        m_SavePath = savePath;
        m_PhotoSize = photoSize;

        m_AssetRefer = 1;
    }

    public PhotoInfo m_PhotoInfo
    {
        get;
        set;
    }

    /// <summary>
    /// The key is savePath + "/" + photoName + "_" + size name, for example "dir/h_42_1_Big".
    /// </summary>
    private static Dictionary<string, PhotoFtpLoader> s_AllTexture = new Dictionary<string, PhotoFtpLoader>();
    public void RelaseLoader()
    {
        m_AssetRefer--;
        // At zero the texture is destroyed and the registry entry is removed, so the next
        // LoadPhoto builds a new loader. The key is rebuilt from the same three fields used in
        // LoadPhoto.
        if (m_AssetRefer <= 0)
        {
            if(m_PhotoInfo != null)
            {
                GameObject.Destroy(m_PhotoInfo.Texture);
                m_PhotoInfo = null;
            }
            
            s_AllTexture.Remove(m_SavePath + "/" + m_PhotoName + "_" + m_PhotoSize);
        }
    }



    /// <summary>
    /// 获取图片加载器
    /// </summary>
    /// <param name="photoName">图片名</param>
    /// <param name="savePath">图片本地路径</param>
    /// <param name="photoSize"></param>
    /// <returns></returns>
    public static PhotoFtpLoader LoadPhoto(string photoName, string savePath, EPhotoSize photoSize)
    {
        PhotoFtpLoader loaderPhoto = null;

        if (s_AllTexture.ContainsKey(savePath + "/" + photoName + "_" + photoSize))
        {
            loaderPhoto = s_AllTexture[savePath + "/" + photoName + "_" + photoSize];
            // A new loader already starts at 1, so only a reused loader is counted up here.
            loaderPhoto.m_AssetRefer++;
        }
        else
        {
            loaderPhoto = new PhotoFtpLoader(photoName, savePath, photoSize);
            s_AllTexture.Add(savePath + "/" + photoName + "_" + photoSize, loaderPhoto);
        }
        return loaderPhoto;
    }

    /// <summary>
    /// 加载本地图片
    /// </summary>
    /// <returns></returns>
    public IEnumerator LoadTextureLocal()
    {
        // Each call replaces any earlier PhotoInfo. CreatePhotoInfo returns null for a name that
        // does not split into three valid parts.
        m_PhotoInfo =  PhotoInfo.CreatePhotoInfo(m_PhotoName);
        
        string filePath = "file://" + m_SavePath + "/" + m_PhotoName + "_" + m_PhotoSize + GlobalDefine.PHOTO_EXTENSION;
        using (WWW www = new WWW(filePath))
        {
            while (www != null && !www.isDone)
            {
                yield return null;
            }

            // On success both the decoded texture and the raw file bytes are kept; on error the
            // PhotoInfo keeps a null Texture.
            if (www.error == null)
            {
                m_PhotoInfo.Texture = www.texture;
                m_PhotoInfo.Bytes = www.bytes;
            }
            else
            {
                Debug.LogError("Load Local failed." + www.error);
            }
        }
    }

    /// <summary>
    /// 判断本地是否已经下载相应的文件
    /// </summary>
    /// <param name="photoName"></param>
    /// <param name="savePath"></param>
    /// <param name="photoSize"></param>
    /// <returns></returns>
    public static bool JudgeHasTextureLocal(string photoName, string savePath, EPhotoSize photoSize = EPhotoSize.Big)
    {
        // The name must parse: an invalid name logs and returns false even if a matching file
        // exists.
        PhotoInfo info = PhotoInfo.CreatePhotoInfo(photoName);
        if (info != null)
        {
            string filePath = savePath + "/" + photoName + "_" + photoSize + GlobalDefine.PHOTO_EXTENSION;
            bool result = File.Exists(filePath);
            return result;
        }
        Debug.LogError("photoname:"+photoName + "  is not available");
        return false;
    }

    /// <summary>
    /// //直接存储为本地，
    /// </summary>
    /// <param name="b"></param>
    /// <param name="photoName"></param>
    /// <param name="savePath"></param>
    /// <param name="photoSize"></param>
    public static void SaveAsLocalTexture(byte[] b, string photoName, string savePath, EPhotoSize photoSize = EPhotoSize.Big)
    {
        if (b != null && b.Length > 0)
        {
            // An existing file is never overwritten. The counter rises before the name is checked,
            // so invalid names are counted too.
            if (!JudgeHasTextureLocal(photoName, savePath, photoSize))
            {
                s_SaveOPCount++;

                PhotoInfo info = PhotoInfo.CreatePhotoInfo(photoName);
                if (info != null)
                {
                    if (!Directory.Exists(savePath))
                    {
                        Directory.CreateDirectory(savePath);
                    }
                    string fileSavePath = savePath + "/" + photoName + "_" + photoSize + GlobalDefine.PHOTO_EXTENSION;

                    // FileMode.Create creates the file or truncates an existing one.
                    using (FileStream savefile = new FileStream(fileSavePath, FileMode.Create))
                    {
                        savefile.Write(b, 0, b.Length);
                    }

                    // The counter is reset only after a write, so if the count passes 100 on an
                    // invalid name, the trim waits for the next successful save.
                    if (s_SaveOPCount > 100)
                    {
                        s_SaveOPCount = 0;
                        ReleasePhotoDir(GlobalDefine.AppDir + GlobalDefine.s_PhotoStrangeFaceMidDir, false);
                        ReleasePhotoDir(GlobalDefine.AppDir + GlobalDefine.s_PhotoFaceMidDir, false);
                        ReleasePhotoDir(GlobalDefine.AppDir + GlobalDefine.s_PhotoProfileDir, false);
                        ReleasePhotoDir(GlobalDefine.AppDir + GlobalDefine.s_PersonalPhotoWallDir, false);
                        ReleasePhotoDir(GlobalDefine.AppDir + GlobalDefine.s_PhotoFaceMidDir, false);
                    }
                }
                else
                {
                    Debug.LogError("photoname:"+photoName + "  is not available");
                }
            }
        }
    }

    /// <summary>
    /// Creates the directory if it is missing. With isEmpty true, every file directly in it is
    /// deleted. Otherwise files are sorted newest first by LastWriteTime and kept until the running
    /// size total exceeds 10 MiB. The check runs before the current file is added, so the file that
    /// crosses the limit is still kept: sizes 6, 5 and 4 MB give totals 0, 6 and 11 at the checks,
    /// so only the 4 MB file is deleted. Deletion failures are logged and the loop continues.
    /// </summary>
    public static void ReleasePhotoDir(string strPathDir, bool isEmpty)
    {
        if (!System.IO.Directory.Exists(strPathDir))
        {
            System.IO.Directory.CreateDirectory(strPathDir);
        }

        if (isEmpty)
        {
            string[] filePaths = System.IO.Directory.GetFiles(strPathDir);
            for (int i = 0; i < filePaths.Length; i++)
            {
                try
                {
                    File.Delete(filePaths[i]);
                }
                catch (Exception e)
                {
                    Debug.LogError(e);
                }
            }
        }
        else
        {
            DirectoryInfo dinfo = new DirectoryInfo(strPathDir);
            List<FileInfo> listFileInfos = new List<FileInfo>(dinfo.GetFiles()); //获取图片目录里的文件 info

            listFileInfos.Sort(
                   (FileInfo a, FileInfo b) =>
                   {
                       return b.LastWriteTime.CompareTo(a.LastWriteTime);
                   }
            );//上次写入时间做排序

            // 10 * 1024 * 1024 = 10,485,760 bytes.
            long allowSize = 10 * 1024 * 1024;
            long startSize = 0;
            for (int i = 0; i < listFileInfos.Count; i++)
            {
                if (startSize > allowSize)
                {
                    try
                    {
                        File.Delete(listFileInfos[i].FullName);
                    }
                    catch (Exception e)
                    {
                        Debug.LogError(e);
                    }
                }
                startSize += listFileInfos[i].Length;
            }
        }

    }

    /// <summary>
    /// Compares each file name, with its extension removed, against the list. For files written by
    /// SaveAsLocalTexture, entries must therefore include the size suffix, for example
    /// "h_42_1_Big". Replace removes every occurrence of the extension text, not only the trailing
    /// one.
    /// </summary>
    public static void ReleasePhotoDir(string strPathDir, List<string> needPhotoNameList)
    {
        if (!System.IO.Directory.Exists(strPathDir))
        {
            System.IO.Directory.CreateDirectory(strPathDir);
        }

        //删除掉携带的user信息里没有的里的图片，
        DirectoryInfo dinfo = new DirectoryInfo(strPathDir);
        List<FileInfo> listFileInfos = new List<FileInfo>(dinfo.GetFiles()); //获取图片目录里的文件 info

        for (int i = 0; i < listFileInfos.Count; i++)
        {
            if (!needPhotoNameList.Contains(listFileInfos[i].Name.Replace(listFileInfos[i].Extension, string.Empty)))
            {
                try
                {
                    File.Delete(listFileInfos[i].FullName);
                }
                catch (Exception e)
                {
                    Debug.LogError(e);
                }
            }
        }
    }
}




/// <summary>
/// Member names become part of file names and registry keys through string concatenation, so
/// renaming a member changes those paths.
/// </summary>
public enum EPhotoSize
{
    Big = 0,
    Small
}

/// <summary>
///  图片服务器里图片的命名规则 是 uuid_roleID_type_size 所以拆分下来默认后两项为photoinfo的PhotoName
/// </summary>
public class PhotoInfo
{
    public string PhotoName
    {
        get;
        set;
    }
    public UInt64 RoleId
    {
        get;
        set;
    }
    public EPhotoType PhotoType
    {
        get;
        set;
    }

    public Texture2D Texture
    {
        get;
        set;
    }

    public byte[] Bytes//图片服务器原始bytes
    {
        get;
        set;
    }
    
    /// <summary>
    /// Gives a name CreatePhotoInfo can parse as long as the hash text contains no '_': roleId 42
    /// and a type of value 1 give "&lt;hash&gt;_42_1".
    /// </summary>
    public static string CreatePhotoName(string uuid, UInt64 roleId, EPhotoType photoType)
    {
        string name = AlgorithmMD5.BytesMD5(AlgorithmMD5.MD5Hash(uuid));
        return name + "_" + roleId + "_" + (int)photoType;
    }

    public static string CreatePhotoName(byte[] bytes, UInt64 roleId, EPhotoType photoType)
    {
        string name = AlgorithmMD5.BytesMD5(bytes);
        return name + "_" + roleId + "_" + (int)photoType;
    }

    /// <summary>
    /// Returns null for null input and for a name that does not split into exactly three parts, in
    /// which case nothing is logged. It also returns null, with a log, for a role id that is not a
    /// UInt64 or a type number not defined in EPhotoType. For example, "h_42_1" parses if 1 is
    /// defined, while "h_x_1" logs the role id and returns null. Texture and Bytes stay unset.
    /// </summary>
    public static PhotoInfo CreatePhotoInfo(string photoNameWithOutSizeInfo)
    {
        if (photoNameWithOutSizeInfo == null)
        {
            return null;
        }
        PhotoInfo photoInfo = new PhotoInfo();
        photoInfo.PhotoName = photoNameWithOutSizeInfo;
        string[] strs = photoNameWithOutSizeInfo.Split('_');
        bool isAvaliable = true;
        if (strs.Length == 3)
        {
            UInt64 roleId = 0;
            if (isAvaliable)
            {
                if (UInt64.TryParse(strs[1], out roleId))
                {
                    photoInfo.RoleId = roleId;
                }
                else
                {
                    isAvaliable = false;
                    Debug.LogError("roleId: "+ strs[1]);
                }
            }
            

            if (isAvaliable)
            {
                int typeInt = 0;
                if (int.TryParse(strs[2], out typeInt) && Enum.IsDefined(typeof(EPhotoType), typeInt))
                {
                    photoInfo.PhotoType = (EPhotoType)typeInt;
                }
                else
                {
                    isAvaliable = false;
                    Debug.LogError("photoType: "+ strs[2]);
                }
            }
            
        }
        else
        {
            isAvaliable = false;
        }

        if (!isAvaliable)
        {
            return null;
        }

        return photoInfo;
    }

    /// <summary>
    /// Keeps the first two parts and replaces the third with the type's number: renaming "h_42_1"
    /// to a type of value 2 gives "h_42_2". Any other part count logs and returns an empty string.
    /// </summary>
    public static string Rename(string oldName, EPhotoType photoType)
    {
        string[] strs = oldName.Split('_');
        if (strs.Length == 3)
        {
            string newName = strs[0] + "_" + strs[1] + "_" + (int)photoType;
            return newName;
        }
        Debug.LogError("oldName is not available:" + oldName);
        return string.Empty;
    }





}
