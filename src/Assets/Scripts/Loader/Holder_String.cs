/*
 * ScriptableObject asset holding a single serialized string field.
 */
using UnityEngine;

public class Holder_String : ScriptableObject
{
    public string m_strStringContent;
}
