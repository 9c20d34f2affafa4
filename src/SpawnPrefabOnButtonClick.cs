/*
 * Spawns the pooled prefab at this transform's position and rotation each time the required
 * sibling Button is clicked.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(UnityEngine.UI.Button))]
public class SpawnPrefabOnButtonClick : MonoBehaviour
{
	public Transform prefab;

    void Awake() {
        GetComponent<Button>().onClick.AddListener(() => {
			prefab.Spawn (transform.position, transform.rotation);
        });
    }
}
