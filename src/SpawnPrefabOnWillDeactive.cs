/*
 * Spawns the pooled prefab at this transform just before deactivation, triggered by the
 * onWillSetActive event of a sibling IActiveEventHandler.
 */
using UnityEngine;

public class SpawnPrefabOnWillDeactive : MonoBehaviour
{
    public Transform prefab;
    private bool isShuttingDown;
    private IActiveEventHandler activeEventHander;

    void Awake ()
	{
		activeEventHander = (IActiveEventHandler)GetComponent(typeof(IActiveEventHandler));
		activeEventHander.onWillSetActive += OnWillSetActive;
    }

    void OnWillSetActive (bool active) {
        // Acts only on the deactivate notification while the object is still active in the
        // hierarchy, so the spawn happens before the change.
        if (active || !gameObject.activeInHierarchy)
            return;

        if (isShuttingDown)
            return;

        if (prefab)
            prefab.Spawn(transform.position, transform.rotation);
    }

    void OnApplicationQuit ()
	{
		isShuttingDown = true;
	}
}
