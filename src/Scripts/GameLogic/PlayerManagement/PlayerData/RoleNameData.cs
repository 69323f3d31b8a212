/*
 * Builds random role names from static name tables through a lazily created singleton.
 * GetRandomName joins a family name and a given name chosen by sex, each taken from a random id in
 * its table. An optional symbol may appear before, between and after them, and each is shown by
 * its own 50% roll. Every lookup returns an empty string when its table has no rows or the drawn
 * id has no row, so a missing piece drops out of the name instead of failing. A result equal to
 * the previous name is drawn again.
 */
using Protocols;
using StaticData;
using UnityEngine;

public class CRoleNameData
{
    static CRoleNameData s_RoleNameData = null;

    /// <summary>
    /// Created on the first read of Instance and reused after that; the class keeps no other state.
    /// </summary>
    public static CRoleNameData Instance
    {
        get
        {
            if (s_RoleNameData == null)
            {
                s_RoleNameData = new CRoleNameData();
            }
            return s_RoleNameData;
        }
    }

    //获取姓名
    private string GetName(ESex sexType)
    {
        int maleCount = StaticDataVisitor.Instance.GetCount(typeof(MaleName));
        int femaleCount = StaticDataVisitor.Instance.GetCount(typeof(FemaleName));
        int randomID = 0;
        if (sexType == ESex.Male)
        {
            if (maleCount == 0)
            {
                return string.Empty;
            }
            // With int arguments Random.Range excludes its maximum, so the id falls from 1 to
            // maleCount-1; a count of 1 gives id 1.
            randomID = UnityEngine.Random.Range(1, maleCount);
            MaleName maleName = StaticDataVisitor.Instance.GetDataById<MaleName>(randomID);
            if (maleName != null)
            {
                return maleName.Name;
            }
        }
        else
        {
            if (femaleCount == 0)
            {
                return string.Empty;
            }
            randomID = UnityEngine.Random.Range(1, femaleCount);
            FemaleName femaleName = StaticDataVisitor.Instance.GetDataById<FemaleName>(randomID);
            if (femaleName != null)
            {
                return femaleName.Name;
            }
            else
            {
                Debug.LogError("id : " + randomID + "is null");
            }
        }

        // Reached when the drawn row is missing, for either sex; only the female branch logs
        // before getting here.
        return string.Empty;
    }

    //获取姓
    private string GetFamilyName()
    {
        int familyNameCount = StaticDataVisitor.Instance.GetCount(typeof(FamilyName));
        if (familyNameCount == 0)
        {
            return string.Empty;
        }
        int randomID = 0;
        randomID = UnityEngine.Random.Range(1, familyNameCount);
        FamilyName famileName = StaticDataVisitor.Instance.GetDataById<FamilyName>(randomID);
        if (famileName != null)
        {
            return famileName.Name;
        }
        Debug.LogError("id : " + randomID + "is null");
        return string.Empty;
    }

    //是否附带符号
    private bool NeedShowSymbol(float percentage)
    {
        int randomID = 0;
        // Draws 0 to 99 and compares it with the percentage scaled to a whole percent. For
        // example, 0.5 gives 50, so 50 of the 100 values show a symbol; 1.0 always shows one and 0
        // never does.
        randomID = UnityEngine.Random.Range(0, 100);
        if (randomID < (int)(percentage * 100))
        {
            return true;
        }
        return false;
    }

    //随机符号
    private string GetSymbol()
    {
        int symbolCount = StaticDataVisitor.Instance.GetCount(typeof(SymbolName));
        if (symbolCount == 0)
        {
            return string.Empty;
        }
        int randomID = 0;
        randomID = UnityEngine.Random.Range(1, symbolCount);
        SymbolName symbol = StaticDataVisitor.Instance.GetDataById<SymbolName>(randomID);
        if (symbol != null)
        {
            return symbol.Name;
        }
        Debug.LogError("id : " + randomID + "is null");
        return string.Empty;
    }

    //按概率获取随机符号
    private string GetShowSymbol(float percentage)
    {
        bool needShowSymbol = NeedShowSymbol(percentage);
        if (needShowSymbol)
        {
            return GetSymbol();
        }
        return string.Empty;
    }

    public string GetRandomName(ESex sexType, string originalName, int maxLength)
    {
        string newName = string.Empty;
        // The order is symbol, family name, symbol, given name, symbol. Each GetShowSymbol call
        // rolls on its own, so a name can carry zero to three symbols.
        newName = string.Format("{0}{1}{2}{3}{4}",
                                GetShowSymbol(0.5f),
                                GetFamilyName(),
                                GetShowSymbol(0.5f),
                                GetName(sexType),
                                GetShowSymbol(0.5f));
        // Draws again only when the new name equals originalName, is not empty and fits maxLength
        // as counted by GlobalFunc.GetTextCharCount. A name longer than maxLength is returned as
        // it is.
        if (originalName == newName &&
            newName != string.Empty &&
            GlobalFunc.GetTextCharCount(newName) <= maxLength)
        {
            newName = GetRandomName(sexType, originalName, maxLength);
        }
        return newName;
    }
}
