/*
 * Each time the component is enabled, drives its CanvasGroup alpha with TweenFloat(0, 1, 0.5f).
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(CanvasGroup))]
public class FadeOutCanvasOnEnable : MonoBehaviour 
{
    CanvasGroup m_canvasGroup;
    CanvasGroup canvasGroup { get { return m_canvasGroup == null ? m_canvasGroup = GetComponent<CanvasGroup>() : m_canvasGroup; } }

    void OnEnable()
    {
        // Keyed by this component, so re-enabling during a tween stops the old tween before the
        // new one starts.
        CoroutineHelper.StopAndStartCoroutine(this,
            TweenExtension.TweenFloat(0, 1, 0.5f,
                (x) => 
                {
                    canvasGroup.alpha = x;
                }, null)
            );
    }
}
