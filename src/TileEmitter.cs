/*
 * Spawns the player's next tile, holds it 3 units above the tile under the pointer while the
 * button is down, and turns on its gravity on release. Once that tile lands, it spawns another. It
 * builds the color-to-material table that Tile looks up and subscribes to every container's
 * onFreezed to test for game over. It allows input one frame after the state becomes Gaming, and
 * it can tally or clear all spawned tiles.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UniLinq;

public class TileEmitter : MonoBehaviour {
    public Tile tilePrefab;
    Transform tsm;
    public Color[] colors;
    public Material tileMat;
    public Dictionary<Color, Material> materialInstances = new Dictionary<Color, Material>();
    Tile curSpawnedtile;
    bool canInput;
    TileContainer[] containers = new TileContainer[0];
    List<Tile> spawnedTiles = new List<Tile>();

    public Dictionary<int, int> GetCollectedTileLevel()
    {
        // Destroyed tiles compare equal to null in Unity and are dropped before counting. For
        // example, tiles of levels 3, 2 and 3 give {3:2, 2:1}, rebuilt in descending level order.
        spawnedTiles.RemoveAll(x => x == null);
        Dictionary<int, int> dic = new Dictionary<int, int>();

        foreach (var item in spawnedTiles)
        {
            if (!dic.ContainsKey(item.level))
                dic.Add(item.level, 0);
            dic[item.level] += 1;
        }

        dic = dic.OrderByDescending(x => x.Key).ToDictionary(x => x.Key, x => x.Value);

        return dic;
    }

    public void DestroyAllTile()
    {
        foreach (var item in spawnedTiles)
        {
            if (item != null)
                Destroy(item.gameObject);
        }

        foreach (var item in containers)
        {
            // Containers are reset with Init rather than destroyed.
            item.Init();
        }

        spawnedTiles.RemoveAll(x => x == null);
        curSpawnedtile = null;
    }

    void Awake()
    {
        tsm = transform;
        containers = FindObjectsOfType<TileContainer>();
        foreach(var item in containers)
        {
            item.onFreezed += GameOverCheck;
        }
        CreateMaterialInstances();
        Singleton<GameManager>.Instance.onGameStateChanged += OnGameStateChanged;
    }

    void OnGameStateChanged(GameState gameState)
    {
        if(gameState == GameState.Gaming)
        {
            // Input turns on one frame after entering Gaming, and any other state turns it off
            // immediately.
            StartCoroutine(CoroutineUtility.WaitForNextFrame(() => canInput = true));
        }
        else {
            canInput = false;
        }
    }

    /// <summary>
    /// The first pass stores each base color and the second stores each color at 75%, which matches
    /// the frozen tint. For duplicate colors, the first material is kept.
    /// </summary>
    void CreateMaterialInstances()
    {
        foreach (var color in colors)
        {
            Material material = Instantiate(tileMat);
            material.color = color;

            if (!materialInstances.ContainsKey(material.color))
                materialInstances.Add(material.color, material);
        }

        foreach (var color in colors)
        {
            Material material = Instantiate(tileMat);
            material.color = color * 0.75f;

            if (!materialInstances.ContainsKey(material.color))
                materialInstances.Add(material.color, material);
        }
    }

    void GameOverCheck()
    {
        CoroutineHelper.StopAndStartCoroutine(this, GameOverCheckCoroutine());
    }

    IEnumerator GameOverCheckCoroutine()
    {
        // Waits two frames, then treats the game as over when every container other than the
        // current tile is frozen. In that case it destroys the hovering tile and sets GameOver one
        // frame later.
        yield return null;
        yield return null;
        TileContainer[] freezedContainer = containers.Where(x => x.isFreezed && x != curSpawnedtile).ToArray();
        if (freezedContainer.Length == containers.Length)
        {
                    Destroy(curSpawnedtile.gameObject);
                    yield return null;
                    Singleton<GameManager>.Instance.gameState = GameState.GameOver;
        }
    }

    public void SpawnTile()
    {
        curSpawnedtile = Instantiate(tilePrefab, transform.position, Quaternion.identity);
        // Gravity stays off, so the new tile hovers at the emitter until it is released.
        curSpawnedtile.useGravity = false;

        if (!spawnedTiles.Contains(curSpawnedtile))
        {
            spawnedTiles.Add(curSpawnedtile);
        }
    }

    void LateUpdate()
    {
        if (curSpawnedtile != null && curSpawnedtile.isGrounded)
        {
            SpawnTile();
        }

        if (!canInput)
            return;

        if (Input.GetMouseButton(0) || Input.GetMouseButtonUp(0))
        {
            Tile hitedTile = GetHitedTile();

            if (hitedTile != null)
            {
                // While the button is held the tile follows the pointer, and on release its
                // gravity turns on.
                hitedTile.parentContainer.ShowHint();

                if (curSpawnedtile)
                {
                    Vector3 targetPos = hitedTile.position;
                    targetPos.y += 3;
                    curSpawnedtile.position = targetPos;

                    if (Input.GetMouseButtonUp(0))
                    {
                        curSpawnedtile.useGravity = true;
                    }
                }
            }
        }

    }

    Tile GetHitedTile()
    {
        RaycastHit hit;

        if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit))
        {
            // Colliders are expected on child objects, so the Tile is read from the hit's parent.
            // Tiles that are frozen or have no container are rejected.
            Tile hitedParentTile = hit.transform.parent.GetComponent<Tile>();
            if (hitedParentTile != null && hitedParentTile.parentContainer != null && !hitedParentTile.isFreezed)
                return hitedParentTile;
        }
        return null;
    }
}
