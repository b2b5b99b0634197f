/*
 * One point in a chain of jump targets. Each point links to a next point and, optionally, to a
 * boss point, and reports the horizontal distance to them. Tags and active state mark which point
 * is the current target: callers tag and activate the next point and untag this one. A child
 * effect object supplies the particle and sound played on each jump.
 */
using UnityEngine;

public class JumpPoint : MonoBehaviour
{
    [SerializeField] Transform _nextJumpPoint;
    Transform _nextBossJumpPoint;

    public bool _isNextBossJumpPoint;

    [SerializeField] GameObject _jumpEffect;
    ParticleSystem _particle;
    AudioSource _jumpSound;

    private void Awake()
    {
        _particle = _jumpEffect.GetComponent<ParticleSystem>();
        _jumpSound = _jumpEffect.GetComponent<AudioSource>();
        // Preloads the clip's audio data in Awake so it is ready before the first jump sound.
        _jumpSound.clip.LoadAudioData();
    }

    public float GetDistanceX()
    {
        // Positive when the next point lies to the right. Returns 0 when no next point is set, the
        // same value as a point at equal x.
        if (_nextJumpPoint != null)
        {
            return _nextJumpPoint.position.x - transform.position.x;
        }

        return 0;
    }

    public float GetDistanceXToBossJumpPoint()
    {
        if (_nextBossJumpPoint != null)
        {
            return _nextBossJumpPoint.position.x - transform.position.x;
        }

        return 0;
    }

    public bool CheckEndJumpPoint()
    {
        // Needs a next point to be set; the end of the chain is recognised by the tag on that next
        // point.
        if (_nextJumpPoint.CompareTag("EndJumpPoint"))
        {
            return true;
        }

        return false;
    }

    public bool CheckBossJumpPoint()
    {
        if (_nextBossJumpPoint != null)
        {
            return true;
        }

        return false;
    }

    public void SetNextJumpPointTag()
    {
        // A next point that is still untagged becomes the jump target; in both branches the next
        // point is activated.
        if (_nextJumpPoint != null && _nextJumpPoint.CompareTag("Untagged"))
        {
            _nextJumpPoint.tag = "JumpPoint";

            _nextJumpPoint.gameObject.SetActive(true);
        }
        else if (_nextJumpPoint != null)
        {
            _nextJumpPoint.gameObject.SetActive(true);
        }
    }

    public void Untagged()
    {
        transform.tag = "Untagged";
    }

    public void SetNextJumpPoint(Transform jumpPoint)
    {
        _nextJumpPoint = jumpPoint;
    }

    public void SetNextBossJumpPoint(Transform bossJumpPoint)
    {
        _nextBossJumpPoint = bossJumpPoint;
    }

    public void UntaggedNextJumpPoint()
    {
        // Reverses SetNextJumpPointTag by clearing the tag and hiding the next point.
        _nextJumpPoint.tag = "Untagged";
        _nextJumpPoint.gameObject.SetActive(false);
    }

    public void PlayJumpEffect()
    {
        // Detaching the effect from this point lets its particles keep playing where they are,
        // even if this point is later moved or deactivated.
        _jumpEffect.transform.SetParent(null);
        _particle.Play();
    }

    public void PlayJumpSound()
    {
        // Stop halts any sound still playing on this source, so quick repeated jumps don't
        // overlap.
        _jumpSound.Stop();

        _jumpSound.PlayOneShot(_jumpSound.clip);
    }
}
