/*
 * Relays animation events from scene clips, through SendMessage, to target objects registered by
 * name.
 */
using System.Collections.Generic;
using UnityEngine;

public class AniEventDispatcher : MonoBehaviour
{
    private Dictionary<string, GameObject> m_TargetGameObjects = new Dictionary<string, GameObject>();

    public AniEventDispatcher Instance
    {
        get { return this; }
    }

    public void ReplaceTargetGameObject(GameObject oldTarget, GameObject newTarget)
    {
        // Keyed by the old object's name, so a later event naming it goes to newTarget.
        m_TargetGameObjects[oldTarget.name] = newTarget;
    }

    // animation event of the scene clips: "targetName|aniName"
    public void OnAniEvent(string param)
    {
        string[] parts = param.Split('|');
        GameObject target = null;
        // Ignored unless there are exactly two parts, the name is registered and the target still
        // exists.
        if (parts.Length == 2 && m_TargetGameObjects.TryGetValue(parts[0], out target) && target != null)
        {
            target.SendMessage("OnAniEvent", parts[1]);
        }
    }
}
