/*
 * Takes a snapshot from the current scene camera and shows it in a frame with save and share
 * actions. Showing the view hides the content and path, resets the saved flag and starts
 * CaptureScreen. CaptureScreen renders the camera into a screen-sized RenderTexture, copies it
 * into m_Texture and, after the end of the frame, puts it in the photo and reveals the content.
 * Save and share write the texture at most once per capture, tracked by m_HasSave. Hiding destroys
 * the texture, so save does nothing until the next capture.
 */
using Protocols;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class PhotoFrame : MonoBehaviour 
{
    [SerializeField] RawImage m_Photo;
    [SerializeField] GameObject m_Content;
    [SerializeField] GameObject m_SavePathObj;
    [SerializeField] Text m_PathText;
    [SerializeField] Image m_PathBg;

    Texture2D m_Texture;
    
    /// <summary>
    /// Shared by save and share, so using both writes the image only once per capture.
    /// </summary>
    bool m_HasSave = false;

    public void SetViewVisible(bool isVisible)
    {
        if (isVisible)
        {
            gameObject.SetActive(true);
            m_Content.SetActive(false);
            m_SavePathObj.SetActive(false);
            m_HasSave = false;
            StartCoroutine(CaptureScreen());
        }
        else
        {
            if (m_Texture != null)
            {
                Destroy(m_Texture);
                m_Texture = null;
            }
            m_Content.SetActive(false);
        }
    }

    public void OnClickSaveButton()
    {
        if (m_Texture != null)
        {
            if (!m_HasSave)
            {
                CaptureData.capturedata.SaveImage(m_Texture);
                m_HasSave = true;
            }
            m_SavePathObj.SetActive(true);
            m_PathText.text = CaptureData.capturedata.GetRelativePath();
            Vector2 size = m_PathBg.GetComponent<RectTransform>().sizeDelta;
            // The path background takes the text's preferred height and keeps its width, so a
            // long, wrapped path stays covered.
            size.y = m_PathText.preferredHeight;
            m_PathBg.GetComponent<RectTransform>().sizeDelta = size;
        }
    }

    public void OnClickShareButton()
    {
        if (m_Texture != null && !m_HasSave)
        {
            CaptureData.capturedata.SaveImage(m_Texture);
            m_HasSave = true;
        }
        ShareLogic.Instance.EPShareType = EPlayerShareType.None;
        CommonUI.Instance.ShareControl.ShowUI(null, EShareType.SharePhoto, true);
    }

    public void OnClickCloseButton()
    {
        SetViewVisible(false);
    }

    IEnumerator CaptureScreen()
    {
        RenderTexture rt = new RenderTexture(Screen.width, Screen.height, 24);
        // ReadPixels reads from RenderTexture.active, so rt must be active while the camera
        // renders and the pixels are read, then reset to null.
        RenderTexture.active = rt;

        Camera cam = MSceneBehaviour.Current.CurSceneCamera;
        cam.targetTexture = rt;
        cam.Render();

        // RGB24 with no mipmaps, sized to the screen, e.g. 1920×1080 gives a 1920×1080 photo.
        m_Texture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        Rect rect = new Rect(0, 0, Screen.width, Screen.height);
        m_Texture.ReadPixels(rect, 0, 0);
        m_Texture.Apply();

        cam.targetTexture = null;
        RenderTexture.active = null;
        rt.Release();
        Destroy(rt);
        
        yield return new WaitForEndOfFrame();

        m_Photo.texture = m_Texture;
        m_Content.SetActive(true);
    }
}
