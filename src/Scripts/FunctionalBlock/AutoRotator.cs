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
            Vector3 curEuler = transform.localRotation.eulerAngles;
            curEuler += rotate;
            transform.localRotation = Quaternion.Euler(curEuler);
        }
    }

    public void StopAutoRotate()
    {
        m_bRotStoped = true;
    }
}
