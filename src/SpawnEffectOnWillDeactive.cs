/*
 * Just before the object is deactivated, spawns the pooled Effect at this transform and plays it
 * on target, driven by the onWillSetActive event of a sibling IActiveEventHandler.
 */
using UnityEngine;

public class SpawnEffectOnWillDeactive : MonoBehaviour
{
    public Effect prefab;
	public GameObject target;
    private bool isShuttingDown;
    private IActiveEventHandler activeEventHander;

    void Awake ()
	{
		// Requires an IActiveEventHandler on the same GameObject, since the subscription below
		// dereferences it directly.
		activeEventHander = (IActiveEventHandler)GetComponent(typeof(IActiveEventHandler));
		activeEventHander.onWillSetActive += OnWillSetActive;
    }

    void OnWillSetActive (bool active) {
        if (active || !gameObject.activeInHierarchy)
            return;

        if (isShuttingDown)
            return;

        if (prefab)
            prefab.Spawn(transform.position, transform.rotation).Play(target);
    }

    void OnApplicationQuit ()
	{
		isShuttingDown = true;
	}
}
