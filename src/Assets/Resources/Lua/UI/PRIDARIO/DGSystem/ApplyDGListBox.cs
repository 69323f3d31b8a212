/*
 * Lists dance groups the player has applied to by filling a fixed pool of ApplyDGInfoElem
 * children, one per entry, and shows the applied count from DanceGroupLobbyData. SetPagination
 * replaces the list and redraws. Each redraw first hides every child and resets the fill cursor,
 * then shows the entries in order.
 */
using Protocols.Error;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ApplyDGListBox : MonoBehaviour {

    [SerializeField]
    private GameObject m_DGInfoGroup;

    [SerializeField]
    private Text m_ApplyDGCount;

    /// <summary>
    /// Fill cursor into m_DGElemList. HideItemGroup resets it to 0, and each ShowItemElement uses
    /// it and moves it on by one, so entries must not outnumber the pooled elements.
    /// </summary>
    private int m_ELemIndex = 0;

    private List<BasicDanceGroup> m_DGInfoList = new List<BasicDanceGroup>();
    private List<ApplyDGInfoElem> m_DGElemList = new List<ApplyDGInfoElem>();

    void Awake()
    {
        m_DGInfoGroup.GetComponentsInChildren<ApplyDGInfoElem>(m_DGElemList);
    }

    public void ShowCurrentPage()
    {
        HideItemGroup();
        for (int i = 0; i < m_DGInfoList.Count; ++i)
            ShowItemElement(m_DGInfoList[i]);

        m_ApplyDGCount.text = DanceGroupLobbyData.dancegGroupLobbyData.GetAppliedDanceGroupCount().ToString();
    }

    public void SetPagination(List<BasicDanceGroup> DGList)
    {
        m_DGInfoList = DGList;
        ShowCurrentPage();
    }

    public void ShowItemElement(BasicDanceGroup danceGroup)
    {
        m_DGElemList[m_ELemIndex].gameObject.SetActive(true);
        m_DGElemList[m_ELemIndex].InitDanceGroupInfo(danceGroup);
        m_ELemIndex++;
    }

    public void HideItemGroup()
    {
        m_ELemIndex = 0;
        foreach (Transform anElemTrans in m_DGInfoGroup.transform)
            anElemTrans.gameObject.SetActive(false);
    }

    public void OnCloseApplyBox()
    {
        HideItemGroup();
        gameObject.SetActive(false);
    }
}
