/*
 * Shows one mood choice: its name and an icon sprite loaded over several frames from the biaoqing
 * atlas. Toggle changes are passed on to a callback set by the owner. The loader is stored once
 * the atlas is ready, so OnDestroy can release it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using StaticData;

public class MoodItem : MonoBehaviour
{
    [SerializeField]
    private Toggle m_Toggle;
    [SerializeField]
    private Image m_MoodImg;
    [SerializeField]
    private Text m_MoodTxt;

    private AtlasLoader m_atlasLoader;
    private SignInMoodStaticData m_SignInMoodStaticData;
    public System.Action<bool> OnValueChangeAction { get; set; }

    void OnDestroy()
    {
        if (m_atlasLoader != null)
        {
            m_atlasLoader.ReleaseAtlas();
        }
    }

    /// <summary>
    /// Returns the id of the last data passed to RefreshUI; MoodBoard sends it as the chosen mood.
    /// </summary>
    public int MoodId { get { return m_SignInMoodStaticData.Id; } }

    public ToggleGroup ToggleGroup 
    {
        set
        {
            m_Toggle.group = value;
        }
    }

    public Toggle Toggle
    {
        get { return m_Toggle; }
    }

    public void RefreshUI(SignInMoodStaticData data)
    {
        if (data != null)
        {
            m_SignInMoodStaticData = data;
            m_MoodTxt.text = data.Name;
            // The coroutine runs on GameMain.maingame rather than on this item, so deactivating
            // this item does not stop the icon load.
            GameMain.maingame.StartCoroutine(LoadIcon());
        }
        else
        {
            // Null data hides the item and leaves the previous mood data in place.
            gameObject.SetActive(false);
            Debug.LogError("SignInMoodStaticData is null");
        }
    }

    public void OnValueChange(bool isChecked)
    {
        if (OnValueChangeAction != null)
        {
            OnValueChangeAction(isChecked);
        }
    }

    IEnumerator LoadIcon()
    {
        AtlasLoader loader = AtlasLoader.LoadAtlas("biaoqing");
        // Checks the atlas once per frame until it is ready. The icon name is read afterwards, so
        // it comes from the data current when loading ends.
        while (!loader.AssetReady)
        {
            yield return null;
        }
        if (loader != null)
        {
            m_atlasLoader = loader;
            var spr = loader.GetSprite(m_SignInMoodStaticData.Icon);

            if (spr != null)
            {
                m_MoodImg.sprite = spr;
            }
            else
            {
                Debug.LogError("have not find the atlas:" + m_SignInMoodStaticData.Icon + " from biaoqing.ats");
            }
        }
    }
}
