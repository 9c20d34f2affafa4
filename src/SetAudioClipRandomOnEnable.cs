/*
 * Each time the object is enabled, gives its AudioSource a clip picked from clips by
 * GetRandomElement and plays it.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class SetAudioClipRandomOnEnable : MonoBehaviour
{
    public AudioClip[] clips;
    AudioSource audioSource;

    void Awake()
    {
        audioSource = GetComponent<AudioSource>();
    }

    void OnEnable()
    {
        audioSource.clip = clips.GetRandomElement();
        audioSource.Play();        
    }
}
