/*
 * Draws a progress bar fill plus labelled markers, reusing marker objects across calls and hiding
 * any that are left over.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MyProgress : MonoBehaviour
{
    [SerializeField]
    private Image m_FillImage;
    [SerializeField]
    private RectTransform m_NodeContainer;
    [SerializeField]
    private GameObject m_NodePrefab;

    private List<GameObject> m_Nodes = new List<GameObject>();

    public void Init(int cur, int max, List<int> nodeValues)
    {
        // The fill is cur/max clamped to 0..1; for example, 30 of 120 gives 0.25, and a max of
        // zero or less gives an empty bar.
        m_FillImage.fillAmount = max > 0 ? Mathf.Clamp01((float)cur / max) : 0f;

        int count = nodeValues != null ? nodeValues.Count : 0;
        float width = m_NodeContainer.rect.width;
        for (int i = 0; i < count; i++)
        {
            if (i >= m_Nodes.Count)
            {
                GameObject go = (GameObject)Instantiate(m_NodePrefab);
                go.transform.SetParent(m_NodeContainer);
                go.transform.localScale = Vector3.one;
                m_Nodes.Add(go);
            }
            GameObject node = m_Nodes[i];
            // Markers sit along the container width at value/max; for example, value 60 of max 120
            // at width 400 lands at x 200.
            float ratio = max > 0 ? Mathf.Clamp01((float)nodeValues[i] / max) : 0f;
            node.GetComponent<RectTransform>().anchoredPosition = new Vector2(width * ratio, 0f);
            node.GetComponentInChildren<Text>(true).text = nodeValues[i].ToString();
            // Markers already reached are white, and the others are gray.
            node.GetComponent<Image>().color = cur >= nodeValues[i] ? Color.white : Color.gray;
            node.SetActive(true);
        }
        // Hides pooled markers beyond this call's count, so a longer earlier list leaves no stale
        // markers behind.
        for (int i = count; i < m_Nodes.Count; i++)
        {
            m_Nodes[i].SetActive(false);
        }
    }
}
