/*
 * Base class for UI panels: SetActive raises onWillSetActive with the requested value, then
 * activates or deactivates the GameObject.
 */
using System;
using UnityEngine;

public class GameUI : MonoBehaviour, IActiveEventHandler
{
    Canvas canvas;

    protected virtual void Awake()
    {
        canvas = GetComponentInChildren<Canvas>();
    }

    /// <summary>
    /// Starts with an empty handler, so it can be raised without a null check.
    /// </summary>
    public event Action<bool> onWillSetActive = (a) => { };
    public void SetActive(bool active)
    {
        onWillSetActive(active);
        gameObject.SetActive(active);
    }
}
