/*
 * Spawns the pooled prefab at this transform each time the component is enabled.
 */
using UnityEngine;

public class SpawnPrefabOnEnable : MonoBehaviour {
	public Transform prefab;

	void OnEnable ()
	{
		if (prefab)
			prefab.Spawn(transform.position, transform.rotation);	
	}
}
