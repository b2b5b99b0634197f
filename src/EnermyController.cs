/*
 * Drives one enemy: it gets a random tint in Awake, and in Start it plays its appearance animation
 * and starts listening for hit positions. Outside callers use ShootPlayer, which hands off to the
 * EnermyGunController on the gun object, and EnermyDead. Death detaches the enemy and its gun,
 * turns the enemy into a falling dynamic body and hides it a second later. A bullet collision
 * plays a detached particle burst, and the hit-position event plays the circle effect once.
 */
using DemoObserver;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnermyController : MonoBehaviour
{
    [SerializeField]
    private Animation _enermyAppearanceAnimation;

    [SerializeField]
    private Transform _enermyGun;
    private EnermyGunController _enermyGunController;

    [SerializeField]
    private GameObject _head;
    private BoxCollider2D _headCollider;

    [SerializeField]
    private GameObject _body;
    private BoxCollider2D _bodyCollider;

    private Rigidbody2D _rb;

    [SerializeField]
    private Transform _hitEffect;
    private ParticleSystem _hitParticle;
    private Quaternion _startRotation;

    [SerializeField]
    private GameObject _circleHitEffect;
    private CircleHitEffectScript _circleHitEffectScript;

    /// <summary>
    /// Holds the lambda registered in Start so the same delegate instance can be passed to
    /// RemoveListener after the first hit.
    /// </summary>
    private Action<object> _SendHitPositionRef;

    private void Awake()
    {
        _hitParticle = _hitEffect.GetComponent<ParticleSystem>();
        _headCollider = _head.GetComponent<BoxCollider2D>();
        _bodyCollider = _body.GetComponent<BoxCollider2D>();

        _rb = GetComponent<Rigidbody2D>();

        _circleHitEffectScript = _circleHitEffect.GetComponent<CircleHitEffectScript>();

        // Must run after the lookups above because it writes through _hitParticle and
        // _circleHitEffectScript.
        RandomColor();
    }

    private void Start()
    {
        _SendHitPositionRef = (param) =>
        {
            PlayHitEffect((HitMessage)param);
        };
        this.RegisterListener(EventID.SendHitPosition, _SendHitPositionRef);

        _enermyGunController = _enermyGun.GetComponent<EnermyGunController>();

        //Initialize
        EnermyAppearance();

        // Recorded once here; OnCollisionEnter2D uses it to tell which way the enemy faced and so
        // which way to aim the hit spray.
        _startRotation = transform.rotation;
    }

    private void PlayHitEffect(HitMessage message)
    {
        _circleHitEffect.transform.position = message.Position;
        // Unparented so the effect stays at the hit point even if the enemy later moves or is
        // hidden.
        _circleHitEffect.transform.SetParent(null);
        _circleHitEffect.SetActive(true);

        if (message.IsHeadShot)
        {
            _circleHitEffectScript.PlayHitHeadEffect();
        }
        else
        {
            _circleHitEffectScript.PlayHitBodyEffect();
        }

        // Unsubscribes after one message, so each enemy shows the circle effect only for the first
        // hit it receives.
        EventDispatcher.Instance.RemoveListener(EventID.SendHitPosition, _SendHitPositionRef);
    }

    private void RandomColor()
    {
        // Each channel is drawn from 0 to 1 with full opacity, and the same colour tints the body,
        // both hit particle systems and the circle effect so they match.
        Color color = new Color(UnityEngine.Random.value, UnityEngine.Random.value, UnityEngine.Random.value, 1);

        _body.GetComponent<SpriteRenderer>().color = color;

        _hitParticle.startColor = color;
        _hitEffect.GetChild(0).GetComponent<ParticleSystem>().startColor = color;

        _circleHitEffectScript.SetColor(color);
    }

    private void EnermyAppearance()
    {
        _enermyAppearanceAnimation.Play();
    }

    public void EnermyDead()
    {
        GunFly();

        // With both colliders off, the falling body passes through the scene instead of landing on
        // it.
        _headCollider.enabled = false;
        _bodyCollider.enabled = false;
        _rb.bodyType = RigidbodyType2D.Dynamic;
        _rb.gravityScale = 3;

        //Detach child from parent
        transform.SetParent(null);

        // A non-identity rotation marks an enemy facing the other way; it is straightened, pushed
        // right by 80–150 and up by 500–800, and spun clockwise. The unrotated case is pushed left
        // by 100 and up by 500 with a counter-clockwise spin.
        if (transform.rotation != Quaternion.identity)
        {
            transform.rotation = Quaternion.identity;

            _rb.AddForce(transform.right * UnityEngine.Random.Range(80f, 150f) + Vector3.up * UnityEngine.Random.Range(500f, 800f), ForceMode2D.Force);
            _rb.AddTorque(UnityEngine.Random.RandomRange(-800f, -600f));
        }
        else
        {
            _rb.AddTorque(UnityEngine.Random.Range(600f, 800f));
            _rb.AddForce(-transform.right * 100 + Vector3.up * 500);
        }

        // Hides the body one second after launch, wherever it has fallen.
        StartCoroutine(UnActiveEnermy());
    }

    private void GunFly()
    {
        //Detach from parent
        _enermyGun.SetParent(null);

        // The gun is unparented first so it flies on its own and is not deactivated with this
        // enemy a second later.
        _enermyGunController.GunFly();
    }

    public void ShootPlayer()
    {
        _enermyGunController.Shoot();
    }

    IEnumerator UnActiveEnermy()
    {
        yield return new WaitForSeconds(1f);

        gameObject.SetActive(false);
    }

    private void OnCollisionEnter2D(Collision2D other)
    {
        if (other.collider.CompareTag("Bullet"))
        {
            // Detached so the burst is neither carried along nor hidden with the enemy.
            _hitEffect.SetParent(null);

            // Enemies that started rotated get the spray turned 180 degrees about Y, from 90 to
            // 270.
            if (_startRotation != Quaternion.identity)
            {
                _hitEffect.eulerAngles = new Vector3(-60, 270, 0);
            }
            else
            {
                _hitEffect.eulerAngles = new Vector3(-60, 90, 0);
            }

            _hitParticle.Play();

            StartCoroutine(DisableEffectBounce());
        }
    }

    IEnumerator DisableEffectBounce()
    {
        yield return new WaitForSeconds(1f);

        // ParticleSystem modules act on the native system, so clearing enabled on this local copy
        // takes effect: the child's particles stop colliding one second after the hit.
        var collision = _hitEffect.GetChild(0).GetComponent<ParticleSystem>().collision;
        collision.enabled = false;
    }
}
