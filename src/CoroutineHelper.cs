/*
 * Starts and stops coroutines under a key made from the starter and the enumerator's ToString, and
 * ignores a second start with the same key until that key is stopped. With a plain object as
 * starter, the coroutine runs on the CoroutineHelper singleton. With a MonoBehaviour starter, it
 * runs on that behaviour. The StopAndStart overloads first stop whatever is registered under the
 * key, so the new enumerator replaces the old one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CoroutineHelper : Singleton<CoroutineHelper>
{
    /// <summary>
    /// Maps each key to the enumerator registered for it. Only StopCoroutine removes an entry, so a
    /// coroutine that ends on its own keeps its key and blocks later starts under that key until it
    /// is stopped.
    /// </summary>
    Dictionary<string, IEnumerator> coroutines = new Dictionary<string, IEnumerator>();
    
    public static void StopAndStartCoroutine(IEnumerator coroutine)
    {
        // This overload skips the key table, so it stops only a coroutine running this same
        // enumerator object; a new enumerator from the same method leaves any earlier one running.
        Singleton<CoroutineHelper>.Instance.StopCoroutine(coroutine);
        Singleton<CoroutineHelper>.Instance.StartCoroutine(coroutine);
    }

    /// <summary>
    /// If the starter's static type is MonoBehaviour, the compiler picks the MonoBehaviour overload
    /// instead; this one runs the coroutine on the singleton.
    /// </summary>
    public static void StopAndStartCoroutine(object starter, IEnumerator coroutine)
    {
        StopCoroutine(starter, coroutine);
        StartCoroutine(starter, coroutine);
    }

    public static void StopAndStartCoroutine(MonoBehaviour starter, IEnumerator coroutine)
    {
        StopCoroutine(starter, coroutine);
        StartCoroutine(starter, coroutine);
    }

    public static void StartCoroutine(object starter, IEnumerator coroutine)
    {
        // The iterator's ToString is its type name. A starter with hash code 42 and an enumerator
        // from any call of the same iterator method therefore always give the same key, "42"
        // followed by that name.
        var concatedKey = starter.GetHashCode() + coroutine.ToString();
        if (!Singleton<CoroutineHelper>.Instance.coroutines.ContainsKey(concatedKey))
        {
            Singleton<CoroutineHelper>.Instance.coroutines.Add(concatedKey, coroutine);
            Singleton<CoroutineHelper>.Instance.StartCoroutine(Singleton<CoroutineHelper>.Instance.coroutines[concatedKey]);
        }
    }

    public static void StopCoroutine(object starter, IEnumerator coroutine)
    {
        var concatedKey = starter.GetHashCode() + coroutine.ToString();
        if (Singleton<CoroutineHelper>.Instance.coroutines.ContainsKey(concatedKey))
        {
            Singleton<CoroutineHelper>.Instance.StopCoroutine(Singleton<CoroutineHelper>.Instance.coroutines[concatedKey]);
            Singleton<CoroutineHelper>.Instance.coroutines.Remove(concatedKey);
        }
    }

    public static void StartCoroutine(MonoBehaviour starter, IEnumerator coroutine)
    {
        // Uses the instance id rather than the hash code, so the key is not the same as the one
        // the object overload builds for the same component.
        var concatedKey = starter.GetInstanceID().ToString() + coroutine.ToString();
        if (!Singleton<CoroutineHelper>.Instance.coroutines.ContainsKey(concatedKey))
        {
            Singleton<CoroutineHelper>.Instance.coroutines.Add(concatedKey, coroutine);
            // If the starter's GameObject is inactive, the key is still registered but nothing
            // runs, and that key blocks further starts until StopCoroutine removes it.
            if(starter.gameObject.activeInHierarchy)
                starter.StartCoroutine(Singleton<CoroutineHelper>.Instance.coroutines[concatedKey]);
        }
    }

    public static void StopCoroutine(MonoBehaviour starter, IEnumerator coroutine)
    {
        var concatedKey = starter.GetInstanceID().ToString() + coroutine.ToString();
        if (Singleton<CoroutineHelper>.Instance.coroutines.ContainsKey(concatedKey))
        {
            // Stopped on the starter, because that is where this overload ran it.
            starter.StopCoroutine(Singleton<CoroutineHelper>.Instance.coroutines[concatedKey]);
            Singleton<CoroutineHelper>.Instance.coroutines.Remove(concatedKey);
        }
    }

}
