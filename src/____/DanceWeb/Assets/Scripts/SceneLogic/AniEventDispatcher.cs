using UnityEngine;

public class AniEventDispatcher : MonoBehaviour
{
    [SerializeField]
    private GameObject[] m_Targets;

    public AniEventDispatcher Instance
    {
        get { return this; }
    }

    public void ReplaceTargetGameObject(GameObject oldTarget, GameObject newTarget)
    {
        for (int i = 0; i < m_Targets.Length; i++)
        {
            if (m_Targets[i] == oldTarget)
            {
                m_Targets[i] = newTarget;
            }
        }
    }
}
