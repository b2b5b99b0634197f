/*
 * Immutable record of one boss hit: the damage to apply, whether it struck the head, and the
 * hit-target flag the sender supplied.
 */
using UnityEngine;

public class BossHpMessage
{
    private int _damage;
    private bool _isHeadShot;
    private bool _isHitTarget;
    public BossHpMessage(int damage, bool isHeadShot, bool isHitTarget)
    {
        _damage = damage;
        _isHeadShot = isHeadShot;
        _isHitTarget = isHitTarget;
    }

    public int GetDamage()
    {
        return _damage;
    }

    public bool IsHeadShot()
    {
        return _isHeadShot;
    }

    public bool IsHitTarget()
    {
        return _isHitTarget;
    }
}
