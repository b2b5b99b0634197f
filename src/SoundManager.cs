using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public static SoundManager instance;
    [SerializeField] private AudioSource _efxSource;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Plays the clip on the effects source in place of what was playing.
    /// </summary>
    public void PlaySingle(AudioClip clip)
    {
        _efxSource.clip = clip;
        _efxSource.Play();
    }

    /// <summary>
    /// Plays the clip over whatever the effects source is playing.
    /// </summary>
    public void PlayOneShot(AudioClip clip)
    {
        _efxSource.PlayOneShot(clip);
    }
}
