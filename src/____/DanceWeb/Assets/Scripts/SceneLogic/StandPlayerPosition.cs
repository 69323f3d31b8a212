/*
 * Holds an inspector-set array of transforms for player positions.
 */
using UnityEngine;

public class StandPlayerPosition : MonoBehaviour
{
    public Transform[] m_PlayerPosition;
}
