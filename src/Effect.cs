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
    /// Routes to the params overload, which subclasses override.
    /// </summary>
    public virtual void Play(object arg)
    {
        Play(null);
    }

    /// <summary>
    /// Play() passes null here, so args is null on that path.
    /// </summary>
    public virtual void Play(params object[] args)
    {
    }
}
