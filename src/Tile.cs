/*
 * A stackable tile that, while useGravity is on, moves down each frame until it hits another tile,
 * then joins that tile's container and raises onLand. Once it is grounded, every frame in which
 * its position changed runs CheckAndMatch. That method gathers runs of adjacent same-level tiles
 * along three axes: downward, left plus right, and forward plus back. A run at least as long as
 * the tile's level destroys the other tiles, adds their levels to the score and raises this tile's
 * level, which recolors it and checks again. The level and the freeze state both set the material
 * color.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Tile : MonoBehaviour
{
    private bool m_isFreezed;
    private Transform m_tsm;
    private MeshRenderer m_mr;
    private Collider m_co;
    private Rigidbody rb;
    private TextMesh m_textMesh;
    private Vector3 lastPos;
    private bool isMoving;
    int m_level = 2;
    protected bool canMatch = true;

    /// <summary>
    /// Each event starts with an empty handler, so it can be raised without a null check even when
    /// nobody has subscribed.
    /// </summary>
    public event Action<Tile, Tile> onMatch = (x, y) => { };
    public event Action<int> onLevelUp = (x) => { };
    public event Action onLand = () => { };
    public event Action onWillDestroy = () => { };
    public event Action onLevelChanged = () => { };

    public Color initialColor { get; set; }
    public Color materialColor
    { 
        get { return mr.material.color; }
        set
        {
            // Colors are matched exactly against the emitter's table. A hit swaps in that shared
            // material, and any other color only tints this renderer's material.
            if (Singleton<GameManager>.Instance.tileEmitter.materialInstances.ContainsKey(value))
            {
                mr.material = Singleton<GameManager>.Instance.tileEmitter.materialInstances[value];
            } else {
                mr.material.color = value;
            }
        }
    }

    public Vector3 size { 
        get { return tsm.localScale; }
        set { tsm.localScale = value; }
    }

    public Vector3 position
    { 
        get { return tsm.position; }
        set { tsm.position = value; }
    }

    public float height { 
        get { return size.y; }
        set { size = new Vector3(size.x, value, size.z); }
    }
    public bool useGravity { get; set; }
    public int level {
        get { return m_level; }
        set
        {
            // Containers set canMatch to false, so for them the setter ignores the value and
            // leaves the text and color unchanged.
            if (!canMatch)
                return;

            textMesh.text = value.ToString();
            m_level = value;
            int ClampIndex = value - 1;
            // The color index is the level itself, clamped into the array. For example, level 7
            // with 5 colors uses colors[4].
            ClampIndex = Mathf.Clamp(value, 0, Singleton<GameManager>.Instance.tileEmitter.colors.Length - 1);
            initialColor = Singleton<GameManager>.Instance.tileEmitter.colors[ClampIndex];
            materialColor = initialColor;
        }
    }
    public bool isGrounded { get; private set; }
    public bool isFreezed
    { 
        get { return m_isFreezed; }
        set {
            m_isFreezed = value;
            // A frozen tile drops to 75% of its color. TileEmitter builds materials for these
            // darkened colors too, so they also resolve to shared materials.
            materialColor = value ? initialColor * 0.75f: initialColor;
        }
    }

    public Transform tsm
    {
        get
        {
            if (m_tsm == null)
                return m_tsm = transform;
            else
                return m_tsm;
        }
    }

    protected virtual MeshRenderer mr
    {
        get
        {
            if (m_mr == null)
                return m_mr = tsm.Find("Mesh").GetComponent<MeshRenderer>();
            else
                return m_mr;
        }
    }

    public Collider co  
    {
        get
        {
            if (m_co == null)
                return m_co = GetComponentInChildren<Collider>();
            else
                return m_co;
        }
    }

    TextMesh textMesh {
        get
        {
            if (m_textMesh == null)
                return m_textMesh = GetComponentInChildren<TextMesh>();
            else
                return m_textMesh;
        }
    }

    public TileContainer parentContainer { get; set; }

    protected virtual void OnEnable ()
    {
        height = 0.2f;
        // The integer Random.Range excludes its upper bound, so every enabled tile starts at level
        // 2 or 3.
        level = UnityEngine.Random.Range(2, 4);
	}
    
    protected virtual void Awake()
    {
    }
    
    protected virtual void Update ()
    {
        if (useGravity)
        {
            // The step is 46 units per second along -up, passed through TransformPoint. A returned
            // collider counts as landing.
            RaycastHit hit = tsm.MoveWithCollision(tsm.TransformPoint(-tsm.up * Time.deltaTime * 46));

            // Landing is handled only once, because the parentContainer check blocks it after the
            // first hit sets that container.
            if (hit.collider != null && parentContainer == null)
            {
                Tile targetTile = hit.transform.GetComponentInParent<Tile>();
                parentContainer = targetTile.parentContainer;
                targetTile.parentContainer.AddTile(this);
                isGrounded = true;
                onLand();
            }
        }

        // isMoving is true only in frames where the position differs from the previous frame, so
        // matching runs only right after movement.
        if (lastPos != tsm.position)
        {
            isMoving = true;
            lastPos = tsm.position;
        }
        else
        {
            isMoving = false;
        }

        if (!isMoving || !canMatch || !isGrounded)
            return;

        CheckAndMatch();
    }

    /// <summary>
    /// Each run starts with this tile. The down run is flushed before left, and the left plus right
    /// run is flushed before forward. For example, a level-3 tile with two level-3 tiles to its
    /// left matches on the x axis.
    /// </summary>
    public void CheckAndMatch()
    {
        int i = 0;
        List<Tile> matchedTiles = new List<Tile>();
        matchedTiles.Add(this);
        Vector3 curDirection = Vector3.down;

        for (; i < 5; i++)
        {
            if (i == 0)
                curDirection = Vector3.down;
            if (i == 1)
                curDirection = Vector3.left;
            if (i == 2)
                curDirection = Vector3.right;
            if (i == 3)
                curDirection = Vector3.forward;
            if (i == 4)
                curDirection = Vector3.back;

            if (i == 1 || i == 3)
            {
                Match(matchedTiles);
                matchedTiles.Clear();
                matchedTiles.Add(this);
            }

            Vector3 boundsCenter = co.bounds.center;
            float boundsExtentsX = co.bounds.extents.x;

            Debug.DrawRay(boundsCenter, curDirection);
            RaycastHit curRayCastHit;

            // Each ray reaches half this tile's x extent from the previous hit's center. It stops
            // on a level or canMatch mismatch, or once the run holds as many tiles as the level.
            while (Physics.Raycast(boundsCenter, curDirection, out curRayCastHit, boundsExtentsX * 1f) && matchedTiles.Count < level)
            {
                Tile hitedTile = curRayCastHit.collider.GetComponentInParent<Tile>();

                if (hitedTile.level == level && hitedTile.canMatch)
                {
                    matchedTiles.Add(hitedTile);
                }
                else
                {
                    break;
                }
                boundsCenter = curRayCastHit.collider.bounds.center;
            }
        }
        Match(matchedTiles);
    }

    /// <summary>
    /// For example, a level-2 tile with one level-2 neighbor destroys that neighbor, adds 2 to the
    /// score, becomes level 3 and runs CheckAndMatch again.
    /// </summary>
    void Match(List<Tile> matchedTiles)
    {
        if (matchedTiles.Count >= level)
        {
            matchedTiles.ForEach(x =>
            {
                if (x != this)
                {
                    Singleton<GameManager>.Instance.score += x.level;
                    x.onWillDestroy();
                    onMatch(this, x);
                    Destroy(x.gameObject);
                }
                else
                {
                    x.level++;
                    x.onLevelUp(x.level);
                    x.onLevelChanged();
                    x.CheckAndMatch();
                }
            });
        }
    }
}
