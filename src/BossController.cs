/*
 * Runs a boss enemy. It plays an entrance animation with sounds, then listens for hit events,
 * subtracts damage from health and posts damage, headshot and position events. While health stays
 * above zero, each hit waits for the hit animation to end and then sends the boss sliding forward.
 * Trigger contacts then make it hop between jump points along two animation curves, and a boss
 * jump point turns it around. When health reaches zero it removes its hit listener, places a
 * teleport at a screen edge, records the defeat, spawns coins and flings the body with physics.
 */
using System;
using System.Collections;
using DemoObserver;
using UnityEngine;

public class BossController : MonoBehaviour
{
    /// <summary>
    /// Passed to the data service in BossDead as the id of the defeated boss.
    /// </summary>
    [SerializeField] private int _id;
    [SerializeField] private string _name;
    /// <summary>
    /// Jump samples both curves from 0 to 0.15 s as offsets from _oldPos, and OnTriggerStay2D
    /// rewrites their end keys before each hop.
    /// </summary>
    [SerializeField] private AnimationCurve _curveY;
    [SerializeField] private AnimationCurve _curveX;
    /// <summary>
    /// Plays both the default entrance clip and the "HitBoss" clip, and the coroutines poll it to
    /// wait for either to finish.
    /// </summary>
    [SerializeField] private Animation _bossAppearance;
    [SerializeField] private Transform _enermyGun;
    [SerializeField] private Transform _teleport;
    private EnermyGunController _enermyGunController;

    [SerializeField] private int _health;
    /// <summary>
    /// True while Jump runs, so OnTriggerStay2D cannot start a second hop during the current one.
    /// </summary>
    private bool _isJumping;
    private JumpPoint _jumpPoint;
    private Vector3 _oldPos;
    /// <summary>
    /// Flips between 1 and -1 on each Rotate.
    /// </summary>
    public int _direction = 1;
    private Rigidbody2D _rb;
    private float _distanceJump;
    /// <summary>
    /// Kept in a field so the exact delegate instance can be removed when the boss dies.
    /// </summary>
    Action<object> _OnBossHitRef;
    [SerializeField] private Transform _hitEffect;
    private ParticleSystem _hitParticle;
    [SerializeField] private GameObject _hitPos;
    [SerializeField] private GameObject _head;
    private BoxCollider2D _headCollider;
    [SerializeField] private GameObject _body;
    private BoxCollider2D _bodyCollider;
    [SerializeField] private GameObject _circleEffectAppearance;
    [SerializeField] private GameObject _coin;
    [SerializeField] private int _coinNumber;
    /// <summary>
    /// Makes OnBossHeadShot(true) post only on the first headshot of a leg; OnTriggerEnter2D resets
    /// it at a boss jump point.
    /// </summary>
    private bool _isHeadShot;
    /// <summary>
    /// Blocks repeated Move calls until a boss jump point clears it.
    /// </summary>
    private bool _isMove;
    private DataService _dataService;

    /// <summary>
    /// False right after a boss jump point, so the first ordinary jump point after it plays no foot
    /// sounds and only sets this to true.
    /// </summary>
    private bool _isPlayFootAudio;

    [SerializeField] private GameObject _circleHitEffect;
    private CircleHitEffectScript _circleHitEffectScript;

    [SerializeField] private AudioClip _bossAppearLand;
    [SerializeField] private AudioClip _bossAppearSpin;
    [SerializeField] private AudioClip _voiceHit;
    [SerializeField] private AudioClip _footClip;

