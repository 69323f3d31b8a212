/*
 * Keeps the music catalogue and the player's collected-song state for the waiting room.
 * RoomMusicInfo is filled from one static-data row. MusicData rebuilds filtered lists from the
 * whole static table on every property read, so callers get fresh objects each time. Collection
 * state comes from the server through RefreshMusicCollectInfo and is then kept current by the add
 * and remove calls. LoadMusicIcons must finish before GetMusicIconLoader can return loaders, and
 * RelaseMusicIcon or ClearData releases every loader it stored.
 */
using System.Collections;
using System.Collections.Generic;
using StaticData;
using UnityEngine;

/// <summary>
/// Display-side copy of one music entry, with table codes converted to enums.
/// </summary>
public class RoomMusicInfo
{
    public int MusicID { get; set; }
    public string MusicName { get; set; }
    public string SongerName { get; set; }
    public EMusicLocation MusicLocation { get; set; }
    public bool IsSpecialFocus { get; set; }
    public EMusicLable MusicLable { get; set; }
    public float MusicTime { get; set; }
    public float MusicBpm { get; set; }
    public string SongResName { get; set; }
    public string MusicIcon { get; set; }
    public string IconPath { get; set; }
    public EMusicFlag m_MusicFlag { get; set; }

    /// <summary>
    /// Fills every property from a static-data row, casting the numeric label, type and flag codes
    /// to their enums.
    /// </summary>
    public void SerializeInfo(MusicStaticData musicInfo)
    {
        MusicID = musicInfo.MusicId;
        MusicBpm = musicInfo.BPM;
        MusicLable = (EMusicLable)musicInfo.Lable;
        MusicLocation = (EMusicLocation)musicInfo.MusicType;
        MusicName = musicInfo.MusicName;
        SongerName = musicInfo.SongerName;
        MusicTime = musicInfo.Time;
        SongResName = musicInfo.MusicResource;
        MusicIcon = musicInfo.Cover;
        // A MusicZone of 1 marks the song as special focus; any other value leaves it false.
        IsSpecialFocus = (musicInfo.MusicZone == 1) ? true : false;
        IconPath = musicInfo.IconPath;
        m_MusicFlag = (EMusicFlag)musicInfo.Flag;
    }

    /// <summary>
    /// Copies each property from another instance one by one, so the two objects can later change
    /// independently.
    /// </summary>
    public void SerializeInfo(RoomMusicInfo info)
    {
        MusicID = info.MusicID;
        MusicBpm = info.MusicBpm;
        MusicLable = info.MusicLable;
        MusicLocation = info.MusicLocation;
        MusicName = info.MusicName;
        SongerName = info.SongerName;
        MusicTime = info.MusicTime;
        SongResName = info.SongResName;
        MusicIcon = info.MusicIcon;
        IsSpecialFocus = info.IsSpecialFocus;
        IconPath = info.IconPath;
        m_MusicFlag = info.m_MusicFlag;
    }
}

public class MusicData
{
    //collect music ids that contains the config music key
    private static List<int> s_CollectSongIds = new List<int>();
    /// <summary>
    /// Atlas loaders keyed by music id, filled by LoadMusicIcons and emptied by RelaseMusicIcon.
    /// </summary>
    private static Dictionary<int, AtlasLoader> s_MusicAtalasLoaderDic = new Dictionary<int, AtlasLoader>();

    /// <summary>
    /// Set once the server's collected list has arrived, and never reset here; the music window
    /// checks it to request the list only once.
    /// </summary>
    public static bool s_HasGetCollectedMusic = false;

    /// <summary>
    /// Scans the static rows in table order and returns a new info for the first one flagged
    /// NoviceMatch, or null when no row has that flag.
    /// </summary>
    public static RoomMusicInfo NoviceMatchData
    {
        get
        {
            foreach (var item in StaticDataVisitor.Instance.GetDataEnumerator<MusicStaticData>())
            {
                RoomMusicInfo info = new RoomMusicInfo();
                info.SerializeInfo(item);
                if (info.m_MusicFlag == EMusicFlag.NoviceMatch)
                {
                    return info;
                }
            }
            return null;
        }
    }

