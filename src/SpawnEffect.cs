/*
 * When Entry(false) runs while the object is still active in the hierarchy, spawns the pooled
 * Effect at this transform and plays it on target, except while quitting.
 */
using UnityEngine;

public class SpawnEffect : MonoBehaviour
{
	public Effect prefab;
	public GameObject target;

	private bool isShuttingDown;
	
	public void Entry (bool active) {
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
