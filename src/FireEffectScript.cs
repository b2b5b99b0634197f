using UnityEngine;

/// <summary>
/// The muzzle flash of a gun.
/// </summary>
public class FireEffectScript : MonoBehaviour
{
    private Animation _animation;

    void Awake()
    {
        _animation = GetComponent<Animation>();
    }

    public void PlayFireAnim()
    {
        _animation.Play();
    }

    public void StopFireAnim()
    {
        _animation.Stop();
    }
}
