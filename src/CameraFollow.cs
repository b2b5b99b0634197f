/*
 * Moves the camera up after its target, never down, with a smoothed vertical step in LateUpdate.
 * It shakes the camera sideways on a head-shot or boss-appearance event. Following pauses while
 * the shake coroutine runs and resumes when it ends. AllowMoveCamera lets other code switch
 * following on or off as well.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DemoObserver;

public class CameraFollow : MonoBehaviour
{
    [SerializeField] Transform _target;
    Rigidbody2D _targetRb;
    bool _isMove = true;
    Vector3 _newPos;
    public float SmoothSpeed;
    [SerializeField] private Animation _backgroundAnim;
    [SerializeField] private AnimationCurve _shakeCurve;
    Vector3 _originPos;

    private void Awake()
    {
        _targetRb = _target.GetComponent<Rigidbody2D>();
    }

    // Start is called before the first frame update
    void Start()
    {
        // The event parameter is cast to bool, and only true starts the shake.
        this.RegisterListener(EventID.IsHeadShot, (param) => HeadShotPlayAnim((bool)param));
        this.RegisterListener(EventID.BossAppearance, (param) => HeadShotPlayAnim(true));
    }

    private void LateUpdate()
    {
        // Only a target above the camera pulls it, so the view never scrolls back down.
        if (_target.position.y > transform.position.y)
        {
            if (_isMove)
            {
                _newPos = new Vector3(transform.position.x, _target.position.y, transform.position.z);
                // A target at rest gets twice the lerp factor. With SmoothSpeed 0.1 the camera
                // covers 20% of the remaining gap per frame instead of 10%.
                if (_targetRb.velocity.Equals(Vector2.zero))
                {
                    transform.position = Vector3.Lerp(transform.position, _newPos, SmoothSpeed * 2);
                }
                else
                {
                    transform.position = Vector3.Lerp(transform.position, _newPos, SmoothSpeed);
                }
            }
        }
    }
    public void AllowMoveCamera(bool isMove)
    {
        _isMove = isMove;
    }

    private void HeadShotPlayAnim(bool isHeadShot)
    {
        if (isHeadShot)
        {
            _backgroundAnim.Play();
            _isMove = false;
            // The position at the start of the shake is the centre it returns to when the shake
            // ends.
            _originPos = transform.position;
            StartCoroutine(ShakeCamera());
        }
    }

    private IEnumerator WaitHeadShotEffectPlay()
    {
        yield return new WaitForSeconds(0.1f);
        _isMove = true;
    }

    private IEnumerator ShakeCamera()
    {
        float time = 0;
        Vector3 posistion = _originPos;
        // Runs for about 0.2 seconds of frames, offsetting x by the curve value at the elapsed
        // time.
        while (time <= 0.2f)
        {
            posistion.x = _originPos.x + _shakeCurve.Evaluate(time);
            transform.position = posistion;
            time += Time.deltaTime;
            yield return null;
        }
        // The shake ends with x back at the origin, and following resumes.
        posistion.x = _originPos.x;
        transform.position = posistion;
        _isMove = true;
    }
}
