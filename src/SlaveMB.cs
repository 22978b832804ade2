/*
 * A MonoBehaviour created on demand as a single shared instance. It runs actions through
 * coroutines: after the current frame ends, after a delay, a fixed number of times, or endlessly
 * at an interval. Every public method returns the Coroutine, so a caller can stop it with
 * StopCoroutine on Self. Destroying the SlaveMB object also stops its coroutines.
 */
using System;
using System.Collections;
using UnityEngine;

public class SlaveMB : MonoBehaviour
{
    private static SlaveMB self;

    public static SlaveMB Self
    {
        get
        {
            // Unity's == also reports a destroyed object as null, so a new instance is created
            // after the old one is gone.
            if (self == null)
            {
                self = new GameObject("SlaveMB").AddComponent<SlaveMB>();
            }
            return self;
        }
    }

    public Coroutine ExecuteNextFrame(Action action)
    {
        return StartCoroutine(ExecuteNextFrameCo(action));
    }

    public Coroutine ExecuteDelayed(Action action, float delay)
    {
        return StartCoroutine(ExecuteDelayedCo(action, delay));
    }

    public Coroutine ExecuteRepeated(Action action, float delayInbetween, int timesToRepeat)
    {
        return StartCoroutine(ExecuteRepeatedCo(action, delayInbetween, timesToRepeat));
    }

    public Coroutine ExecuteRepeated(Action action, float delayInbetween)
    {
        return StartCoroutine(ExecuteRepeatedEndlessCo(action, delayInbetween));
    }

    private IEnumerator ExecuteNextFrameCo(Action action)
    {
        yield return new WaitForEndOfFrame();

        action();
    }

    private IEnumerator ExecuteDelayedCo(Action action, float delay)
    {
        yield return new WaitForSeconds(delay);

        action();
    }

    private IEnumerator ExecuteRepeatedCo(Action action, float delay, int timesToRepeat)
    {
        // The action runs before each wait, so the first call is immediate: with 3 repeats and a 1
        // s delay, calls happen at 0, 1 and 2 s. A count of zero or less runs nothing.
        for (int i = 0; i < timesToRepeat; i++)
        {
            action();

            yield return new WaitForSeconds(delay);
        }
    }

    private IEnumerator ExecuteRepeatedEndlessCo(Action action, float delay)
    {
        // Runs until stopped with the returned Coroutine or until the object is destroyed.
        while (true)
        {
            action();

            yield return new WaitForSeconds(delay);
        }
    }
}
