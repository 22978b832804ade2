using System;
using UnityEngine.EventSystems;

/// <summary>
/// Holds at most one callback for a pointer event.
/// </summary>
public class MBEvent
{
    private Action<PointerEventData> action;

    /// <summary>
    /// Sets the callback unless one is set and allowOverwrite is false; returns whether it was set.
    /// </summary>
    public bool TrySet(Action<PointerEventData> action, bool allowOverwrite)
    {
        if (this.action != null && !allowOverwrite) return false;
        this.action = action;
        return true;
    }

    /// <summary>
    /// Runs the callback if one is set; returns whether it ran.
    /// </summary>
    public bool TryExecute(PointerEventData eventData)
    {
        if (action == null) return false;
        action(eventData);
        return true;
    }
}
