/*
 * Loads an asset bundle from a local file path and unloads it through reference counting. Loading
 * goes through latched stages (start, download, process) that advance only when AssetReady is
 * polled, and subclasses hook each stage through the virtual methods. A release requested before
 * processing ends is only flagged. If loading never started, no load starts; otherwise the polling
 * code releases right after the pending stage completes.
 */
using UnityEngine;

public abstract class AssetLoader
{
    protected WWW m_AssetWWW;
    protected AssetBundle m_AssetBundle;
    protected string m_strAssetPath = string.Empty;
    private bool m_bIsResident;
    private int m_nAssetRefer;
    private bool m_bHasStart;
    private bool m_bHasDownload;
    private bool m_bPreProcess;
    private bool m_bHasProcess;
    private bool m_bHasRelease;

    public string AssetPath => m_strAssetPath;
    /// <summary>
    /// Each read advances the stages, so callers must poll it, for example each frame; it turns
    /// true only after both download and processing finish.
    /// </summary>
    public bool AssetReady
    {
        get { return DownloadReady && ProcessReady; }
    }
    private bool DownloadReady
    {
        get
        {
            if (!m_bHasStart && !m_bHasRelease)
            {
                m_bHasStart = true;
                string strFilePath = "file://" + m_strAssetPath;
                m_AssetWWW = new WWW(strFilePath);
            }
            if (m_bHasStart && !m_bHasDownload && m_AssetWWW != null && m_AssetWWW.isDone)
            {
                // On error the flag stays false, so the error is logged again on every later poll
                // and AssetReady stays false.
                if (m_AssetWWW.error == null)
                {
                    m_bHasDownload = true;
                    OnAssetDownload();
                    if (m_bHasRelease) OnAssetRelease();
                }
                else Debug.LogError("asset load error: " + m_strAssetPath + " -- " + m_AssetWWW.error);
            }
            return m_bHasDownload;
        }
    }
    private bool ProcessReady
    {
        get
        {
            if (m_bHasDownload)
            {
                // Polled until IsPreprocDone first returns true, then latched, letting a subclass
                // delay processing.
                if (!m_bPreProcess) m_bPreProcess = IsPreprocDone();
                if (m_bPreProcess && !m_bHasProcess)
                {
                    m_bHasProcess = true;
                    OnAssetProcess();
                    if (m_bHasRelease) OnAssetRelease();
                }
            }
            return m_bHasProcess;
        }
    }

    protected AssetLoader(string strAssetPath)
    {
        m_strAssetPath = strAssetPath;
        // m_bIsResident still holds its default false here, so the count starts at 1 for the
        // creator.
        m_nAssetRefer = m_bIsResident ? 0 : 1;
    }

    protected void AssetInUse()
    {
        if (m_bIsResident) return;
        m_nAssetRefer++;
    }
    protected void AssetNoUse()
    {
        if (m_bIsResident) return;
        m_nAssetRefer--;
        // Example: the count starts at 1, AssetInUse makes it 2, and two AssetNoUse calls bring it
        // to 0 and trigger release.
        if (m_nAssetRefer <= 0)
        {
            m_bHasRelease = true;
            OnLoaderUseless();
            if (!m_bHasStart) Debug.Log("Asset set to be released before start: " + m_strAssetPath);
            else if (!m_bHasDownload) Debug.Log("Asset set to be released before download: " + m_strAssetPath);
            else if (!m_bHasProcess) Debug.Log("Asset set to be released before process: " + m_strAssetPath);
            else OnAssetRelease();
        }
    }

    protected virtual void OnAssetDownload()
    {
        if (m_AssetWWW != null)
        {
            m_AssetBundle = m_AssetWWW.assetBundle;
            m_AssetWWW = null;
        }
    }
    protected virtual void OnAssetProcess() { }
    protected virtual void OnAssetRelease()
    {
        if (m_AssetBundle != null)
        {
            AssetBundle bundle = m_AssetBundle;
            // The field is cleared before Unload so a repeated call finds null and does nothing.
            m_AssetBundle = null;
            bundle.Unload(true);
        }
    }
    protected virtual bool IsPreprocDone() { return true; }
    protected abstract void OnLoaderUseless();
}
