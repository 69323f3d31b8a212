/*
 * Controls the wedding scene overlay: a couple dialog bubble, a second dialog bubble and a
 * full-screen flash image. Each handler takes a string argument. The dialog handlers parse it as
 * an index into tips keys, and only one bubble is visible at a time.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Wedding scene U I control.
/// </summary>
public class WeddingSceneUIControl : MonoBehaviour
{
    //----------------Define Data-------------------
    [SerializeField]
    private GameObject m_CoupleDialog;
    [SerializeField]
    private Text m_TxtCoupleDialog;
    [SerializeField]
    private GameObject m_MuShiDialog;
    [SerializeField]
    private Text m_TxtMuShiDialog;
    [SerializeField]
    private Image m_ShotCutImg;

    private bool m_StartShotCut;
    private float m_duration;
    private float m_ShotCutTime = 1.5f;

    void Awake()
    {
        // Everything starts hidden, so nothing shows until a handler is called.
        m_CoupleDialog.SetActive(false);
        m_MuShiDialog.SetActive(false);
        m_ShotCutImg.gameObject.SetActive(false);
    }

    void Update()
    {
        if (m_StartShotCut)
        {
            m_duration -= Time.deltaTime;
            var tempColor = m_ShotCutImg.color;
            if (m_duration < 0)
            {
                m_duration = 0;
                m_StartShotCut = false;
                m_ShotCutImg.gameObject.SetActive(false);
            }
            tempColor.a = 0.5f*m_duration/m_ShotCutTime;
            m_ShotCutImg.color = tempColor;
        }
    }

    /// <summary>
    /// Makes the image fully opaque, shows it, and fades alpha to 0 over 1 second; the tween's
    /// completion callback hides it. The string argument is not used.
    /// </summary>
    void OnShotCut(string str)
    {
        var tempColor = m_ShotCutImg.color;
        tempColor.a = 1;
        m_ShotCutImg.color = tempColor;
        m_ShotCutImg.gameObject.SetActive(true);
        TweenAlpha.Tween(m_ShotCutImg.gameObject, 0, EaseType.Linear, LoopType.None, 1, delegate() { m_ShotCutImg.gameObject.SetActive(false); });
    }

    void OnShowCoupleDialog(string str)
    {
        int dialogIndex = 0;
        // A non-numeric argument only logs an error and leaves both bubbles as they were.
        if (int.TryParse(str, out dialogIndex))
        {
            // Showing one bubble hides the other.
            m_CoupleDialog.SetActive(true);
            m_MuShiDialog.SetActive(false);
            string tips = GetDiaLog(dialogIndex);
            m_TxtCoupleDialog.text = tips;
        }
        else
        {
            Debug.LogError("dialog index is error : " + str);
        }
    }

    void OnShowMuShiDialog(string str)
    {
        int dialogIndex = 0;
        if (int.TryParse(str, out dialogIndex))
        {
            m_CoupleDialog.SetActive(false);
            m_MuShiDialog.SetActive(true);
            string tips = GetDiaLog(dialogIndex);
            m_TxtMuShiDialog.text = tips;
        }
        else
        {
            Debug.LogError("dialog index is error : " + str);
        }
    }

    void OnHideDialog(string str)
    {
        m_CoupleDialog.SetActive(false);
        m_MuShiDialog.SetActive(false);
    }

    /// <summary>
    /// 根据聊天内容索引显示TIPS信息
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    private string GetDiaLog(int index)
    {
        // Index 3 reads the tips key Wedding_Dialog3.
        return SystemTips.GetTipsContent("Wedding_Dialog" + index);
    }
}
