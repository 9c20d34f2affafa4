/*
 * Recycles its own transform once the attached ParticleSystem stops playing, checking every frame.
 */
using UnityEngine;

public class RecycleOnParticleFinished : MonoBehaviour
{
    Transform tsm;
    ParticleSystem ps;

    void Start()
    {
        tsm = transform;
        ps = GetComponent<ParticleSystem>();
    }

    void Update()
    {
        if (!ps.isPlaying)
        {
            tsm.Recycle();
        }
    }
}
