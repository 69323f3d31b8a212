/*
 * Applies one sorting layer and order to every Renderer on this object and its children. Each
 * setter stores the value and pushes it to the renderers straight away. Start applies the stored
 * values again, so values set right after AddComponent still hold.
 */
using UnityEngine;

public class EffectDepth : MonoBehaviour
{
    [SerializeField]
    private string m_SortingLayerName;
    [SerializeField]
    private int m_SortingOrder;

    void Start()
    {
        SortingLayerName = m_SortingLayerName;
        SortingOrder = m_SortingOrder;
    }

    public string SortingLayerName
    {
        get
        {
            return m_SortingLayerName;
        }
        set
        {
            m_SortingLayerName = value;
            // The renderers are fetched on each set, so children added after an earlier set also
            // get the new value.
            Renderer[] renderers = GetComponentsInChildren<Renderer>();
            foreach (var item in renderers)
            {
                item.sortingLayerName = m_SortingLayerName;
            }
        }
    }

    public int SortingOrder
    {
        get
        {
            return m_SortingOrder;
        }
        set
        {
            m_SortingOrder = value;
            Renderer[] renderers = GetComponentsInChildren<Renderer>();
            foreach (var item in renderers)
            {
                item.sortingOrder = m_SortingOrder;
            }
        }
    }
}
