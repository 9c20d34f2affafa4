/*
 * Each LateUpdate, copies the position, rotation and orthographic size of one camera to another,
 * with a flag to switch off each part; it runs in edit mode as well.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
[ExecuteInEditMode()]
public class CameraCopier : MonoBehaviour
{
    public Camera from;
    public Camera to;

    public bool copyPosition = true;
    public bool copyRotation = true;
    public bool copySize = true;

    Transform m_fromTsm;
    Transform m_toTsm;
    /// <summary>
    /// Caches the transform on first use, so if from is reassigned later this still returns the old
    /// camera's transform; the same holds for to.
    /// </summary>
    Transform fromTsm { get { return m_fromTsm == null ? m_fromTsm = from.transform : m_fromTsm; } }
    Transform toTsm { get { return m_toTsm == null ? m_toTsm = to.transform : m_toTsm; } }

    void LateUpdate()
    {
        if (from == null || to == null) return;

        if (copyPosition) toTsm.position = fromTsm.position;
        if (copyRotation) toTsm.rotation = fromTsm.rotation;
        if (copySize) to.orthographicSize = from.orthographicSize;

    }
}
