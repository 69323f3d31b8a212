/*
 * Spins the object every frame by m_RotateFactor degrees per second on each axis, applied in local
 * space, until StopAutoRotate is called; nothing restarts it.
 */
using UnityEngine;

public class AutoRotator : MonoBehaviour
{
    [SerializeField]
    Vector3 m_RotateFactor;

    bool m_bRotStoped;

    private void Update()
    {
        if (!m_bRotStoped)
        {
            Vector3 rotate = m_RotateFactor * Time.deltaTime;
            transform.localRotation *= Quaternion.Euler(rotate);
        }
    }

    public void StopAutoRotate()
    {
        m_bRotStoped = true;
    }
}
