/*
 * One puzzle square. It reports clicks with its id to the callback given to Init, and after Erase
 * it shrinks its image fill every frame until empty, then deactivates itself.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class PuzzlePiece : MonoBehaviour {

    [SerializeField]
    private Image m_Icon;
    [SerializeField]
    private float m_Speed;

    private int m_Id;
    private Action<int> m_ClickAction;

    private bool m_Start;

	public void Init(int id,Action<int> act)
    {
        m_Id = id;
        m_ClickAction = act;
        m_Icon.fillAmount = 1;
    }

    public void Click()
    {
        if (m_ClickAction != null)
        {
            m_ClickAction(m_Id);
        }
    }

    public void Erase()
    {
        m_Start = true;
    }

    void Update()
    {
        if (m_Start)
        {
            // Fill drops by m_Speed each frame while m_Speed grows by 0.003 each frame, so the
            // erase speeds up.
            m_Icon.fillAmount -= m_Speed;
            m_Speed += 0.003f;
            if (m_Icon.fillAmount <= 0)
            {
                Finish();
            }
        }
    }

    void Finish()
    {
        m_Start = false;
        this.gameObject.SetActive(false);
    }
}
