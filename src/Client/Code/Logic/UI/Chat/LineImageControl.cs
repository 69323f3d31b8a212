/*
 * Shows one inline image in a chat line, chosen by an integer id. Id 0 is a wave sprite, 1 to 1000
 * is an emotion sprite loaded from the biaoqing atlas, and 1001 to 1016 is a VIP badge. Setting
 * EmotionId sizes the RectTransform through GetEmotionSize and then picks the sprite. The public
 * static helpers classify and measure an id without needing an instance.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class LineImageControl : MonoBehaviour
{
    [SerializeField]
    private Image m_Image;

    [SerializeField]
    private Sprite m_WaveSprite;

    private AtlasLoader m_atlasLoader;
    private string m_EmotionIcon;
    /// <summary>
    /// The starting value -1 classifies as None until an id is set.
    /// </summary>
    private int m_EmotionId = -1;

    public int EmotionId
    {
        get { return m_EmotionId;}
        set 
        {
            m_EmotionId = value;
            var type = GetEmotionType(m_EmotionId);
            gameObject.GetComponent<RectTransform>().sizeDelta = GetEmotionSize(m_EmotionId);
            
            // Reset to Simple on every set so that an earlier VIP id does not leave the image
            // Sliced. For None the size becomes zero and the sprite is left as it was.
            m_Image.type = Image.Type.Simple;            
            switch (type)
            {
                case EEmotionType.Wave:
                    m_Image.sprite = m_WaveSprite;
                    break;

                case EEmotionType.Emotion:
                    m_EmotionIcon = ChatLogic.Instance.GetEmotionIconById(m_EmotionId);
                    // The atlas load runs as a coroutine on GameMain.maingame, not on this
                    // component, and assigns the sprite once the atlas is ready.
                    GameMain.maingame.StartCoroutine(LoadEmotionIcon());
                    break;

                case EEmotionType.Vip:
                    m_Image.sprite = CommonUI.Instance.GetVipSmallSprite(true, m_EmotionId - 1000);
                    m_Image.type = Image.Type.Sliced;
                    break;
            }
        }
    }
        
    public static Vector2 GetEmotionSize(int emotionId)
    {
        Vector2 size = Vector2.zero;
        var type = GetEmotionType(emotionId);
        switch (type)
        {
            case EEmotionType.Wave:
                size = new Vector2(15, 18);
                break;

            case EEmotionType.Emotion:
                size = new Vector2(30, 30);
                break;

            case EEmotionType.Vip:
                // Two-digit VIP levels get a wider badge: id 1012 gives 52x30, and id 1005 gives
                // 38x30.
                if (emotionId - 1000 >= 10)
                {
                    size = new Vector2(52, 30);
                }
                else
                {
                    size = new Vector2(38, 30);
                }
                break;
        }
        return size;
    }

    public static EEmotionType GetEmotionType(int emotionId)
    {
        if (emotionId == 0)
            return EEmotionType.Wave;

        if (emotionId > 0 && emotionId <= 1000)
            return EEmotionType.Emotion;

        // Ids above 1016, and all negative ids, fall through to None.
        if (emotionId > 1000 && emotionId <= 1016)
            return EEmotionType.Vip;

        return EEmotionType.None;
    }

	/// <summary>
	/// Releases the atlas that LoadEmotionIcon stored.
	/// </summary>
	void OnDestroy() 
    {
        if (m_atlasLoader != null)
        {
            m_atlasLoader.ReleaseAtlas();
            m_atlasLoader = null;
        }
	}

    private IEnumerator LoadEmotionIcon()
    {
        var loader = AtlasLoader.LoadAtlas("biaoqing");
        // Polls once per frame until the atlas reports ready. The loader is kept in m_atlasLoader
        // so that OnDestroy can release it.
        while (!loader.AssetReady)
        {
            yield return null;
        }
         
        if (loader != null)
        {
            m_atlasLoader = loader;
            Sprite spr = loader.GetSprite(m_EmotionIcon);

            if (spr != null)
            {
                m_Image.sprite = spr;
            }
            else
            {
                Debug.LogError("have not find the atlas:" + m_EmotionIcon + " from biaoqing.ats");
            }
        }
    }
}
