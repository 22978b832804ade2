/*
 * Fades a UI element's alpha through a CanvasGroup. Creating the RectTransform adds or reuses the
 * CanvasGroup and sets it fully visible or hidden. FadeIn and FadeOut record a fade, and each
 * Update call moves alpha toward the target. Update has to be called every frame for a fade to
 * progress, and CreateRectTransform must run before any fade, since both read canvasGroup.
 */
using LorriDex.Engine;
using UnityEngine;
using UnityEngine.UI;

public class FadingUIElement : UIElement
{
    protected CanvasGroup canvasGroup;
    private float fadeDuration;

    private float fadeTarget;
    private float fadeStart;
    private float fadeStartTime;
    private bool isAnimating;
    private bool visibleAtStart;

    public FadingUIElement(float fadeDuration, bool visibleAtStart = true)
    {
        this.fadeDuration = fadeDuration;
        this.visibleAtStart = visibleAtStart;
    }

    private float FadeEndTime
    {
        get { return fadeStartTime + fadeDuration; }
    }

    public void FadeIn(float delay)
    {
        StartFade(1, delay);
    }

    public void FadeOut(float delay)
    {
        StartFade(0, delay);
    }

    public override void Update()
    {
        base.Update();

        if (!isAnimating)
            return;

        // Before a delayed start the ratio is negative and clamps to 0, so alpha holds its start
        // value. Example: with duration 2 and delay 1, called at time 10, the fade starts at 11,
        // and at 11.5 t is 0.25.
        var t = Mathf.Clamp01((CustomTime.Time - fadeStartTime) / fadeDuration);
        SetAlpha(Mathf.Lerp(fadeStart, fadeTarget, t));
        if (t == 1)
            OnFadeComplete();


    }

    protected override RectTransform CreateRectTransform(GameObject prefab)
    {
        var result = base.CreateRectTransform(prefab);
        canvasGroup = rectTransform.gameObject.GetComponent<CanvasGroup>();
        if (canvasGroup == null)
        {
            canvasGroup = rectTransform.gameObject.AddComponent<CanvasGroup>();
        }

        if (visibleAtStart)
        {
            SetAlpha(1);
        }
        else
        {
            SetAlpha(0);
        }

        return result;
    }

    private void StartFade(float target, float delay)
    {
        fadeTarget = target;

        if (fadeDuration > 0)
        {
            isAnimating = true;

            fadeStart = canvasGroup.alpha;
            fadeStartTime = CustomTime.Time + delay;
        }
        else
        {
            // A duration of zero or less skips the animation and applies the target at once,
            // ignoring the delay.
            SetAlpha(fadeTarget);
        }
    }

    private void SetAlpha(float alpha)
    {
        canvasGroup.alpha = alpha;
    }

    private void OnFadeComplete()
    {
        isAnimating = false;
    }
}
