/*
 * Forwards Unity EventSystem drag and pointer callbacks on this GameObject to handlers set from
 * code, with one MBEvent per kind of event. Each Set method creates its MBEvent on first use and
 * hands the action and allowOverwrite to TrySet. Each callback does nothing until its matching
 * setter has run. A click is delivered to the tap handler, since there is no separate click
 * setter.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UIEventListener : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler
{
    /// <summary>
    /// All null until the matching setter runs, which is why every callback checks first.
    /// </summary>
    MBEvent onBeginDrag;
    MBEvent onDrag;
    MBEvent onEndDrag;
    MBEvent onPointerEnter;
    MBEvent onPointerExit;
    MBEvent onPointerDown;
    MBEvent onPointerUp;
    MBEvent onTap;

    /// <summary>
    /// Whether an existing action is replaced is left to MBEvent.TrySet, which is given
    /// allowOverwrite.
    /// </summary>
    public void SetOnBeginDrag(Action<PointerEventData> action, bool allowOverwrite = false) 
    {
        if (onBeginDrag == null)
            onBeginDrag = new MBEvent();

        onBeginDrag.TrySet(action, allowOverwrite);
    }

    public void SetOnDrag(Action<PointerEventData> action, bool allowOverwrite = false) 
    {
        if (onDrag == null)
            onDrag = new MBEvent();

        onDrag.TrySet(action, allowOverwrite);
    }

    public void SetOnEndDrag(Action<PointerEventData> action, bool allowOverwrite = false) 
    {
        if (onEndDrag == null)
            onEndDrag = new MBEvent();

        onEndDrag.TrySet(action, allowOverwrite);
    }

    public void SetOnPointerEnter(Action<PointerEventData> action, bool allowOverwrite = false) 
    {
        if (onPointerEnter == null)
            onPointerEnter = new MBEvent();

        onPointerEnter.TrySet(action, allowOverwrite);
    }

    public void SetOnPointerExit(Action<PointerEventData> action, bool allowOverwrite = false) 
    {
        if (onPointerExit == null)
            onPointerExit = new MBEvent();

        onPointerExit.TrySet(action, allowOverwrite);
    }

    public void SetOnPointerDown(Action<PointerEventData> action, bool allowOverwrite = false) 
    {
        if (onPointerDown == null)
            onPointerDown = new MBEvent();

        onPointerDown.TrySet(action, allowOverwrite);
    }

    public void SetOnPointerUp(Action<PointerEventData> action, bool allowOverwrite = false) 
    {
        if (onPointerUp == null)
            onPointerUp = new MBEvent();

        onPointerUp.TrySet(action, allowOverwrite);
    }

    public void SetOnTap(Action<PointerEventData> action, bool allowOverwrite = false) 
    {
        if (onTap == null)
            onTap = new MBEvent();

        onTap.TrySet(action, allowOverwrite);
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (onBeginDrag != null)
            onBeginDrag.TryExecute(eventData);
    }

    /// <summary>
    /// Because this class implements IDragHandler, the EventSystem sends drags here even when no
    /// drag action is set, so a parent such as a ScrollRect no longer receives them.
    /// </summary>
    public void OnDrag(PointerEventData eventData)
    {
        if (onDrag != null)
            onDrag.TryExecute(eventData);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (onEndDrag != null)
            onEndDrag.TryExecute(eventData);
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (onPointerEnter != null)
            onPointerEnter.TryExecute(eventData);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (onPointerExit != null)
            onPointerExit.TryExecute(eventData);
    }

    /// <summary>
    /// The EventSystem sends a click only when the press and the release land on the same object.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        if (onTap != null)
            onTap.TryExecute(eventData);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (onPointerDown != null)
            onPointerDown.TryExecute(eventData);
    }

    /// <summary>
    /// Unity sends pointer up to the object that received the pointer down, which this class also
    /// handles.
    /// </summary>
    public void OnPointerUp(PointerEventData eventData)
    {
        if (onPointerUp != null)
            onPointerUp.TryExecute(eventData);
    }
}
