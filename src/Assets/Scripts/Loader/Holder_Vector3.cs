/*
 * ScriptableObject asset holding a single serialized Vector3 field.
 */
using UnityEngine;

public class Holder_Vector3 : ScriptableObject
{
    public Vector3 m_VectorContent;
}
