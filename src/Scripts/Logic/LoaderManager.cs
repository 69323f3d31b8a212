/*
 * Loads music files as audio clips and shares one MusicLoader per resolved path. LoadMusic always
 * uses the .smp suffix and MPEG decoding, trying AppDir before BakDir; repeated calls for a
 * registered path call AssetInUse and return the cached loader. When the download finishes, the
 * clip is built from the WWW data and the WWW reference is dropped, so GetMusic returns null until
 * then. Release destroys the clip, and OnLoaderUseless removes the registry entry.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.IO;


public class MusicLoader : AssetLoader
{
    private bool m_bIs3D = false;
    private AudioType m_eAudioType = AudioType.UNKNOWN;
    private AudioClip m_AudioClip = null;

    private MusicLoader(string strMusicPath, AudioType eAudioType)
        :base(strMusicPath)
    {
        m_eAudioType = eAudioType;
    }

    private static Dictionary<string, MusicLoader> s_AllMusic = new Dictionary<string, MusicLoader>();
    public static MusicLoader LoadMusic(string strMusicName)
    {
        string strMusicSuffix = ".smp";
        AudioType eAudioType = AudioType.MPEG;

        MusicLoader loaderMusic = null;

        string strMusicPath = GlobalDefine.AppDir + GlobalDefine.s_MusicMidDir + "/" + strMusicName.ToLower() + strMusicSuffix;
        if (!File.Exists(strMusicPath))
        {
            strMusicPath = GlobalDefine.BakDir + GlobalDefine.s_MusicMidDir + "/" + strMusicName.ToLower() + strMusicSuffix;
        }
        if (s_AllMusic.ContainsKey(strMusicPath))
        {
            loaderMusic = s_AllMusic[strMusicPath];
            loaderMusic.AssetInUse();
        }
        else
        {
            loaderMusic = new MusicLoader(strMusicPath, eAudioType);
            s_AllMusic.Add(strMusicPath, loaderMusic);
        }
        return loaderMusic;
    }
    public void ReleaseMusic()
    {
        AssetNoUse();
    }

    public AudioClip GetMusic()
    {
        return m_AudioClip;
    }

    protected override void OnAssetDownload()
    {
        if (m_AssetWWW != null)
        {
            // Builds a 2D clip (m_bIs3D is only ever false in this class), streamed and decoded as
            // m_eAudioType.
            m_AudioClip = m_AssetWWW.GetAudioClip(m_bIs3D, true, m_eAudioType);
            m_AssetWWW = null;
        }
    }
    protected override void OnAssetRelease()
    {
        if (m_AudioClip != null)
        {
            GameObject.Destroy(m_AudioClip);
            m_AudioClip = null;
        }
    }

    protected override void OnLoaderUseless()
    {
        s_AllMusic.Remove(m_strAssetPath);
    }
}
