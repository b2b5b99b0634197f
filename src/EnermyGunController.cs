/*
 * Aims and fires an enemy gun, and throws it when its owner dies. A PlayerShoot event keeps the
 * last known player position. Shoot runs a coroutine that turns toward that point, fires the Gun
 * component and turns back. GunFly or GunFlyNotCollider hand the gun to 2D physics. After GunFly
 * the collider stays a trigger until it touches Ground or the two-second reset makes it a solid
 * falling object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DemoObserver;

public class EnermyGunController : MonoBehaviour
{
    [SerializeField]
    private Transform _gun;

    /// <summary>
    /// Keeps its default of zero until the first PlayerShoot event arrives, so a shot before then
    /// aims at the world origin.
    /// </summary>
    private Vector3 _playerPosition;

    private Gun _gunScript;

    [SerializeField]
    private Animation _shootAnim;

    private PolygonCollider2D _gunCollider;

    private Rigidbody2D _rb;

    // Use this for initialization
    void Start()
    {
        _gunScript = _gun.GetComponent<Gun>();
        _gunCollider = _gun.GetComponent<PolygonCollider2D>();

        _rb = GetComponent<Rigidbody2D>();

        this.RegisterListener(EventID.PlayerShoot, (param) => SetPlayerPosition((Vector3)param));
    }

    public void Shoot()
    {
        StartCoroutine(FollowPlayer());
    }

    void SetPlayerPosition(Vector3 position)
    {
        _playerPosition = position;
    }

    IEnumerator FollowPlayer()
    {
        Vector3 targetDir = _playerPosition - transform.position;

        // rotTo turns the current right axis onto the direction to the player; applied on top of
        // oldRotation it gives the aimed orientation.
        Quaternion rotTo = Quaternion.FromToRotation(transform.right, targetDir);

        Quaternion oldRotation = transform.rotation;

        float time = 0;
        while (time < 0.5f)
        {
            time += Time.deltaTime;
            // A Slerp with t = deltaTime * 10 covers a fixed fraction of the remaining angle each
            // frame, about one sixth at 60 fps, so the gun eases toward the target rather than
            // snapping to it.
            transform.rotation = Quaternion.Slerp(transform.rotation, rotTo * oldRotation, Time.deltaTime * 10);

            yield return null;
        }

        _gunScript.Fire();
        _shootAnim.Play();

        // The clock does not advance during this pause, so the return swing below lasts about one
        // more second, until time reaches 1.5.
        yield return new WaitForSeconds(0.2f);

        while (time < 1.5f)
        {
            time += Time.deltaTime;
            transform.rotation = Quaternion.Slerp(transform.rotation, oldRotation, Time.deltaTime * 10);

            yield return null;
        }
    }

    public void GunFly()
    {
        _rb.bodyType = RigidbodyType2D.Dynamic;
        _rb.gravityScale = 5;

        // A rotated gun is reset to zero angles, so -transform.right is world left. The push of
        // 500–600 sideways and 100–200 up is applied half a unit below the pivot, which also sets
        // the gun spinning. The unrotated case pushes right with 400–600.
        if (transform.rotation != Quaternion.identity)
        {
            //New Rotation
            transform.eulerAngles = new Vector3(0, 0, 0);

            Vector3 impactPoint = transform.position;
            impactPoint.y -= 0.5f;

            _rb.AddForceAtPosition((-transform.right * UnityEngine.Random.Range(500f, 600f) + Vector3.up * UnityEngine.Random.Range(100f, 200f)), impactPoint, ForceMode2D.Force);
        }
        else
        {
            Vector3 impactPoint = transform.position;
            impactPoint.y -= 0.5f;

            _rb.AddForceAtPosition((transform.right * UnityEngine.Random.Range(400f, 600f) + Vector3.up * UnityEngine.Random.Range(100f, 200f)), impactPoint, ForceMode2D.Force);
        }

        // Trigger mode lets the flying gun pass through bodies; OnTriggerEnter2D makes it solid
        // once it meets Ground.
        _gunCollider.isTrigger = true;
        _gunCollider.enabled = true;

        StartCoroutine(FreezeRotationGun());
    }

    public void GunFlyNotCollider()
    {
        _rb.bodyType = RigidbodyType2D.Dynamic;
        _rb.gravityScale = 3;
        // Unlike GunFly, this leaves the collider untouched and hides the gun after one second.
        _rb.AddForce(transform.right * UnityEngine.Random.Range(200f, 300f) + Vector3.up * UnityEngine.Random.Range(300f, 500f), ForceMode2D.Force);

        if (transform.rotation != Quaternion.identity)
        {
            _rb.AddTorque(15);
        }
        else
        {
            _rb.AddTorque(100);
        }

        //Disable this
        StartCoroutine(UnActiveGun());
    }

    IEnumerator UnActiveGun()
    {
        yield return new WaitForSeconds(1f);

        gameObject.SetActive(false);
    }

    IEnumerator FreezeRotationGun()
    {
        yield return new WaitForSeconds(2f);

        // Rotation is frozen and velocity cleared before the switch back to a dynamic body with
        // gravity 3. The gun then drops straight down without spinning, with a solid collider and
        // no physics material.
        _rb.freezeRotation = true;
        _rb.velocity = Vector2.zero;
        _rb.bodyType = RigidbodyType2D.Kinematic;

        _gunCollider.enabled = false;
        _gunCollider.sharedMaterial = null;

        _rb.bodyType = RigidbodyType2D.Dynamic;
        _rb.gravityScale = 3;
        _gunCollider.enabled = true;
        _gunCollider.isTrigger = false;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Ground"))
        {
            _gunCollider.isTrigger = false;
        }
    }

}
