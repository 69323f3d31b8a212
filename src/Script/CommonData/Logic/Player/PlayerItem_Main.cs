/*
 * Declares an empty Unity component that holds no state and runs no code.
 */
using UnityEngine;

public class PlayerItem_Main : MonoBehaviour
{

}
