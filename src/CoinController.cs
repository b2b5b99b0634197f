/*
 * Launches a coin with a random upward and sideways impulse, then pulls it toward the player by
 * moving its transform directly, with gravity, velocity and collider switched off. Touching ground
 * makes its trigger collider solid.
 */
using System.Collections;
using UnityEngine;

public class CoinController : MonoBehaviour
{
    private Rigidbody2D _rb;
    private CircleCollider2D _collider2D;

    [SerializeField] private Transform _player;

    [SerializeField] private float _speed;
    
    void Awake()
    {
        _rb = GetComponent<Rigidbody2D>();
        _collider2D = GetComponent<CircleCollider2D>();
    }
    
    void Start()
    {
        _rb.AddForce(Vector3.up * Random.Range(300f, 600f) + transform.right * Random.Range(100f, 200f));
    }

    // Update is called once per frame
    void Update()
    {
        // Each frame starts a new coroutine, and each one moves the coin a single step 0.6 s after
        // it began, so the pursuit runs every frame once the first delay has passed.
        StartCoroutine(FollowPlayer());
    }

    IEnumerator FollowPlayer()
    {
        yield return new WaitForSeconds(0.6f);
        _rb.velocity = Vector2.zero;
        _rb.gravityScale = 0;

        _collider2D.enabled = false;
        transform.position = Vector3.MoveTowards(transform.position, _player.position, _speed * Time.deltaTime);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Ground"))
        {
            _collider2D.isTrigger = false;
        }
    }
}
