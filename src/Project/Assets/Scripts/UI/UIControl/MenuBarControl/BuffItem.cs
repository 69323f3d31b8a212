/*
 * Shows one buff's icon: setting BuffData looks up the buff's static data and loads the icon from
 * its atlas in a coroutine. The component holds one atlas at a time and releases it when
 * destroyed.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using StaticData;

public class BuffItem : MonoBehaviour
{
    [SerializeField]
    private Image m_Icon;

    private Protocols.BuffData m_BuffData;
    private AtlasLoader m_AtlasLoader;

    public Protocols.BuffData BuffData
    {
        get { return m_BuffData; }
        set
        {
            m_BuffData = value;
            BuffStaticData data = m_BuffData != null ? StaticDataVisitor.Instance.GetDataById<BuffStaticData>(m_BuffData.Id) : null;
            // Null buff data, no static data or an empty path leaves the current icon as it is.
            if (data != null && !string.IsNullOrEmpty(data.Path))
            {
                StartCoroutine(LoadIcon(data.Path, data.Icon));
            }
        }
    }

    private IEnumerator LoadIcon(string path, string icon)
    {
        AtlasLoader loader = AtlasLoader.LoadAtlas(path);
        while (!loader.AssetReady)
        {
            yield return null;
        }
        // The old atlas is released only once the new one is ready, so the old icon stays until
        // the swap.
        if (m_AtlasLoader != null)
        {
            m_AtlasLoader.ReleaseAtlas();
        }
        m_AtlasLoader = loader;
        Sprite sprite = loader.GetSprite(icon);
        if (sprite != null)
        {
            m_Icon.sprite = sprite;
        }
    }

    private void OnDestroy()
    {
        if (m_AtlasLoader != null)
        {
            m_AtlasLoader.ReleaseAtlas();
        }
    }
}
