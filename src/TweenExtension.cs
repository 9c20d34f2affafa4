/*
 * Coroutine tweens for Vector3, Color and float share one loop. Time accumulates from deltaTime
 * and the ratio of elapsed time to duration goes through an ease-in-out curve. Each frame's value
 * is passed to valueCallback, followed by a wait until the end of the frame. After the loop, the
 * optional finishedCallback runs.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using System;

public static class TweenExtension
{
    public static IEnumerator TweenVector3(Vector3 startValue, Vector3 endValue, float duration, Action<Vector3> valueCallback, Action finishedCallback)
    {
        // Without a value callback the tween ends at once, and finishedCallback is not called.
        if (valueCallback == null)
            yield break;
        // Durations below 0.01 are raised to 0.01, so the division below never uses zero.
        duration = Mathf.Clamp(duration, 0.01f, float.PositiveInfinity);
        float timer = 0;
        Vector3 curValue = startValue;

        AnimationCurve curve = AnimationCurve.EaseInOut(0, 0, 1, 1);

        while (timer < duration)
        {
            timer += Time.deltaTime;
            // For example, with duration 0.5 and deltaTime 0.1, the ratios run 0.2, 0.4 and so on,
            // giving about five callbacks.
            float curEvaluate = curve.Evaluate(timer / duration);
            curValue = Vector3.Lerp(startValue, endValue, curEvaluate);
            valueCallback(curValue);
            yield return new WaitForEndOfFrame();
        }

        if (finishedCallback != null)
            finishedCallback();
    }

    public static IEnumerator TweenColor(Color startValue, Color endValue, float duration, Action<Color> valueCallback, Action finishedCallback)
    {
        if (valueCallback == null)
            yield break;
        duration = Mathf.Clamp(duration, 0.01f, float.PositiveInfinity);
        float timer = 0;
        Color curValue = startValue;

        AnimationCurve curve = AnimationCurve.EaseInOut(0, 0, 1, 1);

        while (timer < duration)
        {
            timer += Time.deltaTime;
            float curEvaluate = curve.Evaluate(timer / duration);
            curValue = Color.Lerp(startValue, endValue, curEvaluate);
            valueCallback(curValue);
            yield return new WaitForEndOfFrame();
        }

        if (finishedCallback != null)
            finishedCallback();
    }

    public static IEnumerator TweenFloat(float startValue, float endValue, float duration, Action<float> valueCallback, Action finishedCallback)
    {
        if (valueCallback == null)
            yield break;
        duration = Mathf.Clamp(duration, 0.01f, float.PositiveInfinity);
        float timer = 0;
        float curValue = startValue;

        AnimationCurve curve = AnimationCurve.EaseInOut(0, 0, 1, 1);

        while (timer < duration)
        {
            timer += Time.deltaTime;
            float curEvaluate = curve.Evaluate(timer / duration);
            curValue = Mathf.Lerp(startValue, endValue, curEvaluate);
            valueCallback(curValue);
            yield return new WaitForEndOfFrame();
        }

        if (finishedCallback != null)
            finishedCallback();
    }
}
