/*
 * Confirms kicking the player at a dancer position. Show looks up the player at that position and
 * displays their business card, and OnClickOk asks the server to close the position stored by
 * Show.
 */
using UnityEngine;
using Protocols;

public class KickPlayerWnd : MonoBehaviour
{
    [SerializeField]
    private BusinessCardItem m_PreCardItem;
    [SerializeField]
    private RectTransform m_CardParent;
    
    private BusinessCardItem m_CardItem;
    private int m_PositionId;

    public void Show(int positionId)
    {
        m_PositionId = positionId;
        WaitRoomPlayerInfo wrinfo =WaitRoomLogic.waitRoomlogic.GetPlayerByPosition(EDanceScenePlayerStatus.Dancer, positionId);
        // If no dancer occupies the position, the error is logged and the window stays hidden.
        if (wrinfo != null)
        {
            // The card is cloned from the template on the first show and reused afterwards.
            if (m_CardItem == null)
            {
                m_CardItem = ((GameObject)GameObject.Instantiate(m_PreCardItem.gameObject)).GetComponent<BusinessCardItem>();
                m_CardItem.InitTemplate(m_CardParent);

            }
            m_CardItem.RefreshUI(wrinfo.ConverToBusinessCardInfo());
            gameObject.SetActive(true);

        }
        else
        {
            UnityEngine.Debug.LogError("the position:"+positionId+"  do not have player");
            gameObject.SetActive(false);
        }
    }
    

    public void OnClickOk()
    {
        CloseDancePositionReq req = new CloseDancePositionReq();

        req.pos = m_PositionId;

        ClientNet.SendMessage(req);

        gameObject.SetActive(false);
    }
  
    public void OnClickCancel()
    {
        gameObject.SetActive(false);
    }
      


}
