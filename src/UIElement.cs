/*
 * Wraps a RectTransform built from a prefab: CreateRectTransform instantiates it and caches it.
 * Show, Hide and Destroy act on its GameObject, so they need CreateRectTransform to have run
 * first. Update is an empty hook for subclasses.
 */
using UnityEngine;
using UnityEngine.UI;


public class UIElement
{
    protected RectTransform rectTransform;

    public RectTransform RectTransform
    {
        get { return rectTransform; }
    }

    protected virtual RectTransform CreateRectTransform(GameObject prefab)
    {
        var go = Object.Instantiate(prefab);
        rectTransform = go.GetComponent<RectTransform>();
        return rectTransform;
    }

    public virtual void Show()
    {
        rectTransform.gameObject.SetActive(true);
    }

    public virtual void Hide()
    {
        rectTransform.gameObject.SetActive(false);
    }

    public virtual void Update()
    {
        //do nothing
    }

    public virtual void Destroy()
    {
        Object.Destroy(rectTransform.gameObject);
    }
}
