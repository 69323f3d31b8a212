/*
 * Static helpers shared across the client. They look up and load static data through
 * StaticDataVisitor, map the player's current location to the window for that scene, and format
 * durations with texts from SystemTips. They also check strings by pattern, classify item types by
 * enum range, compute zodiac signs from dates, and provide Unity transform, layer and
 * canvas-position utilities. The class holds no state of its own; it reads globals such as
 * GlobalDefine's app directory and current player location.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using StaticData;
using UnityEngine;

public static class GlobalFunc
{
    public static T GetStaticDataById<T>(int id)
    {
        return StaticDataVisitor.Instance.GetDataById<T>(id);
    }

    public static bool LoadStaticBytes(string fileName, params Type[] types)
    {
        // The file must sit directly under AppDir plus the static-data middle folder; if it is
        // missing, the method returns false before the visitor is touched.
        string dir = GlobalDefine.AppDir + GlobalDefine.s_StaDataMidDir;
        if (!File.Exists(Path.Combine(dir, fileName)))
        {
            return false;
        }
        WriteLogDelegate log = (format, args) => Debug.Log(string.Format(format, args));
        WriteLogDelegate logError = (format, args) => Debug.LogError(string.Format(format, args));
        // A new ProtoDataLoader is registered under the "bytes" key on every call, before loading.
        // The same Debug.Log delegate fills both the first and the third log slot.
        StaticDataVisitor.Instance.AddLoader("bytes", new ProtoDataLoader(log, logError, log));
        return StaticDataVisitor.Instance.LoadBytes(fileName, dir, new List<Type>(types));
    }

    public static EWndID GetCurSceneWndID()
    {
        // Waiting room and dance scene share UI_WaitRoom, and any location not listed here falls
        // back to UI_World.
        switch (GlobalDefine.s_CurPlayerLocation)
        {
            case EPlayerLocation.DANCELOBBY:
                return EWndID.UI_DanceLobby;
            case EPlayerLocation.DANCEWAITROOM:
            case EPlayerLocation.DANCESCENE:
                return EWndID.UI_WaitRoom;
            case EPlayerLocation.WEDDINGHALL:
                return EWndID.UI_WeddingHall;
            case EPlayerLocation.WEDDINGROOM:
                return EWndID.UI_WeddingRoom;
            case EPlayerLocation.WEDDINGSCENE:
                return EWndID.UI_WeddingStart;
            case EPlayerLocation.NOVICETEACH:
                return EWndID.UI_NoviceTeach;
            case EPlayerLocation.GBSCENE:
                return EWndID.UI_GuildBattle;
            default:
                return EWndID.UI_World;
        }
    }

    public static string GetItemDurationStr(int seconds)
    {
        // Zero or negative seconds mean the item never expires.
        if (seconds <= 0)
        {
            return SystemTips.GetTipsContent("All_Forever");
        }
        int minutes = seconds / 60;
        if (minutes < 60)
        {
            // Anything under one minute is rounded up to 1, so 30 seconds gives minutes 0, shown
            // as "1" plus the minute text.
            return Math.Max(minutes, 1) + SystemTips.GetTipsContent("All_Minute");
        }
        // Every step truncates. 3600 s gives 60 minutes and then 1 hour; 90000 s gives 1500
        // minutes, then 25 hours, then 1 day.
        int hours = minutes / 60;
        if (hours < 24)
        {
            return hours + SystemTips.GetTipsContent("All_Hour");
        }
        return hours / 24 + SystemTips.GetTipsContent("All_Day");
    }

    public static bool IsMaxDateTime(DateTime time)
    {
        // Any time in year 9999 counts as the maximum, not only the exact DateTime.MaxValue.
        return time == DateTime.MaxValue || time.Year >= 9999;
    }

    public static bool IsNumStr(string str)
    {
        return !string.IsNullOrEmpty(str) && Regex.IsMatch(str, "^[0-9]+$");
    }

    public static bool IsChineseCharacter(string str)
    {
        // Every character must lie in the CJK Unified Ideographs range U+4E00 to U+9FA5; an empty
        // or null string is false.
        return !string.IsNullOrEmpty(str) && Regex.IsMatch(str, "^[\u4e00-\u9fa5]+$");
    }

    public static int GetTextCharCount(string str)
    {
        int count = 0;
        if (str != null)
        {
            foreach (char c in str)
            {
                // Ideographs count double, so "ab中" gives 4; null gives 0.
                count += IsChineseCharacter(c.ToString()) ? 2 : 1;
            }
        }
        return count;
    }

    public static string[] SortString(string[] strs)
    {
        // Sorts a copy, so the caller's array keeps its order. Ordinal comparison orders by
        // character code, independent of the device culture.
        string[] sorted = (string[])strs.Clone();
        Array.Sort(sorted, StringComparer.Ordinal);
        return sorted;
    }

    public static bool IsClothPart(EItemType itemType)
    {
        // These range checks rely on the declared order of EItemType; any member placed between
        // the two bounds is counted as part of the range.
        return itemType >= EItemType.Cloth_Hair && itemType <= EItemType.Cloth_Head;
    }

    public static bool IsSurfacePart(EItemType itemType)
    {
        return itemType >= EItemType.Surface_Shirt && itemType <= EItemType.Surface_Sock;
    }

    public static bool IsAccessoryPart(EItemType itemType)
    {
        return itemType >= EItemType.Accessory_Hat && itemType <= EItemType.Accessory_Leg;
    }

    public static bool IsJewelryPart(EItemType itemType)
    {
        return itemType >= EItemType.Jewelry_Neck && itemType <= EItemType.Jewelry_RightFinger;
    }

    // Index 0..11 from Aries (Mar 21) to Pisces, as the constellation sprites are laid out.
    public static int GetConstellationIndex(DateTime date)
    {
        int[] startDays = { 20, 19, 21, 20, 21, 22, 23, 23, 23, 24, 23, 22 };
        int month = date.Month;
        // startDays[m-1] is the day in month m on which the next sign begins; an earlier day still
        // belongs to the sign that began in the previous month. For March 21: 21 is not below 21,
        // so index is 2.
        int index = date.Day < startDays[month - 1] ? month - 2 : month - 1;
        // Shifts the index so March's sign comes out as 0. The double modulo is needed because C#
        // % keeps the sign of a negative operand. January 5 gives index -1, then -3 % 12 = -3, +12
        // = 9, which is Capricorn.
        return ((index - 2) % 12 + 12) % 12;
    }

    public static EConstellation CalcConstellation(DateTime date)
    {
        // The enum value is the index plus one, so index 0 (Aries) gives value 1.
        return (EConstellation)(GetConstellationIndex(date) + 1);
    }

    public static string GetConstellationSprite(EConstellation constellation)
    {
        // The sprite name is exactly the enum member's name.
        return constellation.ToString();
    }

    public static void InitialTransform(this Transform trans)
    {
        // Resets local position, rotation and scale to identity; callable as an extension method
        // on any Transform.
        trans.localPosition = Vector3.zero;
        trans.localRotation = Quaternion.identity;
        trans.localScale = Vector3.one;
    }

    public static void InitialRectTransform(this RectTransform trans)
    {
        InitialTransform(trans);
        // Runs after the plain reset because, with anchors away from the centre, a zero
        // localPosition is not a zero anchored position; this assignment wins.
        trans.anchoredPosition3D = Vector3.zero;
    }

    // Sets go (and its children when bRecursive) to layer; with fromLayer, only the objects now in fromLayer.
    public static void SetLayer(GameObject go, EGameLayer layer, bool bRecursive, EGameLayer? fromLayer = null)
    {
        if (go == null)
        {
            return;
        }
        // When fromLayer is given, objects on other layers keep their layer, but their children
        // are still visited.
        if (fromLayer == null || go.layer == (int)fromLayer.Value)
        {
            go.layer = (int)layer;
        }
        if (bRecursive)
        {
            for (int i = 0; i < go.transform.childCount; i++)
            {
                // Recursion passes fromLayer down, so the filter applies at every depth of the
                // hierarchy.
                SetLayer(go.transform.GetChild(i).gameObject, layer, true, fromLayer);
            }
        }
    }

    public static Vector2 WorldToCanvasPos(Camera camera, Canvas canvas, Vector3 worldPos)
    {
        // With no camera, worldPos is taken to be screen coordinates already.
        Vector3 screenPos = camera != null ? camera.WorldToScreenPoint(worldPos) : worldPos;
        RectTransform canvasRect = canvas.GetComponent<RectTransform>();
        Vector2 size = canvasRect.sizeDelta;
        // Maps the screen position to the canvas size measured from its centre. For example, with
        // a 1920-pixel screen, a 1280-wide canvas and x = 1440: (0.75 − 0.5) × 1280 = 320.
        return new Vector2((screenPos.x / Screen.width - 0.5f) * size.x, (screenPos.y / Screen.height - 0.5f) * size.y);
    }
}
