using UnityEngine;

/// <summary>
/// Stand-in for the third-party "Melee Weapon Trail" effect script (not in this repo):
/// it keeps the trail object that the effect code shows and hides; no mesh is drawn.
/// </summary>
public class MeleeWeaponTrail : MonoBehaviour
{
    public GameObject _trailObject;

    void Awake()
    {
        if (_trailObject == null)
        {
            _trailObject = new GameObject("Trail");
            _trailObject.transform.SetParent(transform, false);
        }
    }
}