    private void Awake()
    {
        _headCollider = _head.GetComponent<BoxCollider2D>();
        _bodyCollider = _body.GetComponent<BoxCollider2D>();
        _dataService = new DataService("existing.db");
        _circleHitEffectScript = _circleHitEffect.GetComponent<CircleHitEffectScript>();
    }
    private void Start()
    {
        this.PostEvent(EventID.InitBossUI, _name);
        _hitParticle = _hitEffect.GetComponent<ParticleSystem>();
        _enermyGunController = _enermyGun.GetComponent<EnermyGunController>();

        BossAppearance();
        this.PostEvent(EventID.InitBoss, _health);
        // Stored before registering so TakeDamage can later unregister this same delegate.
        _OnBossHitRef = (param) =>
        {
            TakeDamage((BossHpMessage)param);
        };
        this.RegisterListener(EventID.OnBossHit, _OnBossHitRef);
        _rb = GetComponent<Rigidbody2D>();
        this.RegisterListener(EventID.SendHitPosition, (param) =>
        {
            PlayHitEffect((HitMessage)param);
        });
    }

    private void PlayHitEffect(HitMessage message)
    {
        _circleHitEffect.transform.position = message.Position;
        // Detached so the effect stays where the hit landed instead of following the boss.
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
    }

    private void BossAppearance()
    {
        _bossAppearance.Play();
        StartCoroutine(WaitBossAppearance());
        StartCoroutine(CircleEffectNotSetParent());
    }

    /// <summary>
    /// The do-while waits at least one frame, then the land sound plays once the entrance clip
    /// stops.
    /// </summary>
    IEnumerator WaitBossAppearance()
    {
        SoundManager.instance.PlaySingle(_bossAppearSpin);
        do
        {
            yield return null;
        } while (_bossAppearance.isPlaying);
        SoundManager.instance.PlaySingle(_bossAppearLand);
    }

    public void ShootPlayer()
    {
        _enermyGunController.Shoot();
    }

    public void TakeDamage(BossHpMessage message)
    {
        // The voice sound plays even when the hit is rejected by the check below.
        SoundManager.instance.PlayOneShot(_voiceHit);
        Quaternion oldRotation = transform.rotation;
        Vector3 oldPosition = transform.position;
        if (message.IsHitTarget())
        {
            return;
        }
        this.PostEvent(EventID.SendBossPosition, transform.position);
        this.PostEvent(EventID.BossTakeDamage, message.GetDamage());
        // Health can go below zero; for example, 30 health minus 50 damage gives -20 and takes the
        // death branch.
        _health -= message.GetDamage();
        _bossAppearance.Play("HitBoss");

        if (message.IsHeadShot())
        {
            if (_isHeadShot == false)
            {
                _isHeadShot = true;
                this.PostEvent(EventID.OnBossHeadShot, _isHeadShot);
            }
            this.PostEvent(EventID.IsHeadShot, true);
        }
        else
        {
            this.PostEvent(EventID.IsHeadShot, false);
        }

        if (_health > 0)
        {
            // Each surviving hit starts its own WaitPlayerShoot, and Move ignores the extra calls.
            StartCoroutine(WaitPlayerShoot());
        }
        else
        {
            // Cancels any pending WaitPlayerShoot or Jump so the dead boss does not move or retag
            // jump points.
            StopAllCoroutines();
            EventDispatcher.Instance.RemoveListener(EventID.OnBossHit, _OnBossHitRef);
            _rb.velocity = Vector2.zero;
            this.PostEvent(EventID.BossDead);
            // Null until the first jump point contact, so a boss killed before moving skips this.
            if (_jumpPoint)
            {
                _jumpPoint.UntaggedNextJumpPoint();
            }

            ShowTelePort();
            BossDead();
        }

        GameObject hitParticleObject = Instantiate(_hitEffect.gameObject);
        ParticleSystem hitParticle = hitParticleObject.GetComponent<ParticleSystem>();
        // A turned boss gets a yaw of 270 and an unturned one a yaw of 90, so the particles face
        // away from the boss's front.
        if (oldRotation != Quaternion.identity)
        {
            hitParticleObject.transform.eulerAngles = new Vector3(-60, 270, 0);
        }
        else
        {
            hitParticleObject.transform.eulerAngles = new Vector3(-60, 90, 0);
        }

        hitParticleObject.transform.position = _hitPos.transform.position;
        hitParticle.Play();
    }

