/*
 * A column base, derived from Tile, that collects the tiles landing on it up to a capacity set by
 * its first tile's level. Adding a tile subscribes to that tile's destroy and level-change events,
 * so each change reruns CheckAndFreeze. CheckAndFreeze recomputes the capacity, freezes the
 * container and its tiles when full, and raises onFreezed. Init restores the empty state; Awake
 * calls it, and so does TileEmitter when it clears the board.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class TileContainer : Tile
{
    List<Tile> tiles;
    public Action onFreezed;
    int m_maxCount;
    Transform m_hintPivot;
    MeshRenderer m_hintMR;

    protected override void Awake()
    {
        base.Awake();
        Init();
        
    }

    public void Init()
    {
        // With canMatch false, the level setter is a no-op and Update never calls CheckAndMatch.
        // Setting parentContainer to this lets a tile landing directly on the container find it.
        canMatch = false;
        maxCount = 2;
        useGravity = false;
        parentContainer = this;
        // The current material color is captured as initialColor before isFreezed = false
        // reapplies it.
        initialColor = materialColor;
        hintColor = Color.clear;
        isFreezed = false;
        tiles = new List<Tile>();
    }

    public bool filled
    {
        get { return tiles.Count >= maxCount; }
    }

    public int maxCount
    {
        get { return m_maxCount; }
        set {
                m_maxCount = value;

                // A capacity of 6 or more gets two extra slots, so 6 becomes 8. The hint's y scale
                // follows the stored value.
                if (value >= 6)
                    m_maxCount += 2;
            
            hintPivot.localScale = new Vector3(hintPivot.localScale.x, m_maxCount, hintPivot.localScale.z);
        }
    }



    private Transform hintPivot
    {
        get {
            if (m_hintPivot == null)
                return m_hintPivot = tsm.Find("ContainerPivot");
            else
                return m_hintPivot;
        }
    }

    private MeshRenderer hintMR
    {
        get {
            if (m_hintMR == null)
                return m_hintMR = hintPivot.Find("ContainerMesh").GetComponent<MeshRenderer>();
            else
                return m_hintMR;
        }
    }

    Color hintColor { 
        get { return hintMR.material.color; }
        set { hintMR.material.color = value; }
    }

    public void AddTile(Tile tile)
    {
        if (!filled && !tiles.Contains(tile))
        {
            tiles.Add(tile);
            ShowHint();
            tile.onWillDestroy += () =>
            {
                tiles.Remove(tile);
                CheckAndFreeze();
            };
            tile.onLevelChanged += CheckAndFreeze;
            CheckAndFreeze();
        }
    }

    void CheckAndFreeze()
    {
        // Capacity is the first tile's level plus one, so a level-3 first tile allows 4 tiles.
        // With no tiles, capacity falls back to 2.
        maxCount = tiles.Count > 0 ? tiles[0].level + 1 : 2;
        isFreezed = filled;

        if(isFreezed)
        {
            if (onFreezed != null)
                onFreezed();
        }

        tiles.ForEach(x =>
        {
            x.isFreezed = filled;
        });
    }

    public void ShowHint()
    {
        // Fades the hint from half-transparent white to fully clear over half a second.
        CoroutineHelper.StopAndStartCoroutine(this, TweenExtension.TweenColor(new Color(1, 1, 1, 0.5f), new Color(1, 1, 1, 0), 0.5f, 
                                                            (x) => { hintColor = x; }, 
                                                            null));
    }
}
