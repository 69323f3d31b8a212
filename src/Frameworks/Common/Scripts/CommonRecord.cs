/*
 * Hold-to-talk button for voice recording through PSpeechLogic. Pressing starts a recording unless
 * JudgeRecordAction returns false. Releasing stops the recording, while dragging the pointer off
 * cancels it, and either path hides the recording tip. m_IsRecording makes stop and cancel happen
 * at most once per press. Free stops any recording in progress before putting the button back
 * under the CommonUI root.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public class CommonRecord : MonoBehaviour, IStaticAttachedCommonUI, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler
{
    [SerializeField]
    private RectTransform m_RecordingTip;

    private bool m_IsRecording = false;

    /// <summary>
    /// Optional gate checked on each press; when it is null, recording is allowed.
    /// </summary>
    public Func<bool> JudgeRecordAction { get; set; }

    public void BeginRecord(string roleName)
    {
        PSpeechLogic.BeginRecord(roleName, string.Empty, string.Empty);
    }

    public void AfterRecord()
    {
        if (m_IsRecording)
        {
            m_IsRecording = false;
            PSpeechLogic.StopRecord();
        }
        m_RecordingTip.gameObject.SetActive(false);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // A false result leaves m_IsRecording false, so the later pointer up or exit only hides
        // the tip.
        if (JudgeRecordAction != null && !JudgeRecordAction())
        {
            return;
        }
        m_IsRecording = true;
        m_RecordingTip.gameObject.SetActive(true);
        PSpeechLogic.StartRecord();
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        AfterRecord();
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (m_IsRecording)
        {
            m_IsRecording = false;
            PSpeechLogic.CancleRecord();
        }
        m_RecordingTip.gameObject.SetActive(false);
    }

    public void AttachTo(Transform parentTran, bool top = false)
    {
        transform.SetParent(parentTran);
        if (top)
        {
            transform.SetAsLastSibling();
        }
        transform.localPosition = Vector3.zero;
        transform.localScale = Vector3.one;
        gameObject.SetActive(true);
    }

    public void ShowUI(Transform parentTran = null, object uiData = null, bool top = false)
    {
        if (parentTran != null)
        {
            AttachTo(parentTran, top);
        }
        gameObject.SetActive(true);
    }

    public void HideUI()
    {
        gameObject.SetActive(false);
    }

    public void Free()
    {
        AfterRecord();
        Transform curTran = CommonUI.Instance.GetTransform();
        if (transform.parent != curTran)
        {
            transform.SetParent(curTran);
        }
        gameObject.SetActive(false);
    }
}
