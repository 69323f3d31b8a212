/*
 * Panel that shows a player's business card in the waiting room. ShowView fills the card and
 * activates the panel; both close paths go through SetViewVisible, which also clears the card
 * data. IsViewVisible uses activeInHierarchy, so it is false while a parent is inactive.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

/*
 * 查看玩家信息面板
 */
public class WaitRoomPlayerInfoView : MonoBehaviour
{
    [SerializeField]
    private BusinessCardItem m_CardItem;
    public void ShowView(BusinessCardInfo cardInfo)
    {
        m_CardItem.gameObject.SetActive(true);
        m_CardItem.RefreshUI(cardInfo);

        SetViewVisible(true);
    }

    public void OnCloseView()
    {
        SetViewVisible(false);
    }

    public void HideView()
    {
        SetViewVisible(false);
    }

    private void SetViewVisible(bool flag)
    {
        this.gameObject.SetActive(flag);

        if (!flag)
        {
            m_CardItem.ClearData();
        }
    }

    public bool IsViewVisible()
    {
        return this.gameObject.activeInHierarchy;
    }
}
