/*
 * Runs the wedding room creation panel. It cycles through a fixed list of scene previews, takes an
 * optional numeric password and sends a create request for a wedding scene. If the player already
 * holds the creation item, a confirmation box is shown before the request. PrepareToShow must run
 * first, since it sets the room count, the page callbacks and the cleared password field.
 */
using Protocols;
using UnityEngine;
using UnityEngine.UI;

public class WeddingRoomCreateControl : MonoBehaviour
{
    //----------------Define Data-------------------
    [SerializeField] private InputField m_RoomPassWord;
    [SerializeField] private Text m_TxtItemsNeed;
    [SerializeField] private PageScrollRect m_SceneScroll;
    [SerializeField] private GameObject[] m_SceneList;

    private int m_CurRoomIndex;
    private int m_TotalRoomNum;

    public void PrepareToShow()
    {
        m_CurRoomIndex = 0;
        m_TotalRoomNum = m_SceneList.Length;
        // The scroll rect calls these when paging backward or forward; they only handle wrapping
        // past either end.
        m_SceneScroll.OnGoPrePageAction = OnGOPreScenePage;
        m_SceneScroll.OnGoNextPageAction = OnGONextScenePage;

        RefreshSceneUI(m_CurRoomIndex);
        m_RoomPassWord.text = string.Empty;
        m_RoomPassWord.placeholder.GetComponent<Text>().text = SystemTips.GetTipsContent("ScenePasswordTip");
        gameObject.SetActive(true);
    }

    public void OnGOPreScenePage() 
    {
        // Acts only on the first scene and only with more than one scene, wrapping to the last:
        // with 3 scenes, index 0 becomes 2. At any other index the current index is left
        // unchanged.
        if (m_TotalRoomNum > 1 && m_CurRoomIndex == 0)
        {
            m_CurRoomIndex = m_TotalRoomNum - 1;
            RefreshSceneUI(m_CurRoomIndex);
        }
    }

    public void OnGONextScenePage() 
    {
        // Mirrors the previous-page case: from the last scene it wraps to index 0, so index 2 of 3
        // becomes 0.
        if (m_TotalRoomNum > 1 && m_CurRoomIndex == (m_TotalRoomNum - 1))
        {
            m_CurRoomIndex = 0;
            RefreshSceneUI(m_CurRoomIndex);
        }
    }

    /// <summary>
    /// Refresh the show view of the wedding scene.
    /// </summary>
    /// <param name="curRoomIndex"></param>
    private void RefreshSceneUI(int curRoomIndex)
    {
        // Exactly one preview is shown for an index in range; an index outside the list hides them
        // all.
        for (var i = 0; i < m_SceneList.Length; ++i)
        {
            if (i == curRoomIndex)
            {
                m_SceneList[i].gameObject.SetActive(true);
            }
            else
            {
                m_SceneList[i].gameObject.SetActive(false);
            }
        }
        
    }

    public void OnCancelCreateWeddingRoom()
    {
        gameObject.SetActive(false);
    }

    public void OnCreateWeddingRoom()
    {
        var weddingItemInBag = ItemBagLogic.Instance.GetItem(ServerSetting.CoupleSetting.createWeddingSceneItemId);
        //No wedding item, means you can create a wedding room. Or will create two wedding rooms.
        if (weddingItemInBag == null)
        {
                OnClickOk();
        }
        else  // show the tips.
        {
            // The panel is hidden before the box opens. OnClickOk is passed only as the Yes
            // action, so declining leaves the panel hidden.
            gameObject.SetActive(false);
            CommonUI.Instance.TipsBox.ShowYesNoTipsBox(new TipsBoxContent(SystemTips.GetTipsContent("Wedding_CreateExistItem")), OnClickOk);
        }
    }

    public void OnWeddingRoomTypeChanged()
    {
    }

    /// <summary>
    /// Create a wedding room.
    /// </summary>
    private void OnClickOk()
    {
        //if password is not null,we must check it. else,we can just create a public room.
        if (m_RoomPassWord.text.Length == 0)
        {
            SceneLogic.Instance.PlayerCreateSceneReq(ESceneTypeDef.WeddingScene,"Church",m_RoomPassWord.text,1);
        }
        else
        {
            if (GlobalFunc.IsNumStr(m_RoomPassWord.text))
            {
                if (m_RoomPassWord.text.Length > 6)
                {
                    CommonUI.Instance.TipsBox.ShowOKTipsBox(new TipsBoxContent(SystemTips.GetTipsContent("ScenePwdIsTooLong")));
                }
                else
                {
                    SceneLogic.Instance.PlayerCreateSceneReq(ESceneTypeDef.WeddingScene, "Church",m_RoomPassWord.text, 1);
                }
            }
            else
            {
                CommonUI.Instance.TipsBox.ShowOKTipsBox(new TipsBoxContent(SystemTips.GetTipsContent("ScenePwdInvalid")));
            }
        }
    }
}
