/*
 * Popup showing a quest template's description; it moves vertically to line up with the given
 * transform while keeping its own x and z, and OnClose hides it.
 */
using Protocols;
using System;
using UnityEngine;
using UnityEngine.UI;

public class QuestTipsUI : MonoBehaviour
{
    [SerializeField]
    private Text m_TxtDesc;
    [SerializeField]
    private RectTransform m_BodyRectt;

    public void ShowTips(int templateId, Transform trans)
    {
        QuestTemplateBody temp = QuestLogic.Instance.GetQuestTemplateByTempId(templateId);
        m_TxtDesc.text = "  " + temp.Description.TrimStart('\r', '\n');
        Vector3 pos = m_BodyRectt.position;
        pos.y = trans.position.y;
        m_BodyRectt.position = pos;
        gameObject.SetActive(true);
    }

    public void OnClose()
    {
        gameObject.SetActive(false);
    }
}
