/*
 * Each time it is enabled, destroys the rows it created before and builds one row per level from
 * the emitter's tally, highest level first.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIGroupCollectedTile : MonoBehaviour
{
    public UIContentCollectedTile contentPrefab;

    List<UIContentCollectedTile> contents = new List<UIContentCollectedTile>();

    void OnEnable()
    {
        foreach(var item in contents)
        {
            Destroy(item.gameObject);
        }
        contents.Clear();

        foreach(var item in Singleton<GameManager>.Instance.tileEmitter.GetCollectedTileLevel())
        {
            UIContentCollectedTile content = Instantiate(contentPrefab);
            // SetParent keeps the world transform by default, so the local position, scale and
            // rotation are reset afterward.
            content.transform.SetParent(transform);
            content.transform.localPosition = Vector3.zero;
            content.transform.localScale = Vector3.one;
            content.transform.localEulerAngles = Vector3.zero;
            content.level = item.Key;
            content.count = item.Value;
            contents.Add(content);
        }
    }
}
