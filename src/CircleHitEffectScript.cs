/*
 * Plays a head or body hit animation on this object and tints its sprite.
 */
using UnityEngine;

public class CircleHitEffectScript : MonoBehaviour
{
    private Animation _animation;
    private SpriteRenderer _sprite;
    private void Awake()
    {
        _animation = GetComponent<Animation>();
        _sprite = GetComponent<SpriteRenderer>();
    }

    public void PlayHitHeadEffect()
    {
        _animation.Play("DotEffectGreen_Head");
    }

    public void PlayHitBodyEffect()
    {
        _animation.Play("DotEffectGreen_Body");
    }

    public void SetColor(Color color)
    {
        // Fetched again here so SetColor works even if it is called before Awake has run.
        _sprite = GetComponent<SpriteRenderer>();
        _sprite.color = color;
    }
}
