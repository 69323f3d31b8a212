/*
 * Button for one dance-group job; it stores the job and shows that job's name from
 * MyDanceGroupData.
 */
using UnityEngine;
using UnityEngine.UI;
using Protocols;

public class JobButtonElem : MonoBehaviour {

    [SerializeField]
    Text m_JobText;
    public EDGJob m_DGJob;

    public void SetDGJobButton(EDGJob job)
    {
        m_DGJob = job;
        m_JobText.text = MyDanceGroupData.s_MyDanceGroupData.GetDGJobName(m_DGJob);
    }
}
