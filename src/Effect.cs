using UnityEngine;

public class Effect : MonoBehaviour
{
    protected AudioSource audioSource;
    protected Transform tsm;

    protected virtual void Awake()
    {
        audioSource = GetComponent<AudioSource>();
        tsm = transform;
    }

    public virtual void Play()
    {
        Play(null);
    }

    /// <summary>
    /// Hands arg on as a one-element array to the params overload, which subclasses override.
    /// </summary>
    public virtual void Play(object arg)
    {
        Play(new[] { arg });
    }

    /// <summary>
    /// Play() passes null here, so args is null on that path.
    /// </summary>
    public virtual void Play(params object[] args)
    {
    }
}
