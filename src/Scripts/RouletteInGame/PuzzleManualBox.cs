/*
 * Help popup: Show activates it and sets the description text, and OnClickClose deactivates it.
 */
using UnityEngine;
using UnityEngine.UI;

public class PuzzleManualBox : MonoBehaviour {

    [SerializeField]
    private Text m_Description;

	public void Show(string str)
    {
        gameObject.SetActive(true);
        m_Description.text = str;
    }

    public void OnClickClose()
    {
        gameObject.SetActive(false);
    }

}
