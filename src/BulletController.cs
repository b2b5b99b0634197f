/*
 * Launches a bullet and turns its collision into game events, chosen by the tag of what it hit.
 * Start sets the velocity once. OnCollisionEnter2D disables the circle collider, usually
 * deactivates the object, posts events through PostEvent and destroys the bullet. The flags
 * _groundCheck and _enermyCheck stop a bullet that already reported a ground or enemy result from
 * reporting another. _isHitTarget lets only one OnBossHit through per bullet, and boss head hits
 * carry double damage.
 */
using UnityEngine;
using DemoObserver;

public class BulletController : MonoBehaviour
{
    Rigidbody2D _rb;
    /// <summary>
    /// Speed is applied only once, in Start, so changing it after the bullet fires does not change
    /// its velocity.
    /// </summary>
    public float BulletSpeed;
    /// <summary>
    /// This is the base damage sent to the boss. A head hit doubles it, so 10 becomes 20.
    /// </summary>
    [SerializeField] int _damage;
    /// <summary>
    /// Set after the first boss contact so that a second boss collision from this bullet posts no
    /// further OnBossHit.
    /// </summary>
    bool _isHitTarget;
    bool _groundCheck;
    bool _enermyCheck;
    CircleCollider2D _circleCollider2D;
    void Awake()
    {
        _circleCollider2D = GetComponent<CircleCollider2D>();
    }
    void Start()
    {
        _rb = GetComponent<Rigidbody2D>();
        // After this the physics engine moves the bullet. For example, BulletSpeed 10 gives 10
        // units per second along the local right axis.
        _rb.velocity = transform.right * BulletSpeed;
        _isHitTarget = false;
    }

    private void OnCollisionEnter2D(Collision2D other)
    {
        // Tags not listed here match no case, so the collision has no effect and the bullet keeps
        // flying.
        switch (other.collider.tag)
        {
            case "Ground":
                {
                    // Disabling the collider first stops further contacts from being reported for
                    // this bullet.
                    _circleCollider2D.enabled = false;
                    gameObject.SetActive(false);
                    // A bullet that has already sent a ground or enemy result returns here, so it
                    // never reports both.
                    if (_groundCheck)
                    {
                        return;
                    }
                    if (_enermyCheck)
                    {
                        return;
                    }
                    _groundCheck = true;
                    this.PostEvent(EventID.OnGroundHit);
                    // Unlike OnGroundHit, this event carries the impact position.
                    this.PostEvent(EventID.OnStairHit, transform.position);
                    Destroy(gameObject);
                    break;
                }
            case "Border":
                {
                    _circleCollider2D.enabled = false;
                    gameObject.SetActive(false);
                    // Border hits skip both flags and send no position, unlike the Ground case.
                    this.PostEvent(EventID.OnGroundHit);
                    Destroy(gameObject);
                    break;
                }
            case "EnermyHead":
                {
                    _circleCollider2D.enabled = false;
                    // The head-flagged hit position is posted before the ground check, so the hit
                    // effect is reported even when the enemy result is suppressed.
                    this.PostEvent(EventID.SendHitPosition, new HitMessage(true, transform.position));
                    if (_groundCheck)
                    {
                        return;
                    }
                    _enermyCheck = true;
                    gameObject.SetActive(false);
                    // true marks a head shot. The body case below passes false.
                    this.PostEvent(EventID.OnEnermyHit, true);
                    Destroy(gameObject);
                    break;
                }
            case "EnermyBody":
                {
                    _circleCollider2D.enabled = false;
                    this.PostEvent(EventID.SendHitPosition, new HitMessage(false, transform.position));
                    if (_groundCheck)
                    {
                        return;
                    }
                    _enermyCheck = true;
                    gameObject.SetActive(false);
                    this.PostEvent(EventID.OnEnermyHit, false);
                    Destroy(gameObject);
                    break;
                }
            case "Player":
                {
                    _circleCollider2D.enabled = false;
                    gameObject.SetActive(false);
                    this.PostEvent(EventID.OnPlayerHit);
                    Destroy(gameObject);
                    break;
                }
            case "BossHead":
                {
                    _circleCollider2D.enabled = false;
                    this.PostEvent(EventID.SendHitPosition, new HitMessage(true, transform.position));
                    gameObject.SetActive(false);
                    if (_groundCheck)
                    {
                        return;
                    }
                    _enermyCheck = true;
                    // When this message is sent, _isHitTarget is still false, so every posted
                    // BossHpMessage carries false as its hit-target flag.
                    if (!_isHitTarget)
                    {
                        // A head shot doubles the base damage, so _damage 15 sends 30.
                        this.PostEvent(EventID.OnBossHit, new BossHpMessage(_damage * 2, true, _isHitTarget));
                    }
                    _isHitTarget = true;
                    Destroy(gameObject);
                    break;
                }
            case "BossBody":
                {
                    _circleCollider2D.enabled = false;
                    this.PostEvent(EventID.SendHitPosition, new HitMessage(false, transform.position));
                    gameObject.SetActive(false);
                    if (_groundCheck)
                    {
                        return;
                    }
                    _enermyCheck = true;
                    if (!_isHitTarget)
                    {
                        this.PostEvent(EventID.OnBossHit, new BossHpMessage(_damage, false, _isHitTarget));
                    }
                    _isHitTarget = true;
                    Destroy(gameObject);
                    break;
                }
        }
    }
}