    /// <summary>
    /// Waits for "HitBoss" to finish plus 0.3 s before moving the boss and signalling the player to
    /// move.
    /// </summary>
    IEnumerator WaitPlayerShoot()
    {
        do
        {
            yield return null;
        } while (_bossAppearance.IsPlaying("HitBoss"));
        yield return new WaitForSeconds(0.3f);
        Move();
        this.PostEvent(EventID.MovePlayer);
    }
    /// <summary>
    /// The last frame can push time slightly past 0.15 before the loop ends; after that the jump
    /// point tags the next one.
    /// </summary>
    IEnumerator Jump()
    {
        _isJumping = true;
        float time = 0;
        while (time < 0.15f)
        {
            time += Time.deltaTime;
            var x = _curveX.Evaluate(time);
            var y = _curveY.Evaluate(time);
            transform.position = new Vector3(_oldPos.x + x, _oldPos.y + y);
            yield return null;
        }

        _isJumping = false;
        _jumpPoint.SetNextJumpPointTag();
    }

    private void Move()
    {
        if (_isMove)
        {
            return;
        }
        _isMove = true;
        // Kinematic with a fixed velocity of 4 units per second along transform.right, so the boss
        // slides without gravity until a trigger zeroes the velocity.
        _rb.bodyType = RigidbodyType2D.Kinematic;
        _rb.velocity = transform.right * 4;
    }

    /// <summary>
    /// The identity rotation has a y of 0, so this toggles between facing forward and a half turn
    /// about Y.
    /// </summary>
    private void Rotate()
    {
        var rotation = new Quaternion();
        if (transform.rotation.y == 0)
        {
            rotation = new Quaternion(0, 180, 0, 0);
        }
        else
        {
            rotation = Quaternion.identity;
        }
        transform.rotation = rotation;
        _direction *= -1;
    }

    /// <summary>
    /// Each JumpPoint contact stops the boss, stores the start position and untags and deactivates
    /// the point so it fires once. It then sets the curve end keys and starts a hop.
    /// </summary>
    private void OnTriggerStay2D(Collider2D other)
    {
        if (other.CompareTag("JumpPoint") && !_isJumping)
        {
            _rb.velocity = Vector2.zero;
            _oldPos = transform.position;
            _jumpPoint = other.gameObject.GetComponent<JumpPoint>();
            _jumpPoint.Untagged();
            _jumpPoint.PlayJumpEffect();
            if (_isPlayFootAudio)
            {
                _jumpPoint.PlayJumpSound();
                SoundManager.instance.PlayOneShot(_footClip);
            }
            else
            {
                _isPlayFootAudio = true;
            }
            other.gameObject.SetActive(false);

            // Toward the boss jump point the hop lands flat (end height 0); otherwise it ends 0.28
            // higher. Key 2 of the Y curve and key 1 of the X curve must exist.
            if (_jumpPoint.CheckBossJumpPoint())
            {
                _curveY.MoveKey(2, new Keyframe(.15f, 0));
                _distanceJump = _jumpPoint.GetDistanceXToBossJumpPoint();
            }
            else
            {
                _distanceJump = _jumpPoint.GetDistanceX();
                _curveY.MoveKey(2, new Keyframe(.15f, .28f));
            }
            _curveX.MoveKey(1, new Keyframe(.15f, _distanceJump));
            StartCoroutine(Jump());
        }

    }

