/*
 * Iterator helpers to pass to StartCoroutine: wait for a time, for the end of the frame or for one
 * frame and then run an optional callback, or simply wait a number of frames.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class CoroutineUtility
{
    public static IEnumerator WaitForSecends(float time, Action onFinished)
    {
        // WaitForSeconds counts scaled time, so while Time.timeScale is 0 the callback does not
        // run.
        yield return new WaitForSeconds(time);

        if (onFinished != null)
            onFinished();
    }

    public static IEnumerator WaitForEndOfFrame(Action onFinished)
    {
        yield return new WaitForEndOfFrame();

        if (onFinished != null)
            onFinished();
    }

    public static IEnumerator WaitForNextFrame(Action onFinished)
    {
        yield return null;

        if (onFinished != null)
            onFinished();
    }

    public static IEnumerator WaitForFrames(int count)
    {
        // Yields null count times, so a count of 3 resumes after three frames; a count of zero or
        // less waits no frames.
        for (int i = count; i > 0; i--) yield return null;
    }
}
