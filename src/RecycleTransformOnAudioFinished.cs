/*
 * Each frame checks the attached AudioSource and, once it is not playing, returns this object's
 * transform to ObjectPool.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class RecycleTransformOnAudioFinished : MonoBehaviour
{

    AudioSource audioSource;

    void Awake()
    {
        audioSource = GetComponent<AudioSource>();
    }

    void Update()
    {
        if (!audioSource.isPlaying)
        {
            ObjectPool.Recycle(transform);
        }
    }
}
