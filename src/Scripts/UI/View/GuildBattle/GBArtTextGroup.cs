/*
 * Shows a non-negative integer as a row of digit images, one Image per decimal digit, with each
 * digit's sprite taken from m_Sprites by the digit's value. Images are made from the template
 * prefab only when the pool is too short, kept in m_ImageList for reuse on later calls, and any
 * images beyond the current digit count are hidden.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GBArtTextGroup : MonoBehaviour
{
    [SerializeField]
    private Sprite[] m_Sprites = null;
    [SerializeField]
    private GameObject m_TempolatePreb = null;

    private List<Image> m_ImageList = new List<Image>();

    /// <summary>
    /// 初始化积分
    /// </summary>
    /// <param name="quantity">积分的大小</param>
    public void Init(int quantity)
    {
        int dataCount = GetCount(quantity);
        for (int i = 0; i < dataCount; i++)
        {
            Image image;
            if (i < m_ImageList.Count)
            {
                image = m_ImageList[i];
            }
            else
            {
                GameObject go = Instantiate(m_TempolatePreb) as GameObject;
                go.transform.SetParent(transform);
                if (go.GetComponent<RectTransform>() != null)
                {
                    GlobalFunc.InitialRectTransform(go.GetComponent<RectTransform>());
                }
                image = go.GetComponent<Image>();
                m_ImageList.Add(image);
            }
            // Takes digit i counted from the left. For 407 (dataCount 3), i=0 gives 407/100%10=4,
            // i=1 gives 407/10%10=0 and i=2 gives 407/1%10=7.
            int num = quantity / (int)(Math.Pow(10d, dataCount - 1 - i)) % 10;
            image.sprite = m_Sprites[num];
            image.gameObject.SetActive(true);
        }
        if (dataCount < m_ImageList.Count)
        {
            for (int i = dataCount; i < m_ImageList.Count; i++)
            {
                m_ImageList[i].gameObject.SetActive(false);
            }
        }
    }

    private int GetCount(int data)
    {
        // Counts decimal digits by repeated division by ten, so zero still yields 1. For 407 the
        // loop sees 40 and 4, then stops at 0, for a count of 3.
        int count = 1;
        while ((data = data / 10) != 0)
        {
            count++;
        }
        return count;
    }
}
