/*
 * One row of a quest's condition list: it is set up once under a parent, filled with a numbered
 * description and a progress count, sized to fit its text, and hidden again when unused.
 */
using UnityEngine;
using UnityEngine.UI;
using Protocols;

public class QuestConditionItem : MonoBehaviour
{
    [SerializeField]
    Text                    m_TxtDescription;
    [SerializeField]
    Text                    m_TxtReachItemStatus;
    [SerializeField]
    LayoutElement           m_QuestConditionItemLayoutElement;

    public void InitQuestConditionItem(Transform parentTransform)
    {
        RectTransform itemRect = GetComponent<RectTransform>();
        // Resetting z and setting unit scale undo any offsets from reparenting; the row starts
        // hidden until RefreshItemData.
        itemRect.SetParent(parentTransform);
        Vector3 pos = itemRect.anchoredPosition3D;
        pos.z = 0.0f;
        itemRect.anchoredPosition3D = pos;
        itemRect.localScale = Vector3.one;
        gameObject.SetActive(false);
    }

    public void RefreshItemData(int index, QuestReachItemInfoBody reachInfoBody, QuestReachItemTemplateBody templateBody)
    {
        // e.g. index 2 with 3 reached out of 5 gives "2.<description>" and "(3/5)".
        m_TxtDescription.text = index + "." + templateBody.Description;
        m_TxtReachItemStatus.text = "(" + reachInfoBody.ReachedNum + "/" + templateBody.ReachNum + ")";

        // The text's preferred height plus 1 goes to both the text rect and the layout element, so
        // the parent layout gives the row room for wrapped text; GetLayoutHight returns this same
        // value.
        float preferHeight = m_TxtDescription.preferredHeight + 1.0f;
        RectTransform descRect = m_TxtDescription.GetComponent<RectTransform>();
        Vector2 size = descRect.sizeDelta;
        size.y = preferHeight;
        descRect.sizeDelta = size;
        m_QuestConditionItemLayoutElement.preferredHeight = preferHeight;
        gameObject.SetActive(true);
    }

    public float GetLayoutHight()
    {

       return m_QuestConditionItemLayoutElement.preferredHeight;
    }

    public void HideSelf()
    {
        m_TxtDescription.text = string.Empty;
        m_TxtReachItemStatus.text = string.Empty;
        gameObject.SetActive(false);
    }
}
