/*
 * Rotates this object 90 degrees about its local y axis, in either direction.
 */
using UnityEngine;

public class TileGroup : MonoBehaviour
{
    Transform tsm;

    public void Rotate90Clockwise()
    {
        tsm.Rotate(0, 90, 0);
    }

    public void Rotate90Anticlockwise()
    {
        tsm.Rotate(0, -90, 0);
    }

    void Awake()
    {
        tsm = transform;
    }
}
