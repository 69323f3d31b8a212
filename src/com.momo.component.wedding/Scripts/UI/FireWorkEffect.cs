/*
 * One firework effect instance that FireWorksControl reuses. InitTemplate parents it and hides it
 * once after cloning, RefreshData places it at the info's x and y and starts the timer, and Update
 * calls StopEffect when the time runs out. StopEffect hides the effect and hands it back to the
 * panel's pool along with its info.
 */
using Protocols;
using UnityEngine;

/// <summary>
/// 单烟花效果
/// </summary>
public class FireWorkEffect : MonoBehaviour
{
    [SerializeField]
    private EFireWorkLevel m_FireWorkLevl;
    private FireWorksControl m_FireworksControl;
    private FireWorkInfo m_FireWorkInfo;
    private bool m_IsStartPlayEffect = false;
    private float m_ContinueTime = 0f;
    public EFireWorkLevel FireWorkLevl
    {
        set { m_FireWorkLevl = value; }
        get { return m_FireWorkLevl; }
    }
    void Update()
    {
        if (m_IsStartPlayEffect)
        {
            m_ContinueTime -= Time.deltaTime;
            if (m_ContinueTime < 0)
            {
                // Stops once the remaining time drops below zero, so a 2-second firework stops on
                // the first frame past 2 seconds.
                StopEffect();
            }
        }
    }
    public void InitTemplate(Transform trans, FireWorksControl fireworkcontrol)
    {
        RectTransform recttrans = transform.GetComponent<RectTransform>();
        recttrans.SetParent(trans);
        recttrans.localPosition = Vector3.zero;
        recttrans.localRotation = Quaternion.identity;
        recttrans.localScale = Vector3.one;
        gameObject.SetActive(false);
        m_IsStartPlayEffect = false;
        m_FireworksControl = fireworkcontrol;
    }

    public void RefreshData(FireWorkInfo info)
    {
        m_FireWorkInfo = info;
        RectTransform recttrans = transform.GetComponent<RectTransform>();
        // Only x and y change; the existing z is kept.
        Vector3 pos = recttrans.anchoredPosition3D;
        pos.x = info.x;
        pos.y = info.y;
        recttrans.anchoredPosition3D = pos;
        gameObject.SetActive(true);
        m_ContinueTime = info.continueTime;
        m_IsStartPlayEffect = true;
    }

    public void StopEffect()
    {
        gameObject.SetActive(false);
        m_IsStartPlayEffect = false;
        m_ContinueTime = 0f;
        // The info is cleared only after the panel has used it to remove the firework from
        // WeddingRoomLogic.
        m_FireworksControl.StopEffect(this, m_FireWorkInfo);
        m_FireWorkInfo = null;
    }
}//end FireWorkEffect
