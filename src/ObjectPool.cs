/*
 * Reuses spawned copies of prefabs instead of making new ones. pooledObjects holds, for each
 * prefab, the inactive instances waiting for reuse. spawnedObjects remembers the prefab of every
 * instance that Spawn instantiated, which is how Recycle knows where an instance belongs. Spawn
 * takes the oldest waiting instance, moves it and reactivates it, or instantiates a new one when
 * none wait.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps recycled instances of each prefab for reuse. Pooled by GameObject, so any component of an
/// instance recycles it.
/// </summary>
public class ObjectPool : Singleton<ObjectPool>
{
    Dictionary<GameObject, List<GameObject>> pooledObjects = new Dictionary<GameObject, List<GameObject>>();
    Dictionary<GameObject, GameObject> spawnedObjects = new Dictionary<GameObject, GameObject>();

    public static void CreatePool<T>(T prefab) where T : Component
    {
        if (!Instance.pooledObjects.ContainsKey(prefab.gameObject))
            Instance.pooledObjects.Add(prefab.gameObject, new List<GameObject>());
    }

    public static T Spawn<T>(T prefab) where T : Component
    {
        return Spawn<T>(prefab, Vector3.zero, Quaternion.identity);
    }

    public static T Spawn<T>(T prefab, Vector3 position, Quaternion rotation) where T : Component
    {
        CreatePool<T>(prefab);
        List<GameObject> pooled = Instance.pooledObjects[prefab.gameObject];
        // Destroyed instances compare equal to null and are dropped here, so they are never handed
        // out again.
        pooled.RemoveAll(x => x == null);

        GameObject obj;
        if (pooled.Count > 0)
        {
            obj = pooled[0];
            pooled.RemoveAt(0);
            obj.transform.position = position;
            obj.transform.rotation = rotation;
            // Reactivating wakes the instance again, so its OnEnable runs on every reuse.
            obj.SetActive(true);
        }
        else
        {
            // A new instance joins the pool's list only when it is recycled.
            obj = Instantiate(prefab.gameObject, position, rotation);
            Instance.spawnedObjects.Add(obj, prefab.gameObject);
        }

        return obj.GetComponent<T>();
    }

    /// <summary>
    /// An instance that no pool made is destroyed instead.
    /// </summary>
    public static void Recycle<T>(T obj) where T : Component
    {
        GameObject prefab;
        if (Instance.spawnedObjects.TryGetValue(obj.gameObject, out prefab))
        {
            // The check keeps an instance that is recycled twice from sitting in the list twice
            // and being handed to two callers.
            if (!Instance.pooledObjects[prefab].Contains(obj.gameObject))
                Instance.pooledObjects[prefab].Add(obj.gameObject);
            obj.gameObject.SetActive(false);
        }
        else
        {
            Destroy(obj.gameObject);
        }
    }

    /// <summary>
    /// How many instances of prefab wait in its pool.
    /// </summary>
    public static int Count<T>(T prefab) where T : Component
    {
        List<GameObject> pooled;
        return Instance.pooledObjects.TryGetValue(prefab.gameObject, out pooled) ? pooled.Count : 0;
    }
}
