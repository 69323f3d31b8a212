/*
 * Acts as a click area in place of a collider: a UI pointer click calls the method named
 * m_FunctionName on m_TargetGameObject via SendMessage.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// 点击圈，代替碰撞盒，用于判断点击的接收者
/// </summary>
public class WorldItem : MonoBehaviour,IPointerClickHandler
{
    [SerializeField]
    private GameObject m_TargetGameObject;
    [SerializeField]
    private string m_FunctionName;
	/// <summary>
	/// 点击后的逻辑
	/// </summary>
	public void OnPointerClick(PointerEventData eventData)
	{
		m_TargetGameObject.SendMessage(m_FunctionName);
	}

}
