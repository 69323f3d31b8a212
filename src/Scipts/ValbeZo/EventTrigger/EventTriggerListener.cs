/*
 * Relays EventSystem pointer, selection and begin-drag callbacks to public delegate fields,
 * passing only the GameObject, not the event data. Get finds or adds the component, so repeated
 * calls on one object share a single instance. Assigning a field with = replaces any earlier
 * handler, while += chains them, and a field left null makes its event a no-op. End-drag and drag
 * have no delegate and do nothing.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class EventTriggerListener : MonoBehaviour
    , IPointerClickHandler
    , IPointerDownHandler
    , IPointerEnterHandler
    , IPointerExitHandler
    , IPointerUpHandler
    , ISelectHandler
    , IUpdateSelectedHandler
    , IBeginDragHandler
    , IEndDragHandler
    , IDragHandler
{
    //委托声明
    public delegate void VoidDelegate(GameObject go);

    public VoidDelegate onClick;
    public VoidDelegate onDown;
    public VoidDelegate onEnter;
    public VoidDelegate onExit;
    public VoidDelegate onUp;
    public VoidDelegate onSelect;
    public VoidDelegate onUpdateSelect;
    public VoidDelegate onBeginDrag;

    //获取事件
    public static EventTriggerListener Get(GameObject go)
    {
        EventTriggerListener listener = go.GetComponent<EventTriggerListener>();
        // Adding only when missing keeps a single listener per object.
        if (listener == null) listener = go.AddComponent<EventTriggerListener>();
        return listener;
    }

    //定义监听函数
    public void OnPointerClick(PointerEventData eventData)
    {
        if (onClick != null) onClick(gameObject);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (onDown != null) onDown(gameObject);
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (onEnter != null) onEnter(gameObject);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (onExit != null) onExit(gameObject);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (onUp != null) onUp(gameObject);
    }

    public void OnSelect(BaseEventData eventData)
    {
        if (onSelect != null) onSelect(gameObject);
    }

    public void OnUpdateSelected(BaseEventData eventData)
    {
        if (onUpdateSelect != null) onUpdateSelect(gameObject);
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (onBeginDrag != null) onBeginDrag(gameObject);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
    }

    public void OnDrag(PointerEventData data)
    {
    }
}