    /// <summary>
    /// 当期使用的曲目。
    /// </summary>
    /// <value>The match in use datas.</value>
    public static List<RoomMusicInfo> MatchInUseDatas
    {
        // Builds a new list of new objects on each read, so looping code that reads this property
        // again inside the loop rebuilds it each time.
        get
        {
            List<RoomMusicInfo> ret = new List<RoomMusicInfo>();
            foreach (var item in StaticDataVisitor.Instance.GetDataEnumerator<MusicStaticData>())
            {
                RoomMusicInfo info = new RoomMusicInfo();
                info.SerializeInfo(item);
                if (info.m_MusicFlag == EMusicFlag.MatchInUse)
                {
                    ret.Add(info);
                }
            }
            return ret;
        }
    }

    /// <summary>
    /// 往期的收藏曲目。
    /// </summary>
    /// <value>The sold out collect datas.</value>
    private static List<RoomMusicInfo> SoldOutCollectDatas
    {
        // Past songs are only listed when the player has collected them: the row must be flagged
        // SoldOut and its id must be in s_CollectSongIds.
        get
        {
            List<RoomMusicInfo> ret = new List<RoomMusicInfo>();
            foreach (var item in StaticDataVisitor.Instance.GetDataEnumerator<MusicStaticData>())
            {
                RoomMusicInfo info = new RoomMusicInfo();
                info.SerializeInfo(item);
                if (info.m_MusicFlag == EMusicFlag.SoldOut && s_CollectSongIds.Contains(info.MusicID))
                {
                    ret.Add(info);
                }
            }
            return ret;
        }
    }

    /// <summary>
    /// 获取曲目是否被收藏。
    /// </summary>
    /// <returns><c>true</c>, if is collect by identifier was gotten, <c>false</c> otherwise.</returns>
    /// <param name="musicId">Music identifier.</param>
    public static bool GetIsCollectById(int musicId)
    {
        return s_CollectSongIds.Contains(musicId);
    }

    /// <summary>
    /// 获取选中曲目名字
    /// </summary>
    /// <returns>The music name by I.</returns>
    /// <param name="musicID">Music I.</param>
    public static string GetMusicNameByID(int musicID)
    {
        // Id 0, or any id not in use, gives "Random". The loop does not stop at a match, so with
        // duplicate ids the last match wins.
        string name = "Random";
        foreach (RoomMusicInfo info in MatchInUseDatas)
        {
            if (info.MusicID == musicID)
            {
                name = info.MusicName;
            }
        }
        return name;
    }

    /// <summary>
    /// 根据筛选类型获取对应的曲目列表。
    /// </summary>
    /// <returns>The music item list by filter.</returns>
    /// <param name="filterType">Filter type.</param>
    public static List<RoomMusicInfo> GetMusicItemListByFilter(EFilterMusicType filterType)
    {
        // Candidates are the in-use songs followed by the collected sold-out songs, and that order
        // is kept in the result.
        List<RoomMusicInfo> retListMusicItem = new List<RoomMusicInfo>();
        List<RoomMusicInfo> originDatas = new List<RoomMusicInfo>();
        originDatas.AddRange(MatchInUseDatas);
        originDatas.AddRange(SoldOutCollectDatas);
        // For a filter type none of the branches handles, bAdd stays false and the result is
        // empty.
        bool bAdd = false;
        for (int i = 0; i < originDatas.Count; i++)
        {
            if (filterType == EFilterMusicType.AllArea)
            {
                bAdd = true;
            }
            else if (filterType == EFilterMusicType.CollectArea)
            {
                bAdd = GetIsCollectById(originDatas[i].MusicID);
            }
            else if (filterType == EFilterMusicType.SpecialArea)
            {
                bAdd = originDatas[i].IsSpecialFocus;
            }
            else if (filterType == EFilterMusicType.ChinaLandArea)
            {
                bAdd = originDatas[i].MusicLocation == EMusicLocation.Chinese_Mainland;
            }
            else if (filterType == EFilterMusicType.JASKArea)
            {
                bAdd = originDatas[i].MusicLocation == EMusicLocation.Japan_And_South_Korea;
            }
            else if (filterType == EFilterMusicType.WesternArea)
            {
                bAdd = originDatas[i].MusicLocation == EMusicLocation.Western;
            }
            if (bAdd)
            {
                // Reset after each add so the flag cannot carry over to the next song.
                bAdd = false;
                retListMusicItem.Add(originDatas[i]);
            }
        }
        return retListMusicItem;
    }

