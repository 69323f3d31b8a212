/*
 * Sends a request to open the info panel for the stage whose id is set in the Inspector when this
 * object is clicked.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Protocols;

/// <summary>
/// GVG关卡交互
/// </summary>
public class GVGStageItem : MonoBehaviour, IPointerClickHandler
{
    [SerializeField]
    private int m_Id;  //对应的关卡id

    public void OnPointerClick(PointerEventData eventData)
    {
        DanceGroupWarOpenStageInfoUIReq req = new DanceGroupWarOpenStageInfoUIReq();

        //opCode为1 则显示

        req.opCode = 1;
        req.stageId = m_Id;

        ClientNet.SendMessage(req);
    }
}
