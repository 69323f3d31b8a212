/*
 * Shows one emotion icon taken from the "biaoqing" atlas and broadcasts the emotion's text when it
 * is clicked. RefreshData stores the data, hides the image and starts LoadIcon. The atlas loader
 * is created on first use, reused on later refreshes and released in OnDestroy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using StaticData;

public class EmotionControl : MonoBehaviour
{
    [SerializeField]
    private Image m_Image;

    private AtlasLoader m_atlasLoader;

    private ChatEmotionStaticData m_EmotionSD;

    void OnDestroy()
    {
        if (m_atlasLoader != null)
        {
            m_atlasLoader.ReleaseAtlas();
            m_atlasLoader = null;
        }
    }

    public void RefreshData(ChatEmotionStaticData data)
    {
        m_EmotionSD = data;
        m_Image.gameObject.SetActive(false);

        // The coroutine runs on GameMain.maingame rather than this component, so it can start
        // while this object is still inactive, as freshly refreshed pool items are.
        GameMain.maingame.StartCoroutine(LoadIcon());
    }

    public void OnClickEmotion()
    {
        Messenger<string>.Broadcast("U2U_Chat_ClickEmotion", m_EmotionSD.Text);
    }

    IEnumerator LoadIcon()
    {
        if (m_atlasLoader == null)
        {
            m_atlasLoader = AtlasLoader.LoadAtlas("biaoqing");
        }

        while (!m_atlasLoader.AssetReady)
        {
            yield return null;
        }
        if (m_atlasLoader != null)
        {
            Sprite spr = m_atlasLoader.GetSprite(m_EmotionSD.Icon);
            if (spr != null)
            {
                m_Image.sprite = spr;
                m_Image.gameObject.SetActive(true);
            }
            else
            {
                // If the sprite is missing, the image stays hidden.
                Debug.LogError("have not find the atlas:" + m_EmotionSD.Icon + " from biaoqing.ats"); 
            }
        }
    }
}
