/*
 * Each frame, once the attached AudioSource is not playing, returns the assigned target component
 * to ObjectPool.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class RecycleOnAudioFinished : MonoBehaviour
{

    public Component target;
    AudioSource audioSource;

    void Awake()
    {
        audioSource = GetComponent<AudioSource>();
    }
    
    void Update()
    {
        // Unity's bool test on target is false when it is unassigned or destroyed.
        if (!audioSource.isPlaying && target)
        {
            ObjectPool.Recycle(target);
        }
    }
}
