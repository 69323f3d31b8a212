/*
 * Cross-fades to the named clip of its Animation component when that clip exists.
 */
using UnityEngine;

public class AniEventReceiver : MonoBehaviour
{
    public void OnAniEvent(string aniName)
    {
        Animation ani = GetComponent<Animation>();
        if (ani != null && ani[aniName] != null)
        {
            ani.CrossFade(aniName);
        }
    }
}
