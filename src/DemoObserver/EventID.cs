/*
 * The event keys of EventDispatcher, thirty members numbered 0 to 29 in declaration order.
 */
namespace DemoObserver {
    /// <summary>
    /// Every event the scripts post or listen to through EventDispatcher.
    /// </summary>
    public enum EventID {
        /// <summary>
        /// The console's "post" command parses these by name, so renaming one changes what it
        /// accepts, and inserting one shifts every later number.
        /// </summary>
        InitLevelUI,
        StartGame,
        OnPlayerHit,
        IsHeadShot,
        TimeOver,
        UpdateCoin,
        NextScene,
        GameOver,
        ContinueGame,
        InitBossUI,
        InitBoss,
        OnBossHit,
        SendHitPosition,
        SendBossPosition,
        BossTakeDamage,
        OnBossHeadShot,
        BossDead,
        MovePlayer,
        BossAppearance,
        OnGroundHit,
        OnStairHit,
        OnEnermyHit,
        PlayShootAnim,
        PlayerShoot,
        InstanceBulletNumber,
        IncreaseLevelAmount,
        WaitBossAppear,
        ShootMiss,
        InitLevel,
        EnableGun
    }
}
