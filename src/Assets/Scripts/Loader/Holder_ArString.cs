/*
 * ScriptableObject asset holding one serialized string array.
 */
using UnityEngine;

public class Holder_ArString : ScriptableObject
{
    public string[] m_szStringContent;
}
