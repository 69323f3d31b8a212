/*
 * Shows one wedding room entry in the hall list: room number, lock, groom and bride names with
 * faces and VIP badges, started or waiting state, and guest and audience counts. InitTemplate sets
 * an item up once, RefreshData fills it, and ClearData hides and empties it. Its enter click
 * passes the stored room info to the hall control.
 */
using Protocols;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The wedding room item.
/// </summary>
public class WeddingRoomItem : MonoBehaviour
{
    //----------------Define Data-------------------
    [SerializeField] private Text m_TxtRoomNum;
    [SerializeField] private GameObject m_RoomLock;
    [SerializeField] private Text m_TxtGroomName;
    [SerializeField] private Text m_TxtBrideName;
    [SerializeField] private GameObject m_RoomStarted;
    [SerializeField] private GameObject m_RoomWaiting;
    [SerializeField] private GameObject m_RoomGuests;
    [SerializeField] private Text m_TxtGuestNum;
    [SerializeField] private Text m_TxtAudienceNum;
    [SerializeField] private FaceItem m_GroomFaceItem;
    [SerializeField] private FaceItem m_BrideFaceItem;
    [SerializeField] private Image m_GroomVipImg;
    [SerializeField] private Image m_BrideVipImg;


    //--Not define in prefab
    private WeddingSceneInfoNtf m_WeddingRoomInfo;
    private WeddingHallControl m_WeddingHallConrol;

    /// <summary>
    /// Init wedding room item template
    /// </summary>
    /// <param name="pTrans"></param>
    /// <param name="control"></param>
    public void InitTemplate(Transform pTrans, WeddingHallControl control)
    {
        // Starts hidden; RefreshData shows it once it has data.
        gameObject.SetActive(false);
        RectTransform tran = GetComponent<RectTransform>();
        tran.SetParent(pTrans);
        // Only z is zeroed, so the prefab's x and y stay while the item lies flat in the parent's
        // plane.
        Vector3 v3 = tran.anchoredPosition3D;
        v3.z = 0;
        tran.anchoredPosition3D = v3;
        tran.localRotation = Quaternion.identity;
        tran.localScale = Vector3.one;
        m_WeddingHallConrol = control;
    }

    public void RefreshData(WeddingSceneInfoNtf weddingRoomInfo)
    {
        // Null input leaves the previous data, text and visibility untouched.
        if (weddingRoomInfo == null)
        {
            return;
        }
        m_WeddingRoomInfo = weddingRoomInfo;
        m_TxtRoomNum.text = weddingRoomInfo.sceneIndex.ToString();
        m_RoomLock.SetActive(weddingRoomInfo.hasPassword);
        m_TxtGroomName.text = weddingRoomInfo.groomName;
        m_TxtBrideName.text = weddingRoomInfo.brideName;
        // A sprite is chosen for every room, but the badge shows only when the flag equals 1; any
        // other value hides it.
        m_GroomVipImg.sprite = CommonUI.Instance.GetVipSmallSprite(weddingRoomInfo.maleIsVip == 1, weddingRoomInfo.maleVipLevel);
        m_GroomVipImg.SetNativeSize();
        m_GroomVipImg.gameObject.SetActive(weddingRoomInfo.maleIsVip == 1 );
        m_BrideVipImg.sprite = CommonUI.Instance.GetVipSmallSprite(weddingRoomInfo.femaleIsVip == 1, weddingRoomInfo.femaleVipLevel);
        m_BrideVipImg.SetNativeSize();
        m_BrideVipImg.gameObject.SetActive(weddingRoomInfo.femaleIsVip == 1);
        // Only the Idle state counts as waiting; every other state value shows the started marker.
        if (weddingRoomInfo.state == (int)EWeddingSceneState.Idle)
        {
            m_RoomStarted.SetActive(false);
            m_RoomWaiting.SetActive(true);
        }
        else
        {
            m_RoomStarted.SetActive(true);
            m_RoomWaiting.SetActive(false);
        }
        // Shown as current over maximum, so 3 guests of 20 reads 3/20.
        m_TxtGuestNum.text = weddingRoomInfo.guestCount + "/" + weddingRoomInfo.maxGuestCount;
        m_TxtAudienceNum.text = weddingRoomInfo.audianceCount + "/" + weddingRoomInfo.maxAudianceCount;

        m_GroomFaceItem.InitImageItem(weddingRoomInfo.groomId, ESex.Male);
        m_BrideFaceItem.InitImageItem(weddingRoomInfo.brideId, ESex.Female);
     
        gameObject.SetActive(true);
    }

    public void OnClickEnterRoom()
    {
        if (m_WeddingHallConrol != null)
        {
            // Passes the info from the latest RefreshData; ClearData does not reset it.
            m_WeddingHallConrol.TryjoinWeddingRoom(m_WeddingRoomInfo);
        }
    }

    /// <summary>
    /// Hides the item and releases both face images, leaving the lock, state and VIP objects as
    /// they were; RefreshData sets all of them again.
    /// </summary>
    public void ClearData()
    {
        m_TxtRoomNum.text = string.Empty ;
        m_TxtGroomName.text = string.Empty;
        m_TxtBrideName.text = string.Empty;
        m_TxtGuestNum.text = string.Empty;
        m_TxtAudienceNum.text = string.Empty;
        gameObject.SetActive(false);
        m_GroomFaceItem.RelaseImage();
        m_BrideFaceItem.RelaseImage();
    }

    void OnDestory()
    {
        ClearData();
    }
}