    /// <summary>
    /// Marks the end of a leg: the boss turns, _isMove clears so the next hit can move it again,
    /// and the headshot flag resets.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("BossJumpPoint"))
        {
            _isPlayFootAudio = false;
            _jumpPoint = other.gameObject.GetComponent<JumpPoint>();
            SoundManager.instance.PlayOneShot(_footClip);
            _jumpPoint.PlayJumpEffect();
            Rotate();
            _isMove = false;
            _jumpPoint.SetNextJumpPointTag();
            _jumpPoint.Untagged();
            this.PostEvent(EventID.SendBossPosition, Vector3.zero);
            _isHeadShot = false;
            this.PostEvent(EventID.OnBossHeadShot, _isHeadShot);
        }
    }

    /// <summary>
    /// The teleport goes to the left viewport edge when the boss is unturned and to the right edge
    /// otherwise. It is then moved inward by half its sprite width; a 2-unit-wide sprite ends up
    /// centred 1 unit inside the edge.
    /// </summary>
    private void ShowTelePort()
    {
        _teleport.SetParent(null);
        Vector3 teleportPosition = Camera.main.WorldToViewportPoint(_teleport.position);
        if (transform.rotation.y == 0)
        {
            teleportPosition.x = 0;
            teleportPosition = Camera.main.ViewportToWorldPoint(teleportPosition);
            teleportPosition.x += _teleport.GetComponent<SpriteRenderer>().bounds.size.x / 2;
        }
        else
        {
            teleportPosition.x = 1;
            teleportPosition = Camera.main.ViewportToWorldPoint(teleportPosition);
            teleportPosition.x -= _teleport.GetComponent<SpriteRenderer>().bounds.size.x / 2;
        }
        _teleport.position = teleportPosition;

        _teleport.gameObject.SetActive(true);
    }

    /// <summary>
    /// Colliders are disabled so further shots pass through. The body then switches to a dynamic
    /// body with gravity scale 3 and is flung.
    /// </summary>
    private void BossDead()
    {
        var player = _dataService.PlayerInfo();

        _dataService.BossDefeat(player.CurrentBlackList, _id);
        // A _coinNumber of zero or less spawns no coins.
        for (int i = 0; i < _coinNumber; i++)
        {
            GameObject coin = Instantiate(_coin, transform);
            coin.transform.position = transform.position;
            // Detached so the coins do not follow the falling body.
            coin.transform.SetParent(null);
            coin.SetActive(true);
        }

        _rb.velocity = Vector2.zero;
        GunFly();
        _headCollider.enabled = false;
        _bodyCollider.enabled = false;
        _rb.bodyType = RigidbodyType2D.Dynamic;
        _rb.gravityScale = 3;
        // A turned boss is reset and pushed along its right with random force (80–150 sideways,
        // 500–800 up) and negative torque. An unturned boss gets a fixed push of -100 sideways and
        // 500 up, with positive torque.
        if (transform.rotation != Quaternion.identity)
        {
            transform.rotation = Quaternion.identity;
            _rb.AddForce(transform.right * UnityEngine.Random.Range(80f, 150f) + Vector3.up * UnityEngine.Random.Range(500f, 800f), ForceMode2D.Force);
            _rb.AddTorque(UnityEngine.Random.Range(-800f, -600f), ForceMode2D.Force);
        }
        else
        {
            _rb.AddTorque(UnityEngine.Random.Range(600f, 800f), ForceMode2D.Force);
            _rb.AddForce(-transform.right * 100 + Vector3.up * 500, ForceMode2D.Force);
        }
    }

    private void GunFly()
    {
        _enermyGun.SetParent(null);
        _enermyGunController.GunFlyNotCollider();
    }

    /// <summary>
    /// 1.4 s into the entrance it posts BossAppearance and detaches the circle effect, then 0.1 s
    /// later turns off its force over lifetime.
    /// </summary>
    IEnumerator CircleEffectNotSetParent()
    {
        yield return new WaitForSeconds(1.4f);
        this.PostEvent(EventID.BossAppearance);
        _circleEffectAppearance.transform.SetParent(null);
        yield return new WaitForSeconds(.1f);
        var forceMod = _circleEffectAppearance.GetComponent<ParticleSystem>().forceOverLifetime;
        forceMod.enabled = false;
    }
}
