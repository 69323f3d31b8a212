/*
 * Shows a randomly chosen loading background. Awake picks an atlas from those the server setting
 * enables, starts loading it and makes the image fully transparent. Update waits until the atlas
 * is ready, then sets its sprite and makes the image opaque once.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class RandomLoadingBg : MonoBehaviour {
    Image imgBg;
    AtlasLoader loader;
    string atlasName;
    /// <summary>
    /// Set once the sprite has been applied, so Update stops touching the image.
    /// </summary>
    bool isSet;
    List<string> list = new List<string>();

    void Awake()
    {
        this.imgBg = this.GetComponent<Image>();
        this.atlasName = GetRandom();
        // If no loader comes back, the image keeps its existing colour and Update never assigns a
        // sprite.
        this.loader = AtlasLoader.LoadAtlas(this.atlasName);
        if (this.loader != null)
        {
            this.imgBg.color = new Color(1f, 1f, 1f, 0f);
        }
    }

    /// <summary>
    /// 随机获取loading图
    /// </summary>
    /// <returns></returns>
    string GetRandom()
    {
        // Used when no flag is enabled.
        string atlasName = "loading_10";
        if (ServerSetting.LoadADSetting.loading_10)
        {
            list.Add("loading_10");
        }
        if (ServerSetting.LoadADSetting.loading_11)
        {
            list.Add("loading_11");
        }
        if (ServerSetting.LoadADSetting.loading_12)
        {
            list.Add("loading_12");
        }
        if (ServerSetting.LoadADSetting.loading_13)
        {
            list.Add("loading_13");
        }
        if (ServerSetting.LoadADSetting.loading_14)
        {
            list.Add("loading_14");
        }
        if (ServerSetting.LoadADSetting.loading_15)
        {
            list.Add("loading_15");
        }
        if (ServerSetting.LoadADSetting.loading_16)
        {
            list.Add("loading_16");
        }
        if (ServerSetting.LoadADSetting.loading_17)
        {
            list.Add("loading_17");
        }
        if (ServerSetting.LoadADSetting.loading_18)
        {
            list.Add("loading_18");
        }
        if (list.Count > 0)
        {
            // The integer overload excludes the upper bound, so with three enabled atlases the
            // index is 0, 1 or 2.
            atlasName = list[Random.RandomRange(0,list.Count)];
        }
        return atlasName;
    }

    void Update()
    {
        if (!this.isSet && this.loader != null && this.loader.AssetReady)
        {
            this.isSet = true;
            // The sprite is looked up by the same name as its atlas.
            this.imgBg.sprite = this.loader.GetSprite(this.atlasName);
            this.imgBg.color = new Color(1f, 1f, 1f, 1f);
        }
    }
}
