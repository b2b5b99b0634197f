using UnityEngine;

/// <summary>
/// A stair's collider is off until MapController enables it in turn.
/// </summary>
public class StairController : MonoBehaviour
{
    private Collider2D _collider;

    void Awake()
    {
        _collider = GetComponent<Collider2D>();
        _collider.enabled = false;
    }

    public void EnableCollier()
    {
        _collider.enabled = true;
    }
}
