/*
 * Reads source folders from the command line, loads static-data tables from byte files, checks
 * them for duplicate ids, empty fields and broken cross-table links, then copies the assets they
 * reference into a publish directory. StartFilter runs the steps in a fixed order: argument
 * parsing, LoadAllBytes, AnalyzeData, CopyResource. LoadAllBytes fills the static dictionaries and
 * name lists that the two later steps read, so those steps only make sense after it. All state is
 * static and nothing here clears it. Every finding goes through WriteLog, which appends to the
 * file given by -AutoFilterLog.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Text.RegularExpressions;
using System.IO;
using StaticData;
using Protocols;

internal class StaticDataFilter
{
    /// <summary>
    /// When true, icon names are collected per atlas while loading, and AnalyzeData checks them
    /// against the icon source folders. Nothing in this class assigns it, so these checks are
    /// skipped unless the initializer is changed.
    /// </summary>
    private static bool s_TestIconAtlas = false;

    /// <summary>
    /// When true, AnalyzeData lists the animation, dress and effect source files that no table
    /// refers to. Like s_TestIconAtlas, nothing in this class sets it.
    /// </summary>
    private static bool s_DebugUseInfo = false;

    /// <summary>
    /// Target of every WriteLog call, opened in append mode. It must be set by -AutoFilterLog
    /// before the first log line, because StreamWriter throws on an empty path.
    /// </summary>
    static string s_LogFile = string.Empty;

    /// <summary>
    /// Root for every copied asset and for the "/StaticData" output of LoadStaticBytes.
    /// </summary>
    static string s_strPublishResDir = string.Empty;

    static string s_txt_DecorateDir = string.Empty;

    static string s_txt_AniDir = string.Empty;

    static string s_txt_IconDir = string.Empty;

    static string s_txt_MusicDir = string.Empty;

    /// <summary>
    /// Decorate animation names from the accessory table's Animation1-3 fields. AddDecorateAni
    /// keeps them unique.
    /// </summary>
    static List<string> s_DecorateAniList = new List<string>();

    /// <summary>
    /// Dance animation names read from each music controller file's "Motion:" lines. AddDanceAni
    /// keeps them unique.
    /// </summary>
    static List<string> s_DanceAniList = new List<string>();

    /// <summary>
    /// Dress model names from item ModuleName fields, plus four fixed heads added in CopyResource.
    /// </summary>
    static List<string> s_ModelList = new List<string>();

    /// <summary>
    /// Effect names from hand effects and from buffs whose script adds an effect. AnalyzeData and
    /// CopyResource both read this list.
    /// </summary>
    static List<string> s_EffectList = new List<string>();

    /// <summary>
    /// Atlas name mapped to the icon names the tables use from it. Filled only when s_TestIconAtlas
    /// is set.
    /// </summary>
    static Dictionary<string, List<string>> s_AtlasDic = new Dictionary<string, List<string>>();

    /// <summary>
    /// Keyed by MusicResource, not by an id, so a second song with the same resource counts as a
    /// duplicate.
    /// </summary>
    static Dictionary<string, MusicStaticData> m_MusicDic = new Dictionary<string, MusicStaticData>();

    static Dictionary<int, ItemStaticData> m_ItemDic = new Dictionary<int, ItemStaticData>();

    static Dictionary<int, AccessoryAnimaStaticData> m_AccessoryAniDic = new Dictionary<int, AccessoryAnimaStaticData>();

    static Dictionary<int, SpecialItemResStaticData> m_SpeicalItemDic = new Dictionary<int, SpecialItemResStaticData>();

    static Dictionary<int, HandEffectStaticData> m_HandEffectDic = new Dictionary<int, HandEffectStaticData>();

    static Dictionary<int, BuffStaticData> m_BuffDic = new Dictionary<int, BuffStaticData>();

    static Dictionary<int, QuickGoods> m_QuickGoodsDic = new Dictionary<int, QuickGoods>();

    static Dictionary<int, MomoGoods> m_MomoGoodsDic = new Dictionary<int, MomoGoods>();

    static Dictionary<int, RecommendClothStaticData> m_RecommendClothDic = new Dictionary<int, RecommendClothStaticData>();

    /// <summary>
    /// Each recognised switch takes the argument after it as its value, and a switch at the very
    /// end with no value is ignored. For example, "-AniDir D:/ani" sets s_txt_AniDir to "D:/ani".
    /// If a switch appears twice, the later value wins.
    /// </summary>
    private static void StartFilter()
    {
        string[] szCommandlineArgs = Environment.GetCommandLineArgs();

        for (int i = 0; i < szCommandlineArgs.Length; ++i)
        {
            if (szCommandlineArgs[i].Equals("-AutoFilterLog") && (i + 1 < szCommandlineArgs.Length))
            {
                s_LogFile = szCommandlineArgs[i + 1];
            }
            else if (szCommandlineArgs[i].Equals("-PublishResDir") && (i + 1 < szCommandlineArgs.Length))
            {
                s_strPublishResDir = szCommandlineArgs[i + 1];
            }
            else if (szCommandlineArgs[i].Equals("-DecorateDir") && (i + 1 < szCommandlineArgs.Length))
            {
                s_txt_DecorateDir = szCommandlineArgs[i + 1];
            }
            else if (szCommandlineArgs[i].Equals("-AniDir") && (i + 1 < szCommandlineArgs.Length))
            {
                s_txt_AniDir = szCommandlineArgs[i + 1];
            }
            else if (szCommandlineArgs[i].Equals("-IconDir") && (i + 1 < szCommandlineArgs.Length))
            {
                s_txt_IconDir = szCommandlineArgs[i + 1];
            }
            else if (szCommandlineArgs[i].Equals("-MusicDir") && (i + 1 < szCommandlineArgs.Length))
            {
                s_txt_MusicDir = szCommandlineArgs[i + 1];
            }
        }

        // The log opens by noting which optional checks are off. This is the first WriteLog call,
        // so s_LogFile must already be set.
        if (!s_DebugUseInfo)
        {
            WriteLog("没有打印未使用资源");
        }

        if (!s_TestIconAtlas)
        {
            WriteLog("没有检测Icon的正确性");
        }
        WriteLog(string.Empty);

        // The order matters: AnalyzeData and CopyResource only read the collections that
        // LoadAllBytes fills.
        LoadAllBytes();

        AnalyzeData();

        CopyResource();
    }

    private static void LoadAllBytes()
    {
        // WriteLogDelegate has an empty body, so the visitor's own messages are discarded rather
        // than written to the log.
        StaticData.StaticDataVisitor.Instance.Init(WriteLogDelegate);

        // Each bytes file is loaded with every table type it holds. item.bytes, for example, holds
        // four types, which are read back below through GetDataEnumerator. The bool results are
        // not checked here.
        LoadStaticBytes("music.bytes", typeof(MusicStaticData));

        LoadStaticBytes("item.bytes", typeof(ItemStaticData), typeof(AccessoryAnimaStaticData), typeof(SpecialItemResStaticData), typeof(HandEffectStaticData));

        LoadStaticBytes("buff.bytes", typeof(BuffStaticData));

        LoadStaticBytes("mall.bytes", typeof(QuickGoods), typeof(MomoGoods), typeof(RecommendClothStaticData));

        //音乐
        foreach (MusicStaticData musicStaticData in StaticData.StaticDataVisitor.Instance.GetDataEnumerator<MusicStaticData>())
        {
            // Flag 2 entries are logged and skipped, and flags of 4 or more are logged as unknown.
            // Only flags 0, 1 and 3 reach the dictionary.
            if (musicStaticData.Flag != 2)
            {
                if (musicStaticData.Flag < 4)
                {
                    if (string.IsNullOrEmpty(musicStaticData.MusicResource))
                    {
                        WriteLog(musicStaticData.MusicName + "的音乐资源名称 MusicResource 为空！ " + musicStaticData.MusicResource);
                    }

                    // An entry with an empty resource is logged above and never added. So it
                    // passes this check every time, never triggers the duplicate message, and
                    // still goes on to the icon and controller steps.
                    if (!m_MusicDic.ContainsKey(musicStaticData.MusicResource))
                    {
                        if (!string.IsNullOrEmpty(musicStaticData.MusicResource))
                        {
                            m_MusicDic.Add(musicStaticData.MusicResource, musicStaticData);
                        }

                        if (s_TestIconAtlas)
                        {
                            if (string.IsNullOrEmpty(musicStaticData.IconPath))
                            {
                                // A missing IconPath or Cover is only reported for flag 1. Flag 0
                                // and 3 entries without them are skipped silently.
                                if (musicStaticData.Flag == 1)
                                {
                                    WriteLog("音乐表 音乐路径 IconPath 为空！   音乐:" + musicStaticData.MusicName + "  " + musicStaticData.MusicResource + "   音乐类型：" + (EMusicFlag)musicStaticData.Flag);
                                }
                            }
                            else if (string.IsNullOrEmpty(musicStaticData.Cover))
                            {
                                if (musicStaticData.Flag == 1)
                                {
                                    WriteLog("音乐表 封面名称 Cover 为空！   音乐:" + musicStaticData.MusicName + "  " + musicStaticData.MusicResource + "   音乐类型：" + (EMusicFlag)musicStaticData.Flag);
                                }
                            }
                            else
                            {
                                AddAtalsIcon(musicStaticData.IconPath, musicStaticData.Cover);
                            }
                        }

                        // Only flags 0 and 1 have controller files. CopyResource uses the same
                        // test to decide which "_c"/"_s" pair to copy.
                        if (musicStaticData.Flag == 1 || musicStaticData.Flag == 0)
                        {
                            //添加音乐动画组合
                            string controllerFile = s_txt_AniDir + "/Controller/" + musicStaticData.MusicResource + "_s";
                            if (System.IO.File.Exists(controllerFile))
                            {       
                                string[] textArray = File.ReadAllLines(controllerFile, GlobalDefine.DefaultEncoding);
                            
                                foreach (string line in textArray)
                                {
                                    if (line.StartsWith("Motion:"))
                                    {
                                        // Only the exact upper-case ".FBX" text is removed. For
                                        // example, "Motion: dance01.FBX\r" becomes "dance01",
                                        // which names a file under AniDir/Dance that CopyResource
                                        // copies.
                                        string strName = line.Replace("Motion:", string.Empty).Replace(".FBX", string.Empty).Trim(new char[] { ' ', '\r', '\n' });
                                        if (!string.IsNullOrEmpty(strName))
                                        {
                                            AddDanceAni(strName);
                                        }
                                        else
                                        {
                                            WriteLog(musicStaticData.MusicResource + "_s  有 \"Motion:\"  动画节点为空的情况， 请检查对应controller");
                                        }
                                    }
                                }
                            }
                            else
                            {
                                WriteLog("--> load file fail, file not exist: " + controllerFile);
                            }
                        }                        
                    }
                    else
                    {
                        WriteLog(musicStaticData.MusicName + "使用了重复的歌曲资源：" + musicStaticData.MusicResource + "  需要检查 音乐表 Music.xlsx");
                    }
                }
                else
                {
                    WriteLog("未知音乐类型：" + musicStaticData.MusicName + "  Flag:" + musicStaticData.Flag);
                }
            }
            else
            {
                WriteLog("下架音乐：" + musicStaticData.MusicName);
            }            
        }
        WriteLog(string.Empty);
        WriteLog("=====音乐表：MusicStaticData loading完成=====");
        WriteLog(string.Empty);

        //特殊物品
        foreach (var voc in StaticData.StaticDataVisitor.Instance.GetDataEnumerator<SpecialItemResStaticData>())
        {
            // A duplicate id is logged and the first entry is kept. Its icon is still recorded
            // below either way.
            if (m_SpeicalItemDic.ContainsKey(voc.Id))
            {
                WriteLog("物品表 SpecialItemResStaticData 重复Id：" + voc.Id);
            }
            else
            {
                m_SpeicalItemDic.Add(voc.Id, voc);
            }

            if (s_TestIconAtlas)
            {
                if (string.IsNullOrEmpty(voc.IconPath))
                {
                    WriteLog("特殊道具资源：" + voc.Res + "  IconPath为空");
                }
                else if (string.IsNullOrEmpty(voc.Icon))
                {
                    WriteLog("特殊道具资源：" + voc.Res + "  Icon为空");
                }
                else
                {
                    AddAtalsIcon(voc.IconPath, voc.Icon);
                }
            }
        }
        WriteLog(string.Empty);
        WriteLog("=====物品表：SpecialItemResStaticData loading完成=====");
        WriteLog(string.Empty);

        //饰品动画
        foreach (var dicUnit in StaticData.StaticDataVisitor.Instance.GetDataEnumerator<AccessoryAnimaStaticData>())
        {
            if (m_AccessoryAniDic.ContainsKey(dicUnit.Id))
            {
                WriteLog("物品表 AccessoryAnimaStaticData 重复Id：" + dicUnit.Id);
            }
            else
            {
                m_AccessoryAniDic.Add(dicUnit.Id, dicUnit);
            }

            // Only Animation1 is required. Animation2 and 3 are optional, and empty ones are
            // skipped without a log line.
            if (!string.IsNullOrEmpty(dicUnit.Animation1))
            {
                AddDecorateAni(dicUnit.Animation1);
            }
            else
            {
                WriteLog("饰品动画  动画1不存在!   Id:" + dicUnit.Id);
            }

            if (!string.IsNullOrEmpty(dicUnit.Animation2))
            {
                AddDecorateAni(dicUnit.Animation2);
            }

            if (!string.IsNullOrEmpty(dicUnit.Animation3))
            {
                AddDecorateAni(dicUnit.Animation3);
            }
        }
        WriteLog(string.Empty);
        WriteLog("=====物品表：AccessoryAnimaStaticData loading完成=====");
        WriteLog(string.Empty);

        {
            ////手部特效
            List<string> effNameList = new List<string>();
            foreach (var dicUnit in StaticData.StaticDataVisitor.Instance.GetDataEnumerator<HandEffectStaticData>())
            {
                if (!string.IsNullOrEmpty(dicUnit.EffectName))
                {
                    if (effNameList.Contains(dicUnit.EffectName))
                    {
                        WriteLog("Item.xlsx 手部特效  手部拖尾特效重复:" + dicUnit.EffectName);
                    }
                    else
                    {
                        effNameList.Add(dicUnit.EffectName);
                        // s_EffectList may already hold this name from another source. The extra
                        // Contains check keeps it unique there, while effNameList handles the
                        // duplicate report.
                        if (!s_EffectList.Contains(dicUnit.EffectName))
                        {
                            s_EffectList.Add(dicUnit.EffectName);
                        }
                    }
                }
                else
                {
                    WriteLog("手部特效  手部拖尾特效字段为空   Id:" + dicUnit.Id);
                }
            }
            WriteLog(string.Empty);
            WriteLog("=====物品表：HandEffectStaticData loading完成=====");
            WriteLog(string.Empty);

            ////特效Buff
            foreach (var dicUnit in StaticData.StaticDataVisitor.Instance.GetDataEnumerator<BuffStaticData>())
            {
                // Buffs with ids below 100000 are never stored. So AddBuffId, which looks ids up
                // in m_BuffDic, ignores them.
                if (dicUnit.Id < 100000)
                {
                    continue;
                }

                if (m_BuffDic.ContainsKey(dicUnit.Id))
                {
                    WriteLog("特效  Buff.xlsx  特效基因  重复Id:" + dicUnit.Id);
                }
                else
                {
                    m_BuffDic.Add(dicUnit.Id, dicUnit);
                }

                if (!string.IsNullOrEmpty(dicUnit.Param1))
                {
                    if (effNameList.Contains(dicUnit.Param1))
                    {
                        WriteLog("特效  Buff.xlsx  特效基因  参数1重复   Param1:" + dicUnit.Param1);
                    }
                    else
                    {
                        effNameList.Add(dicUnit.Param1);
                    }
                }
                else
                {
                    WriteLog("特效  Buff.xlsx  特效基因  参数1为空   Id:" + dicUnit.Id);
                }

                // Effect buffs are expected to carry their data in Param1 only. Any value in
                // Param2 or Param3 is logged.
                if (!string.IsNullOrEmpty(dicUnit.Param2) || !string.IsNullOrEmpty(dicUnit.Param3))
                {
                    WriteLog("特效  Buff.xlsx  特效基因  参数2或者参数3不为空   Id:" + dicUnit.Id);
                }
            }
            WriteLog(string.Empty);
            WriteLog("=====基因表：BuffStaticData loading完成=====");
            WriteLog(string.Empty);


            //物品
            foreach (var dicUnit in StaticData.StaticDataVisitor.Instance.GetDataEnumerator<ItemStaticData>())
            {
                if (m_ItemDic.ContainsKey(dicUnit.Id))
                {
                    WriteLog("物品表 ItemStaticData 重复Id：" + dicUnit.Id);
                }
                else
                {
                    m_ItemDic.Add(dicUnit.Id, dicUnit);
                }

                // Items that are props need no model. Every other item must name one in
                // ModuleName.
                if (!dicUnit.IsProps())
                {
                    if (!string.IsNullOrEmpty(dicUnit.ModuleName))
                    {
                        AddModel(dicUnit.ModuleName);
                    }
                    else
                    {
                        WriteLog("物品表 Id:" + dicUnit.Id + "  模型名称为空");
                    }
                }

                if (s_TestIconAtlas)
                {
                    if (string.IsNullOrEmpty(dicUnit.IconPath))
                    {
                        WriteLog("物品表 Id:" + dicUnit.Id + "  图标路径 IconPath为空");
                    }
                    else if (string.IsNullOrEmpty(dicUnit.Icon))
                    {
                        WriteLog("物品表 Id:" + dicUnit.Id + "  图标名称 Icon为空");
                    }
                    else
                    {
                        AddAtalsIcon(dicUnit.IconPath, dicUnit.Icon);
                    }
                }

                // Each of the five buff slots may pull a Param1 effect name into s_EffectList.
                // AddBuffId skips zero or negative slots.
                AddBuffId(dicUnit.BuffId1);

                AddBuffId(dicUnit.BuffId2);

                AddBuffId(dicUnit.BuffId3);

                AddBuffId(dicUnit.BuffId4);

                AddBuffId(dicUnit.BuffId5);
            }
            WriteLog(string.Empty);
            WriteLog("=====物品表：ItemStaticData loading完成=====");
            WriteLog(string.Empty);
            ////商城
            foreach (var dicUnit in StaticData.StaticDataVisitor.Instance.GetDataEnumerator<MomoGoods>())
            {
                if (m_MomoGoodsDic.ContainsKey(dicUnit.Id))
                {
                    WriteLog("商城表 MomoGoods 重复Id：" + dicUnit.Id);
                }
                else
                {
                    m_MomoGoodsDic.Add(dicUnit.Id, dicUnit);
                }
            }
            WriteLog(string.Empty);
            WriteLog("=====商城表：MomoGoods loading完成=====");
            WriteLog(string.Empty);
            ////快捷商品
            foreach (var dicUnit in StaticData.StaticDataVisitor.Instance.GetDataEnumerator<QuickGoods>())
            {
                if (m_QuickGoodsDic.ContainsKey(dicUnit.Id))
                {
                    WriteLog("商城表 QuickGoods 重复Id：" + dicUnit.Id);
                }
                else
                {
                    m_QuickGoodsDic.Add(dicUnit.Id, dicUnit);
                }
            }
            WriteLog(string.Empty);
            WriteLog("=====商城表：QuickGoods loading完成=====");
            WriteLog(string.Empty);
            ////推荐搭配表
            foreach (var dicUnit in StaticData.StaticDataVisitor.Instance.GetDataEnumerator<RecommendClothStaticData>())
            {
                if (m_RecommendClothDic.ContainsKey(dicUnit.Id))
                {
                    WriteLog("商城表 RecommendClothStaticData 重复Id：" + dicUnit.Id);
                }
                else
                {
                    m_RecommendClothDic.Add(dicUnit.Id, dicUnit);
                }
            }
            WriteLog(string.Empty);
            WriteLog("=====商城表：RecommendClothStaticData loading完成=====");
            WriteLog(string.Empty);
        }
    }

    private static void AnalyzeData()
    {
        if (s_TestIconAtlas)
        {
            // Icon sources are looked up in a sibling folder of IconDir. Each subfolder is one
            // atlas, keyed by its lower-cased name.
            string strIconDir = s_txt_IconDir+"/../IconFactory/Assets/Source/Icon";
  
            Dictionary<string, List<string>> allIconAtlasDict = new Dictionary<string, List<string>>();

            if (System.IO.Directory.Exists(strIconDir))
            {
                DirectoryInfo fileDirectory = new DirectoryInfo(strIconDir);
                DirectoryInfo[] directory = fileDirectory.GetDirectories();
                foreach (DirectoryInfo dir in directory)
                {
                    allIconAtlasDict.Add(dir.Name.ToLower(), GetFilesByDir(dir.FullName));
                }
            }
            else
            {
                WriteLog("Path Error:" + strIconDir);
            }

            // Matched icons are removed from allIconAtlasDict, so what is left afterwards is the
            // set of unused icons. Atlas keys from the tables are not lower-cased, so an
            // upper-case atlas name in data is reported as missing.
            foreach (var dicKv in s_AtlasDic)
            {
                if (allIconAtlasDict.ContainsKey(dicKv.Key))
                {
                    for (int i = 0; i < dicKv.Value.Count; ++i)
                    {
                        if (!allIconAtlasDict[dicKv.Key].Contains(dicKv.Value[i]))
                        {
                            WriteLog("图集：" + dicKv.Key + "  不存在ICon:" + dicKv.Value[i]);
                        }
                        else
                        {
                            allIconAtlasDict[dicKv.Key].Remove(dicKv.Value[i]);
                        }
                    }
                }
                else
                {
                    WriteLog("图集：" + dicKv.Key + "  不存在！！！");
                }
            }
            WriteLog(string.Empty);

            foreach (var dicKv in allIconAtlasDict)
            {
                // The "biaoqing" atlas is left out of the unused-icon report.
                if (dicKv.Key == "biaoqing")
                {
                    continue;
                }

                for (int i = 0; i < dicKv.Value.Count; ++i)
                {
                    WriteLog("图集：" + dicKv.Key + "  ICon:" + dicKv.Value[i] + "  未使用");
                }
            }
            WriteLog(string.Empty);
            WriteLog("=====Icon分析完毕=====");
            WriteLog(string.Empty);

        }

        // Quick goods and mall goods are checked by ItemId against item ids loaded from
        // item.bytes.
        foreach (var dicUnit in m_QuickGoodsDic.Values)
        {
            if (!m_ItemDic.ContainsKey(dicUnit.ItemId))
            {
                WriteLog("商城表  快捷商品：" + dicUnit.ItemId + "  在物品表中不存在");
            }
        }

        foreach (var dicUnit in m_MomoGoodsDic.Values)
        {
            if (!m_ItemDic.ContainsKey(dicUnit.ItemId))
            {
                WriteLog("商城表  商城：" + dicUnit.ItemId + "  在物品表中不存在");
            }
        }

       
        foreach (var dicUnit in m_RecommendClothDic.Values)
        {
            // Split never returns null. An empty ItemList gives one empty entry, which fails
            // TryParse and is logged. For "101, 102", " 102" still parses, because int.TryParse
            // allows surrounding spaces.
            string[] ItemList = dicUnit.ItemList.Split(',');
            if (ItemList != null)
            {
                for (int i = 0; i < ItemList.Length; ++i)
                {
                    int itemId = 0;
                    if (int.TryParse(ItemList[i], out itemId))
                    {
                        // Parsed ids are checked against the MomoGoods keys, which are goods ids,
                        // not against m_ItemDic.
                        if (!m_MomoGoodsDic.ContainsKey(itemId))
                        {
                            WriteLog("mall is not exist the good, the itemId:" + itemId);
                        }
                    }
                    else
                    {
                        WriteLog("itemid is not exist:" + ItemList[i]);
                    }
                }
            }
        }
        WriteLog(string.Empty);
        WriteLog("=====商城表分析完毕=====");
        WriteLog(string.Empty);


        if (s_DebugUseInfo)
        {
            // GetFilesByDir returns names up to the first dot, so they compare directly with the
            // extension-free names collected while loading.
            List<string> dirList = GetFilesByDir(s_txt_AniDir + "/Decorate");
            foreach (var aniName in dirList)
            {
                if (!s_DecorateAniList.Contains(aniName))
                {
                    WriteLog("动画:" + aniName + "  未使用");
                }
            }

            dirList = GetFilesByDir(s_txt_AniDir + "/Dance");
            foreach (var aniName in dirList)
            {
                if (!s_DanceAniList.Contains(aniName))
                {
                    WriteLog("动画:" + aniName + "  未使用");
                }
            }
            WriteLog(string.Empty);
            WriteLog("=====动画原始资源分析完毕=====");
            WriteLog(string.Empty);

            List<string> decorateModel = GetFilesByDir(s_txt_DecorateDir + "/Dress/");
            foreach (var decorateName in decorateModel)
            {
                if (!s_ModelList.Contains(decorateName))
                {
                    WriteLog("服饰资源:" + decorateName + "  未使用");
                }
            }
            WriteLog(string.Empty);
            WriteLog("=====服饰原始资源分析完毕=====");
            WriteLog(string.Empty);

            List<string> decorateEffect = GetFilesByDir(s_txt_DecorateDir + "/Effect/");
            foreach (var effName in decorateEffect)
            {
                if (!s_EffectList.Contains(effName))
                {
                    WriteLog("特效资源:" + effName + "  未使用");
                }
            }
            WriteLog(string.Empty);
            WriteLog("=====特效原始资源分析完毕=====");
            WriteLog(string.Empty);
        }


        // Every file in MusicDir is checked twice: for a table entry with the same resource name,
        // and for the lower-case-only naming rule. For example, "Song01.smp" yields "Song01",
        // which fails the naming check.
        List<string> musicDirList = GetFilesByDir(s_txt_MusicDir);
        foreach (var musicName in musicDirList)
        {
            if (!m_MusicDic.ContainsKey(musicName))
            {
                WriteLog("音乐:" + musicName + "  未使用");
            }

            if (!IsLowerAlphabetOrNumStr(musicName))
            {
                WriteLog("音乐资源出现了大写的情况:" + s_txt_MusicDir + "/" + musicName);
            }
        }
        WriteLog(string.Empty);
        WriteLog("=====音乐原始资源分析完毕=====");
        WriteLog(string.Empty);
    }

    private static void CopyResource()
    {

        foreach (var musicKv in m_MusicDic)
        {
            // Music files are copied under lower-cased names on both the source and the target
            // side. For example, resource "Abc" copies MusicDir/abc.smp to
            // PublishResDir/Music/abc.smp.
            string strRes = musicKv.Key.ToLower();
            CopyFile(s_txt_MusicDir + "/" + strRes + ".smp", s_strPublishResDir + "/Music/" + strRes + ".smp");


            //音乐动作组资源
            if(musicKv.Value.Flag == 1 || musicKv.Value.Flag == 0)
            {
                CopyFile(s_txt_AniDir + "/Controller/" + strRes + "_c", s_strPublishResDir + "/Animation/Controller/" + strRes + "_c");
                CopyFile(s_txt_AniDir + "/Controller/" + strRes + "_s", s_strPublishResDir + "/Animation/Controller/" + strRes + "_s");
            }
        }
        

        //跳舞动画
        foreach (var aniName in s_DanceAniList)
        {
            string strRes = aniName.ToLower();
            // Dance and decorate animations both land in the same Animation folder. A name present
            // in both lists is copied twice, and the second copy overwrites the first.
            CopyFile(s_txt_AniDir + "/Dance/" + strRes + ".ani", s_strPublishResDir + "/Animation/" + strRes + ".ani");
        }

        //饰品动画
        foreach (var aniName in s_DecorateAniList)
        {
            string strRes = aniName.ToLower();
            CopyFile(s_txt_AniDir + "/Decorate/" + strRes + ".ani", s_strPublishResDir + "/Animation/" + strRes + ".ani");
        }

        //服饰
        AddModel("head_0719999_yellow");

        AddModel("head_0719999_black");

        AddModel("head_0729999_yellow");

        AddModel("head_0729999_black");

        foreach (var modelName in s_ModelList)
        {
            string strRes = modelName.ToLower();
            // Dress files keep the table's original case, unlike the music and animation copies.
            // The optional "_i" companion is copied only if it exists, so its absence is not
            // logged.
            CopyFile(s_txt_DecorateDir + "/Dress/" + modelName + ".drs", s_strPublishResDir + "/Decorate/Dress/" + modelName + ".drs");

            if (System.IO.File.Exists(s_txt_DecorateDir + "/Dress/" + modelName + "_i"))
            {
                CopyFile(s_txt_DecorateDir + "/Dress/" + modelName + "_i", s_strPublishResDir + "/Decorate/Dress/" + modelName + "_i");
            }

        }

        //特效
        if (!s_EffectList.Contains(string.Empty))
        {
            s_EffectList.Add("hands_effect01");
        }

        foreach (var effName in s_EffectList)
        {
            string strRes = effName.ToLower();
            CopyFile(s_txt_DecorateDir + "/Effect/" + effName + ".eff", s_strPublishResDir + "/Decorate/Effect/" + effName + ".eff");

            if (System.IO.File.Exists(s_txt_DecorateDir + "/Effect/" + effName + "_i"))
            {
                CopyFile(s_txt_DecorateDir + "/Effect/" + effName + "_i", s_strPublishResDir + "/Decorate/Effect/" + effName + "_i");
            }

        }

        //饰品贴图
        DirectoryInfo directoryInfo = new DirectoryInfo(s_txt_DecorateDir);
        // Only the top-level files of DecorateDir are copied, each renamed to its lower-cased name
        // before the first dot plus ".tex". For example, "Hat.Red.png" becomes "hat.tex". Files
        // sharing that prefix overwrite one another in the target.
        FileInfo[] fileDirectory = directoryInfo.GetFiles();
        for (int i = 0; i < fileDirectory.Length; ++i)
        {
            string strRes = fileDirectory[i].Name.Split('.')[0].ToLower();
            CopyFile(fileDirectory[i].FullName, s_strPublishResDir+"/Decorate/"+strRes+".tex");
        }
    }

    /// <summary>
    /// Icons are grouped per atlas with no repeats. Empty atlas or icon names are dropped, so
    /// AnalyzeData never looks for them.
    /// </summary>
    private static void AddAtalsIcon(string atlas,string icon)
    {
        if (!string.IsNullOrEmpty(atlas) && !string.IsNullOrEmpty(icon))
        {
            if (!s_AtlasDic.ContainsKey(atlas))
            {
                List<string> IconList = new List<string>();
                IconList.Add(icon);
                s_AtlasDic.Add(atlas, IconList);
            }
            else if (!s_AtlasDic[atlas].Contains(icon))
            {
                s_AtlasDic[atlas].Add(icon);
            }
        }
    }

    /// <summary>
    /// All three Add helpers ignore empty names and use a linear Contains check to keep their lists
    /// unique.
    /// </summary>
    private static void AddModel(string modelName)
    {
        if (!string.IsNullOrEmpty(modelName) && !s_ModelList.Contains(modelName))
        {
            s_ModelList.Add(modelName);
        }
    }

    private static void AddDecorateAni(string aniName)
    {
        if (!string.IsNullOrEmpty(aniName) && !s_DecorateAniList.Contains(aniName))
        {
            s_DecorateAniList.Add(aniName);
        }
    }

    private static void AddDanceAni(string aniName)
    {
        if (!string.IsNullOrEmpty(aniName) && !s_DanceAniList.Contains(aniName))
        {
            s_DanceAniList.Add(aniName);
        }
    }

    private static void AddBuffId(int buffId)
    {
        // Only stored buffs (id 100000 or more) whose Script is exactly "BuffScriptAddEffect" add
        // their Param1 to the effect list, and a name already present is not added again.
        if (buffId > 0 && m_BuffDic.ContainsKey(buffId) && !s_EffectList.Contains(m_BuffDic[buffId].Param1) && m_BuffDic[buffId].Script == "BuffScriptAddEffect")
        {
            s_EffectList.Add(m_BuffDic[buffId].Param1);
        }
    }

    /// <summary>
    /// Passed to StaticDataVisitor.Init. Its empty body drops every message the visitor reports.
    /// </summary>
    static void WriteLogDelegate(string format, params object[] args)
    {
    }

    static void WriteLog(string logContent)
    {
        // The file is reopened in append mode for every line, so earlier runs' output stays unless
        // the file is removed.
        using (var writer = new StreamWriter(s_LogFile, true, GlobalDefine.DefaultEncoding))
        {
            writer.WriteLine(logContent);
            writer.Close();
        }
    }

    static bool LoadStaticBytes(string strBytesFile, params Type[] szBytesType)
    {
        // Every table's loaded output is placed under PublishResDir/StaticData.
        string strOutFilePath = s_strPublishResDir + "/StaticData";

        return StaticDataVisitor.Instance.LoadBytes(
               strBytesFile,
               strOutFilePath,
               new List<Type>(szBytesType));
    }

    static bool CopyFile(string sourcePath, string targetPath, bool bOverwrite = true)
    {
        bool bResult = false;

        // targetPath must contain a '/'. Without one, LastIndexOf returns -1 and Remove throws.
        // For example, "X/Music/abc.smp" gives the folder "X/Music", which is created if needed.
        string targetDir = targetPath.Remove(targetPath.LastIndexOf('/'));

        if (!System.IO.Directory.Exists(targetDir))
        {
            System.IO.Directory.CreateDirectory(targetDir);
        }

        // A missing source is logged and reported as false. No caller in this class checks the
        // result.
        if (System.IO.File.Exists(sourcePath))
        {
            System.IO.File.Copy(sourcePath, targetPath, bOverwrite);
            bResult = true;
        }
        else
        {
            WriteLog("--> copy file fail, source not exist: " + sourcePath);
        }

        return bResult;
    }

    /// <summary>
    /// Returns the names of top-level files only, each cut at its first dot. A missing folder is
    /// logged and yields an empty list, so the caller's loop does nothing.
    /// </summary>
    static List<string> GetFilesByDir(string strDirPath)
    {
        List<string> szStringList = new List<string>();

        if (Directory.Exists(strDirPath))
        {
            DirectoryInfo fileDirectory = new DirectoryInfo(strDirPath);
            FileInfo[] directory = fileDirectory.GetFiles();
            for (int i = 0; i < directory.Length; ++i)
            {
                szStringList.Add(directory[i].Name.Split('.')[0]);
            }
        }
        else
        {
            WriteLog("文件夹路径不存在：" + strDirPath);
        }

        return szStringList;
    }

    private static bool IsLowerAlphabetOrNumStr(string strValue)//仅小写字母和数字
    {
        if (strValue != null)
        {
            // Allows lower-case letters, digits and underscore, with at least one character. For
            // example, "song_01" passes, while "Song_01" and the empty string fail.
            string pattern = @"^[a-z0-9_]+$";
            Regex reg = new Regex(pattern);
            bool bResult = reg.IsMatch(strValue);
            return bResult;
        }

        return false;
    }
}
