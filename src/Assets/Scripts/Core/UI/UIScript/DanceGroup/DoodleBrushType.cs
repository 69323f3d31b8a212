/*
 * Attaches a doodle brush type value to its game object.
 */
using UnityEngine;
using UnityEngine.UI;
using Protocols;

public class DoodleBrushType : MonoBehaviour {

    public EDGActivityDoodleBrushTypes m_DoodleBrushType;
}