    /// <summary>
    /// 曲目数据item
    /// </summary>
    /// <returns>The music info by identifier.</returns>
    /// <param name="musicId">Music identifier.</param>
    public static RoomMusicInfo GetMusicInfoByID(int musicId)
    {
        // Only in-use songs are searched, so a collected sold-out id returns null and logs an
        // error.
        RoomMusicInfo info = null;
        for (int i = 0; i < MatchInUseDatas.Count; i++)
        {
            // Each MatchInUseDatas access rebuilds the list, so the returned object is a fresh
            // copy that is not shared with other callers.
            if (MatchInUseDatas[i].MusicID == musicId)
            {
                info = MatchInUseDatas[i];
                break;
            }
        }
        if (info == null)
        {
            Debug.LogError("music.bytes have not the musicid :" + musicId);
        }
        return info;
    }

    
    /// <summary>
    /// Only the icon loaders are released; collected ids and s_HasGetCollectedMusic stay as they
    /// were.
    /// </summary>
    public static void ClearData()
    {
        RelaseMusicIcon();
    }

    /// <summary>
    /// 加载所有icon资源
    /// </summary>
    public static IEnumerator LoadMusicIcons()
    {
        // Coroutine that loads the atlases one at a time, yielding a frame while each loader is
        // not yet AssetReady.
        int i = 0;
        while (i < MatchInUseDatas.Count)
        {
            AtlasLoader loader = AtlasLoader.LoadAtlas(MatchInUseDatas[i].IconPath);
            while (!loader.AssetReady)
            {
                yield return null;
            }
            // A repeated music id logs an error and keeps the first loader; the later loader is
            // not stored, so release never reaches it.
            if (!s_MusicAtalasLoaderDic.ContainsKey(MatchInUseDatas[i].MusicID))
            {
                s_MusicAtalasLoaderDic.Add(MatchInUseDatas[i].MusicID, loader);
            }
            else
            {
                Debug.LogError("have the same musicId:" + MatchInUseDatas[i].MusicID);
            }
            i++;
        }
    }

    /// <summary>
    /// Returns null, after logging, when LoadMusicIcons has not stored a loader for this id.
    /// </summary>
    public static AtlasLoader GetMusicIconLoader(int musicId)
    {
        AtlasLoader loader = null;
        if (s_MusicAtalasLoaderDic.ContainsKey(musicId))
        {
            loader = s_MusicAtalasLoaderDic[musicId];
        }
        else
        {
            Debug.LogError("have the same musicId:" + musicId);
        }
        return loader;
    }

    /// <summary>
    /// Releases each stored atlas before clearing, so the dictionary never holds loaders that were
    /// already released.
    /// </summary>
    public static void RelaseMusicIcon()
    {
        foreach (KeyValuePair<int, AtlasLoader> pair in s_MusicAtalasLoaderDic)
        {
            pair.Value.ReleaseAtlas();
        }
        s_MusicAtalasLoaderDic.Clear();
    }

    /// <summary>
    /// A non-null list is copied into a new list, so later changes to the caller's list do not
    /// reach the collection. Null empties it. Either way the flag records that the server answered.
    /// </summary>
    public static void RefreshMusicCollectInfo(List<int> list)
    {
        if (list != null)
        {
            s_CollectSongIds = new List<int>(list);
        }
        else
        {
            s_CollectSongIds.Clear();
        }
        s_HasGetCollectedMusic = true;
    }

    /// <summary>
    /// Ignores ids already present, so the list holds no duplicates.
    /// </summary>
    public static void AddMusicCollectInfo(int musicId)
    {
        if (!s_CollectSongIds.Contains(musicId))
        {
            s_CollectSongIds.Add(musicId);
        }
    }

    public static void RemoveMusicCollectInfo(int musicId)
    {
        if (s_CollectSongIds.Contains(musicId))
        {
            s_CollectSongIds.Remove(musicId);
        }
    }
}
