/*
 * Spawns the pooled prefab at this transform whenever the component is disabled, skipped once the
 * application starts quitting.
 */
using UnityEngine;

public class SpawnPrefabOnDisable : MonoBehaviour {
	public Transform prefab;

	private bool isShuttingDown;
	
	void OnDisable ()
	{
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
